/*
 * Builds the MX OPC server settings text from a workspace and a list of cell names. Also fills OPC
 * tag addresses for units by reading a project's MMS store through a system label controller.
 * Results come back as int codes: 0 on success, 4 upward for a bad argument by its position, and
 * -1 for a caught exception. The interface-typed overloads adapt their arguments to the GXW2 types
 * and delegate to the concrete methods, so argument checks, logging and exception handling stay in
 * one place. Tag address lookup follows a strict open, assign, close order on the MMS handles, and
 * the COM application object is released at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using EZSocketDuoLogIF;

namespace EZSocketDuo
{
    /// <summary>
    /// OPC関連クラス
    /// </summary>
    public class OpcManager : EZSocketDuoBase
    {
        #region 関数の戻り値に関する定義

        /// <summary>正常に関数が終了した場合の戻り値</summary>
        public const int ResultSuccess = 0;

        /// <summary>関数の 1 番目の引数の設定に異常がある場合の戻り値</summary>
        public const int ResultErrorParameter1Invalid = 4;

        /// <summary>関数の 2 番目の引数の設定に異常がある場合の戻り値</summary>
        public const int ResultErrorParameter2Invalid = 5;

        /// <summary>関数の 3 番目の引数の設定に異常がある場合の戻り値</summary>
        public const int ResultErrorParameter3Invalid = 6;

        /// <summary>関数の 4 番目の引数の設定に異常がある場合の戻り値</summary>
        public const int ResultErrorParameter4Invalid = 7;

        /// <summary>関数の 5 番目の引数の設定に異常がある場合の戻り値</summary>
        public const int ResultErrorParameter5Invalid = 8;

        /// <summary>関数の 6 番目の引数の設定に異常がある場合の戻り値</summary>
        public const int ResultErrorParameter6Invalid = 9;

        /// <summary>関数の 7 番目の引数の設定に異常がある場合の戻り値</summary>
        public const int ResultErrorParameter7Invalid = 10;

        /// <summary>関数の 8 番目の引数の設定に異常がある場合の戻り値</summary>
        public const int ResultErrorParameter8Invalid = 11;

        /// <summary>関数の 9 番目の引数の設定に異常がある場合の戻り値</summary>
        public const int ResultErrorParameter9Invalid = 12;

        /// <summary>予期せぬエラーの場合の戻り値</summary>
        public const int ResultErrorUnexpected = -1;
        #endregion

        #region OPCサーバプロジェクト(CSVファイル形式)の記述内容定義

        // 設定ファイルに記述する文字列
        // バージョン
        private const string SettingCSVFormatVersion = "VERSION,{0},{1}";
        // ワークスペースパス
        private const string SettingCSVFormatWorkspacePath = "WORKSPACE,{0},{1}";
        // サーバ名
        private const string SettingCSVFormatServerName = "SERVERNAME,{0},{1}";
        // サーバアドレス
        private const string SettingCSVFormatServerAddress = "SERVERADDR,{0},{1}";
        // DB名
        private const string SettingCSVFormatDBName = "DBNAME,{0},{1}";
        // OPCサーバプロジェクト名
        private const string SettingCSVFormatOpcServerProject = "OPCSERVERPROJECT,{0},{1}";
        // GXW2インポート方法
        private const string SettingCSVFormatGXW2Import = "GXW2IMPORT,{0},{1}";

        // 項目定義、設定値のバージョン
        private const string CsvItemFileVersion = "1.0";
        
        // 共通プロジェクトの項目名
        private const string CsvItemCommonProjectName = "$_CPRJ_$";
        //------------------------------------------
        // MMS.mdb
        //------------------------------------------
        private const string CsvItemMMSDBName = "MMS.mdb";

        #region セクション ＃ BEGIN: MxChange_Params

        // タイトル
        private const string CSVMxChangeParamsTitle = "#MXChange_Params;";

        // 項目: ParamName
        private const string CSVFormatMxChangeParamsParamName = "\"ParamName\",\"{0}\"";
        // 設定値: ParamName
        private const string CSVMxChangeParamsParamNameConstValue = "ParamVal";

        // 項目: MXCenabled
        private const string CSVFormatMxChangeParamsMXCenabled = "\"MXCenabled\",\"{0}\"";
        // 設定値: MXCenabled
        private const string CSVMxChangeParamsMXCenabledConstValue = "Y2";          // 固定値

        // 項目: DatabaseName
        private const string CSVFormatMxChangeParamsDatabaseName = "\"DatabaseName\",\"{0}\"";
        // 項目: ServerName
        private const string CSVFormatMxChangeParamsServerName = "\"ServerName\",\"{0}\"";

        // 項目: ServerAddr
        private const string CSVFormatMxChangeParamsServerAddr = "\"ServerAddr\",\"{0}\"";

        #endregion

        #region セクション ＃ BEGIN: MX_Channel_Devices

        // タイトル
        private const string CSVMxChannelDevicesTitle = "#MX_Channel_Devices;";

        // 項目名（ヘッダ情報）
        private const string CSVMxChannelDevicesHeader = "\"Name\",\"Description\",\"PRM_SetupName\"";

        // 項目値
        private const string CSVFormatMxChannelDevicesValue = "\"{0}\",\"{1}\",\"{2}\"";
        // 項目値"PRM_SetupName"
        private const string CSVMxChannelDevicesPRMSetupName = "__WIZARD";

        #endregion
        #endregion

        #region パブリックメソッド

        /// <summary>
        /// MX OPCサーバの設定文字列を作成する
        /// </summary>
        public int CreateMxOpcServerSetting(Gxw2Workspace workspaceInfo, List<string> cellNameList, string opcServerName, out string mxOpcSettings)
        {
            // Every exit path falls through to the EndMethod call at the end, so the start and end
            // log entries stay paired even when an exception is caught.
            Logger.StartMethod();
            Logger.OutputArguments("In", workspaceInfo, cellNameList, opcServerName);

            // 戻り値
            int result = OpcManager.ResultSuccess;

            // マクロとパネル設定
            mxOpcSettings = null;

            // 処理
            try
            {
                // 引数の確認
                if (workspaceInfo == null || !workspaceInfo.IsValid(false))
                {
                    // Arguments are checked in order and only the first failure is reported. The
                    // codes follow position, with parameter N mapped to N + 3: the workspace gives
                    // 4, the cell list 5 and the server name 6. A workspace whose IsValid(false)
                    // fails is treated the same as null.
                    result = OpcManager.ResultErrorParameter1Invalid;
                }
                else if (cellNameList == null)
                {
                    result = OpcManager.ResultErrorParameter2Invalid;
                }
                else if (opcServerName == null)
                {
                    // An empty server name passes this check; only null is rejected.
                    result = OpcManager.ResultErrorParameter3Invalid;
                }
                else
                {
                    // The text is built as two sections separated by a blank line: a key-value
                    // block under MxChange_Params, then a header plus one row per cell under
                    // MX_Channel_Devices. Each AppendFormat is followed by AppendLine, so every
                    // record ends with Environment.NewLine.
                    StringBuilder builder = new StringBuilder();

                    //---------------------------------------------------------------------------
                    // セクション ＃ BEGIN: MxChange_Params
                    //---------------------------------------------------------------------------

                    // タイトル
                    builder.AppendLine(OpcManager.CSVMxChangeParamsTitle);

                    // 項目: ParamName
                    // 設定値: ParamName
                    builder.AppendFormat(OpcManager.CSVFormatMxChangeParamsParamName, OpcManager.CSVMxChangeParamsParamNameConstValue);
                    builder.AppendLine();

                    // 項目: MXCenabled
                    // 設定値: MXCenabled
                    builder.AppendFormat(OpcManager.CSVFormatMxChangeParamsMXCenabled, OpcManager.CSVMxChangeParamsMXCenabledConstValue);
                    builder.AppendLine();

                    // 項目: DatabaseName
                    // 設定値: DatabaseName
                    string databaseName = workspaceInfo.GetPath();
                    // DatabaseName carries the workspace path as returned by GetPath. ServerName
                    // below is the local machine name, so the generated text depends on the
                    // machine it is built on.
                    builder.AppendFormat(OpcManager.CSVFormatMxChangeParamsDatabaseName, databaseName);
                    builder.AppendLine();

                    // 項目: ServerName
                    // 設定値: ServerName
                    builder.AppendFormat(OpcManager.CSVFormatMxChangeParamsServerName, Environment.MachineName);
                    builder.AppendLine();

                    // 項目: ServerAddr
                    // 設定値: ServerAddr
                    builder.AppendFormat(OpcManager.CSVFormatMxChangeParamsServerAddr, string.Empty);
                    builder.AppendLine();

                    // セクションを区切る為に改行
                    builder.AppendLine();

                    //---------------------------------------------------------------------------
                    // セクション ＃ END: MxChange_Params
                    //---------------------------------------------------------------------------

                    //---------------------------------------------------------------------------
                    // セクション ＃ BEGIN: MX_Channel_Devices
                    //---------------------------------------------------------------------------

                    // タイトル
                    builder.AppendLine(OpcManager.CSVMxChannelDevicesTitle);

                    // ヘッダ情報
                    builder.AppendLine(OpcManager.CSVMxChannelDevicesHeader);

                    // 項目値
                    foreach (var cpName in cellNameList)
                    {
                        // Each cell name becomes one row with an empty Description and a fixed
                        // PRM_SetupName; a null or empty name yields an empty Name column. For
                        // example, a list of CP1 and null produces "CP1","","__WIZARD" and
                        // "","","__WIZARD". An empty list leaves only the title and header lines.
                        builder.AppendFormat(
                            OpcManager.CSVFormatMxChannelDevicesValue,
                            string.IsNullOrEmpty(cpName) ? string.Empty : cpName,
                            string.Empty,
                            OpcManager.CSVMxChannelDevicesPRMSetupName);
                        builder.AppendLine();
                    }

                    // ファイルの末尾に改行
                    builder.AppendLine();

                    //---------------------------------------------------------------------------
                    // セクション ＃ END: MX_Channel_Devices
                    //---------------------------------------------------------------------------

                    mxOpcSettings = builder.ToString();
                }
            }
            catch (Exception ex)
            {
                // mxOpcSettings is assigned only after the whole text is built, so any exception
                // while building leaves it null and the result becomes -1.
                Logger.OutputFailLog(ex);
                result = OpcManager.ResultErrorUnexpected;
            }

            // The Out log includes the generated text, which is null on every error path.
            Logger.OutputArguments("Out", workspaceInfo, cellNameList, opcServerName, mxOpcSettings);
            Logger.EndMethod(result);
            return result;
        }

        /// <summary>
        /// Runs the shared tag address routine with a fixed MSF function version; the IQwProject
        /// overload reaches the same routine with a different identifier in that position.
        /// </summary>
        public int GetOpcTagAddresses(Gxw2Project projectInfo, List<Unit> unitList)
        {
            return this.GetOpcTagAddresses_Common(projectInfo, unitList, 2304u);
        }

        /// <summary>
        /// Opens the project's MMS store through an EZDuoMSFSystemLabelController, lets the
        /// controller write tag addresses into the given units, and then closes the store. The
        /// version number goes both to the controller constructor and to CloseMMS, so opening and
        /// closing use the same setting.
        /// </summary>
        public int GetOpcTagAddresses_Common(Gxw2Project projectInfo, List<Unit> unitList, uint msfFunctionVer)
        {
            Logger.StartMethod();
            Logger.OutputArguments("In", projectInfo, unitList);

            // 戻り値
            int result = OpcManager.ResultSuccess;
        
            // 処理

            EZDuoApplication ezDuoApp = null;

            try
            {
                // ezDuoApp is declared outside the try so that the finally block can release the
                // COM object even when the controller constructor or a later step throws.
                ezDuoApp = new EZDuoApplication();
                // The using block disposes the controller before the outer finally releases
                // ezDuoApp, so the controller is torn down while the application object still
                // exists.
                using (EZDuoMSFSystemLabelController controller = new EZDuoMSFSystemLabelController(ezDuoApp, msfFunctionVer)){
                

                    // コントローラの初期化に失敗
                    if (!controller.IsInitialized)
                    {
                        // Controller initialization is checked before the arguments, so a failed
                        // initialization is reported with the controller's own code even when the
                        // arguments are also bad.
                        result = controller.InitializeResult;
                    }
                    // 引数のチェック
                    else if (projectInfo == null || !projectInfo.IsValid(false))
                    {
                        result = OpcManager.ResultErrorParameter1Invalid;
                    }
                    else if (unitList == null || unitList.Count <= 0)
                    {
                        // An empty unit list is rejected as well as a null one, giving code 5.
                        result = OpcManager.ResultErrorParameter2Invalid;
                    }
                    else
                    {
                        // MSFファイルの取り扱い
                        int msfHandle;
                        int recordHandle;

                        // msfHandle and recordHandle are only used after a successful open; on any
                        // other result CloseMMS is not called and that code is returned as it is.
                        result = controller.OpenMMS(projectInfo, out msfHandle, out recordHandle);

                        if (OpcManager.ResultSuccess == result)
                        {
                            // エラーの場合もクローズ処理
                            try
                            {
                                // A record handle of 0 is taken to mean that no system labels
                                // exist, so the method returns success without touching the units.
                                if (recordHandle == 0)
                                {
                                    // レコードハンドルが0なので、SystemLabelが作成されていないと判断し終了する
                                    // グローバルラベルがある場合は、常に作成されている前提とする
                                }
                                else
                                {
                                    // GXW2に定義されたタグ名をもとにユニットのメモリアドレスを特定する
                                    result = controller.AssignTagAddress(msfHandle, recordHandle, unitList);
                                }
                            }
                            finally
                            {
                                // 既にエラーが発生している場合を考慮して、エラーが発生してなかったら
                                // 閉じるで発生したエラーを採用する
                                int closeResult = controller.CloseMMS(msfHandle, msfFunctionVer);
                                // CloseMMS runs whether AssignTagAddress returned or threw. Its
                                // code replaces the result only when everything before it
                                // succeeded, so an earlier error is never hidden. For example, if
                                // assign returns 0 and close returns 3, the method returns 3; if
                                // assign returns 3 and close returns 5, it returns 3.
                                if (OpcManager.ResultSuccess == result && OpcManager.ResultSuccess != closeResult)
                                {
                                    result = closeResult;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception thrown inside the assign step still passes through the close in the
                // inner finally before it arrives here and turns into -1.
                Logger.OutputFailLog(ex);
                result = OpcManager.ResultErrorUnexpected;
            }
            finally
            {
                // Marshal.FinalReleaseComObject throws ArgumentException for an object that is not
                // a COM wrapper, so the IsComObject check limits the release to a real COM
                // instance.
                if (ezDuoApp != null && Marshal.IsComObject(ezDuoApp))
                {
                    Marshal.FinalReleaseComObject(ezDuoApp);
                }
            }

            Logger.OutputArguments("Out", projectInfo, unitList);
            Logger.EndMethod(result);
            return result;
        }
        #endregion


        #region パブリックメソッド【排他制御処理 隠ぺい版】
        /// <summary>
        /// MX OPCサーバの設定文字列を作成する
        /// </summary>
        public int CreateMxOpcServerSetting(IQwWorkspace workspaceInfo, List<string> cellNameList, string opcServerName, out string mxOpcSettings)
        {
            // Casts the interface to Gxw2Workspace and hands everything to the concrete overload,
            // which does all argument checks, logging and exception handling. The cast itself sits
            // outside any try block.
            Logger.StartMethod();

            int result = OpcManager.ResultSuccess;

            result = CreateMxOpcServerSetting((Gxw2Workspace)workspaceInfo, cellNameList, opcServerName, out mxOpcSettings);

            Logger.EndMethod(result);
            return result;
        }

        /// <summary>
        /// Checks the project against the GXW3 path limit and copies its identity into a new
        /// Gxw2Project. It then calls the shared routine with Interface.DUO_SMART_PRJGRP_ID in the
        /// version position.
        /// </summary>
        public int GetOpcTagAddresses(IQwProject projectInfo, List<Unit> unitList)
        {
            Logger.StartMethod();

            // 戻り値
            int result = OpcManager.ResultSuccess;

            // 引数のチェック
            if (projectInfo == null || !projectInfo.IsValid(false))
            {
                result = OpcManager.ResultErrorParameter1Invalid;
            }
            else
            {
                // 長さはGXW3で判定する
                string filePath = projectInfo.GetPath();
                // The length limit is applied to the path with .gx3 appended. A path of 252
                // characters becomes 256 characters and passes only if MaxProjectPath is at least
                // 256.
                filePath += ".gx3";
                bool over = (filePath.Length > projectInfo.MaxProjectPath);
                if (over)
                {
                    result = OpcManager.ResultErrorParameter1Invalid;
                }
                else
                {
                    // GetOpcTagAddressesに引き渡す為にGXW2に再びキャスト
                    Gxw2Project gxw2Project = new Gxw2Project();
                    // Only RootPath, ProjectName and WorkspaceName are carried over to the
                    // Gxw2Project. The unit list is not checked here; the shared routine validates
                    // it.
                    gxw2Project.RootPath = projectInfo.RootPath;
                    gxw2Project.ProjectName = projectInfo.ProjectName;
                    gxw2Project.WorkspaceName = projectInfo.WorkspaceName;

                    result = this.GetOpcTagAddresses_Common(gxw2Project, unitList, Interface.DUO_SMART_PRJGRP_ID);
                }
            }

            // 暫定対応
            if (result == DuoReturnCodeBase.ResultErrorGxw2NotInstalled) { result = DuoReturnCodeBase.ResultErrorGxw3NotInstalled; }

            // By this point a GXW2-not-installed code from the shared routine has been mapped to
            // the GXW3 code, so callers of this IQwProject overload see the GXW3 variant.
            Logger.EndMethod(result);
            return result;
        }
        #endregion

    }
}
