/*
 * Drives the workspace and project service of the COM object through IEZDuoMSF_ServiceManager. It
 * starts the service, creates, opens, saves, copies, closes and deletes workspaces, and lists,
 * exports, renames and deletes the projects inside them. The constructor runs the start-up and
 * records the outcome in InitializeResult and IsInitialized instead of throwing, and Dispose calls
 * TerminateEX only when start-up succeeded. OpenWorkspace yields the workspace STOBJID that the
 * later calls take, and GetProjectIDByName turns a name into the project STOBJID they need. Each
 * call translates the vendor status through this class's own returnCodeTable, or reports
 * ResultErrorEZSocketDuoCOM when the COM call itself fails.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using EZSocketDuoLogIF;

namespace EZSocketDuo
{
    /// <summary>
    /// Holds one service session, started in the constructor and ended by Dispose. Most result
    /// codes sit in the 1001 to 1071 range, apart from those of EZDuoGXW3ApplicationController.
    /// ResultErrorEZSocketDuoCOM (0x13) and ResultErrorUnexpected (-1) have the same values in both
    /// classes.
    /// </summary>
    internal class EZDuoMSFController : IDisposable
    {
        /// <summary>処理成功</summary>
        public const int ResultSuccess = 0;
        /// <summary>初期化失敗（エラー区分）</summary>
        public const int ResultErrorInitialize = 1001;
        /// <summary>メモリ不足</summary>
        public const int ResultErrorMemory = 1002;
        /// <summary>Project の内部情報取得に失敗　（Xmldb.OpenProject後GetInfoで失敗）</summary>
        public const int ResultErrorInvalidLoadNavi = 1003;
        /// <summary>Project の内部情報取得に失敗　（Xmldb.OpenProject後GetInfoで失敗）【GxW2用総合】</summary>
        public const int ResultErrorInvalidVersion = 1004;
        /// <summary>パラメータ異常</summary>
        public const int ResultErrorInvalidParameter = 1005;
        /// <summary>非対応の関数Ver</summary>
        public const int ResultErrorNotSupportFunctionVer = 1006;
        /// <summary>初期化済の状態で SetEnvironment を呼んだ場合に返す</summary>
        public const int ResultErrorAlreadyVersionSet = 1007;
        /// <summary>引数が Null の場合に返す</summary>
        public const int ResultErrorNullPointer = 1070;

        //----
        public const int ResultErrorInvalidWorkspaceHomeName = 1008;
        /// <summary>
        /// These codes continue the numbering from 1009 to 1069 with each value used once. Within
        /// this class they are produced only through returnCodeTable, so a caller can switch on
        /// them without ambiguity.
        /// </summary>
        public const int ResultErrorNoSetPath = 1009;
        public const int ResultErrorReservePath = 1010;
        public const int ResultErrorProhibitionPath = 1011;
        public const int ResultErrorOverMaxPathSize = 1012;
        public const int ResultErrorNotFoundWorkspaceHome = 1013;
        public const int ResultErrorNoSetWorkspace = 1014;
        public const int ResultErrorReserveWorkspace = 1015;
        public const int ResultErrorProhibitionWorkspace = 1016;
        public const int ResultErrorOverMaxWorkspaceSize = 1017;
        public const int ResultErrorNotFoundWorkspace = 1018;
        public const int ResultErrorOverMaxProjectPathSize = 1019;
        public const int ResultErrorProjectXMLDBOpenFail = 1020;
        public const int ResultErrorAttributeReadOnly = 1021;
        public const int ResultErrorAlreadyOpenedByOtherUser = 1022;
        public const int ResultErrorNotOpenedUpFileEnviroment = 1023;
        public const int ResultErrorNotSupportProjVer = 1024;
        public const int ResultErrorNotSupportWorkspaceVer = 1025;
        public const int ResultErrorDisconnectionNetwork = 1026;
        public const int ResultErrorNotFoundCommonProject = 1027;
        public const int ResultErrorNotFoundProject = 1028;
        public const int ResultErrorClosed = 1029;
        public const int ResultErrorCanNotWriteFile = 1030;
        public const int ResultErrorInvalidArg = 1031;
        public const int ResultErrorInnerFail = 1032;
        public const int ResultErrorPjDBNotReadErr = 1033;
        public const int ResultErrorNoSetProject = 1034;
        public const int ResultErrorReserveProject = 1035;
        public const int ResultErrorProhibitionProject = 1036;
        public const int ResultErrorOverMaxTitleSize = 1037;
        public const int ResultErrorSetUploadFlag = 1038;
        public const int ResultErrorNoSaveData = 1039;
        public const int ResultErrorSaveProject = 1040;
        public const int ResultErrorAlreadyExist = 1041;
        public const int ResultErrorEditAuthority = 1042;
        public const int ResultErrorFileOpenTimeOut = 1043;
        public const int ResultErrorCanNotMakeFolder = 1044;
        public const int ResultErrorWriteNVWFile = 1045;
        public const int ResultErrorCanNotReadFile = 1046;
        public const int ResultErrorLoginUserCancel = 1047;
        public const int ResultErrorXNaviCanNotOpenProject = 1048;
        public const int ResultErrorDelete = 1049;
        public const int ResultErrorExistCheckoutProjectData = 1050;
        public const int ResultErrorInitializeRNavi = 1051;
        public const int ResultErrorAlreadyOpened = 1052;
        public const int ResultErrorDeleteNVWFile = 1053;
        public const int ResultErrorNotSupportProject = 1054;
        public const int ResultErrorAlreadyExistProject = 1055;
        public const int ResultErrorCanNotRenameProject = 1056;
        public const int ResultErrorInvalidRT2Projectname = 1057;
        public const int ResultErrorCloseFail = 1058;
        public const int ResultErrorNotfoundFile = 1059;
        public const int ResultErrorInvalidCompressName = 1060;
        public const int ResultErrorOverMaxCompressSize = 1061;
        public const int ResultErrorDecompress = 1062;
        public const int ResultErrorInitializeNNavi = 1063;
        public const int ResultErrorInitializeDNavi = 1064;
        public const int ResultErrorInitializeMNavi = 1065;
        public const int ResultErrorInitializeGNavi = 1066;
        public const int ResultErrorInitializeLowPrj = 1067;
        public const int ResultErrorInvalidPackageType = 1068;
        public const int ResultErrorNotFoundData = 1069;
        /// <summary>
        /// 変更不可Modeエラー
        /// </summary>
        public const int ResultErrorModeReadOnly = 1071;

        /// <summary>
        /// 0x13 is 19, far below the 1001-based range, so it cannot be mistaken for a translated
        /// service status. It is returned whenever a COM call returns something other than SOk or
        /// SFalse.
        /// </summary>
        public const int ResultErrorEZSocketDuoCOM = 0x13;
        /// <summary>
        /// Returned by ConvertToReturnCode for any vendor status that returnCodeTable does not
        /// list.
        /// </summary>
        public const int ResultErrorUnexpected = -1;


        /// <summary>
        /// Target of vendor status 0x80000002, the same key that EZDuoGXW3ApplicationController
        /// maps to its own not-installed code.
        /// </summary>
        public const int ResultErrorGxw2NotInstalled = 0x2F;


        //----
        /// <summary>タイムアウト時間</summary>
        /// <remarks>GX Works2/GX Configratorカレントの推奨値(30秒)</remarks>
        private const int TimeOut = 30;
        //----関数の戻り値
        /// <summary>成功</summary>
        private const int SOk = 0;
        /// <summary>成功（既存の値を踏襲している場合など）</summary>
        private const int SFalse = 1;
        //----

        /// <summary>
        /// COMの戻り値から返り値に変換
        /// </summary>
        static private readonly Dictionary<int, int> returnCodeTable = new Dictionary<int, int>()
        {
            {unchecked((int)0x80000001), ResultErrorEZSocketDuoCOM},
            {unchecked((int)0x80000002), ResultErrorGxw2NotInstalled},
            {unchecked((int)0x00000000), ResultSuccess},
            {unchecked((int)0xf2010002), ResultErrorNotFoundWorkspace},
            {unchecked((int)0xf2010003), ResultErrorNotFoundProject},
            {unchecked((int)0xf201000B), ResultErrorNotfoundFile},
            {unchecked((int)0xf201000E), ResultErrorNotFoundData},
            {unchecked((int)0xf2010013), ResultErrorAlreadyExist},
            {unchecked((int)0xf2010016), ResultErrorAlreadyOpenedByOtherUser},
            {unchecked((int)0xf2010015), ResultErrorAlreadyOpened},
            {unchecked((int)0xf2010023), ResultErrorProjectXMLDBOpenFail},
            {unchecked((int)0xf2010025), ResultErrorCanNotReadFile},
            {unchecked((int)0xf2010024), ResultErrorExistCheckoutProjectData},
            {unchecked((int)0xf2010026), ResultErrorCanNotWriteFile},
            {unchecked((int)0xf2010027), ResultErrorMemory},
            {unchecked((int)0xf2010104), ResultErrorNotFoundWorkspaceHome},
            {unchecked((int)0xf201010B), ResultErrorInvalidWorkspaceHomeName},
            {unchecked((int)0xf201010D), ResultErrorAttributeReadOnly},
            {unchecked((int)0xf201010E), ResultErrorModeReadOnly},
            {unchecked((int)0xf201010F), ResultErrorFileOpenTimeOut},
            {unchecked((int)0xf2010110), ResultErrorCanNotMakeFolder},
            {unchecked((int)0xf2010112), ResultErrorWriteNVWFile},
            {unchecked((int)0xf2010114), ResultErrorDeleteNVWFile},
            {unchecked((int)0xf2010115), ResultErrorNotOpenedUpFileEnviroment},
            {unchecked((int)0xf201011B), ResultErrorNotSupportWorkspaceVer},
            {unchecked((int)0xf201011E), ResultErrorDecompress},
            {unchecked((int)0xf2010201), ResultErrorNoSetWorkspace},
            {unchecked((int)0xf2010202), ResultErrorReserveWorkspace},
            {unchecked((int)0xf2010203), ResultErrorProhibitionWorkspace},
            {unchecked((int)0xf2010204), ResultErrorOverMaxWorkspaceSize},
            {unchecked((int)0xf2010208), ResultErrorOverMaxTitleSize},
            {unchecked((int)0xf2010209), ResultErrorNoSetPath},
            {unchecked((int)0xf201020A), ResultErrorReservePath},
            {unchecked((int)0xf201020B), ResultErrorProhibitionPath},
            {unchecked((int)0xf201020C), ResultErrorOverMaxPathSize},
            {unchecked((int)0xf2010214), ResultErrorNoSetProject},
            {unchecked((int)0xf2010215), ResultErrorReserveProject},
            {unchecked((int)0xf2010216), ResultErrorProhibitionProject},
            {unchecked((int)0xf2010218), ResultErrorOverMaxProjectPathSize},
            {unchecked((int)0xf2010221), ResultErrorInvalidCompressName},
            {unchecked((int)0xf2010222), ResultErrorOverMaxCompressSize},
            {unchecked((int)0xf2010305), ResultErrorInvalidPackageType},
            {unchecked((int)0xf2010308), ResultErrorAlreadyExistProject},
            {unchecked((int)0xf201030E), ResultErrorDelete},
            {unchecked((int)0xf2010313), ResultErrorClosed},
            {unchecked((int)0xf201031D), ResultErrorNotSupportProjVer},
            {unchecked((int)0xf2010326), ResultErrorCloseFail},
            {unchecked((int)0xf201032A), ResultErrorCanNotRenameProject},
            {unchecked((int)0xf201032B), ResultErrorNotSupportProject},
            {unchecked((int)0xf201032D), ResultErrorDisconnectionNetwork},
            {unchecked((int)0xf201032E), ResultErrorNotFoundCommonProject},
            {unchecked((int)0xf201032F), ResultErrorXNaviCanNotOpenProject},
            {unchecked((int)0xf2010401), ResultErrorNullPointer},
            {unchecked((int)0xf2010404), ResultErrorInitialize},
            {unchecked((int)0xf2010407), ResultErrorInvalidParameter},
            {unchecked((int)0xf201040A), ResultErrorInvalidLoadNavi},
            {unchecked((int)0xf201040D), ResultErrorNotSupportFunctionVer},
            {unchecked((int)0xf201040E), ResultErrorAlreadyVersionSet},
            {unchecked((int)0xf2010602), ResultErrorEditAuthority},
            {unchecked((int)0xf2010611), ResultErrorLoginUserCancel},
            {unchecked((int)0xf2010B01), ResultErrorInitializeNNavi},
            {unchecked((int)0xf2010B02), ResultErrorInitializeDNavi},
            {unchecked((int)0xf2010B03), ResultErrorInitializeMNavi},
            {unchecked((int)0xf2010B04), ResultErrorInitializeGNavi},
            {unchecked((int)0xf2010B05), ResultErrorInitializeLowPrj},
            {unchecked((int)0xf2010B06), ResultErrorInitializeRNavi},
            {unchecked((int)0xf2011302), ResultErrorInvalidRT2Projectname},
            {unchecked((int)0xf2020001), ResultErrorInvalidArg},
            {unchecked((int)0xf2020003), ResultErrorInnerFail},
            {unchecked((int)0xf2020004), ResultErrorPjDBNotReadErr},
            {unchecked((int)0xf2020025), ResultErrorNoSaveData},
            {unchecked((int)0xf202008F), ResultErrorSetUploadFlag},
            {unchecked((int)0xf2020101), ResultErrorSaveProject},
            {unchecked((int)0xf3000001), ResultErrorInvalidVersion}
        };

        /// <summary>
        /// Sent as execFile to InitializeEX2 in Initialize; nothing else reads it.
        /// </summary>
        private const string ComProcessName = "EZSocketDuo.exe";
        /// <summary>
        /// Forwarded unchanged as the minorVersion argument of InitializeEX2 and used nowhere else.
        /// </summary>
        private const string MsfMinorVersion = "08J";
        /// <summary>
        /// Used twice: as appFunctionVer in Initialize, and cast to ushort as appVersion in
        /// OpenWorkspace; the value 1 fits both types.
        /// </summary>
        private const uint AppVersion = 1;
        //ワークスペースラベルを表すＩＤ
        private const int WorkspaceLabelID = -1;
        //指定された種類のうち、末端のラベルを表すIDの個数を取得
        private const int LastLabelID = -1;

        /// <summary>
        /// The same COM object as iEZDuoMSF, kept with its concrete type.
        /// </summary>
        private EZDuoApplication ezDuoApplication;
        /// <summary>
        /// Interface view used for every service call. The constructor's assignment from an
        /// EZDuoApplication compiles only because that class implements IEZDuoMSF_ServiceManager.
        /// </summary>
        private IEZDuoMSF_ServiceManager iEZDuoMSF;

        /// <summary>
        /// 初期化が完了したかどうか
        /// </summary>
        public bool IsInitialized { get; private set; }
        /// <summary>
        /// 初期化に成功/失敗した理由
        /// </summary>
        public int InitializeResult { get; private set; }


        /// <summary>
        /// MELSOFT Serviceコントローラー
        /// </summary>
        /// <param name="ezDuoApplication"></param>
        internal EZDuoMSFController(EZDuoApplication ezDuoApplication, uint functionVer, bool needOpenIF = true)
        {
            this.ezDuoApplication = ezDuoApplication;
            // Both fields now refer to the one object passed in; nothing else in this class
            // assigns iEZDuoMSF.
            this.iEZDuoMSF = this.ezDuoApplication;

            // Start-up runs inside the constructor, so an instance exists even when the service
            // failed to start. None of the other methods check IsInitialized, so that check is up
            // to the caller. functionVer and needOpenIF are used only here.
            InitializeResult = Initialize(functionVer, needOpenIF);
            // IsInitialized becomes true only for ResultSuccess (0). For any other code it keeps
            // its default false, and InitializeResult holds the reason; e.g. vendor status
            // 0xf2010404 leaves ResultErrorInitialize (1001).
            if (InitializeResult == ResultSuccess)
            {
                IsInitialized = true;
            }
        }

        /// <summary>
        /// MELSOFT Serviceコントローラー
        /// ファイナライザ
        /// </summary>
        ~EZDuoMSFController()
        {
        }

        public void Dispose()
        {
            // TerminateEX runs only when Initialize succeeded, so a controller that never started
            // the service never shuts it down. The return value of TerminateEX is ignored.
            if (IsInitialized)
            {
                iEZDuoMSF.TerminateEX();
            }
        }

        /// <summary>
        /// ワークスペースを開く
        /// </summary>
        /// <param name="workspaceInfo"></param>
        /// <param name="workspaceID"></param>
        internal int OpenWorkspace(Gxw2Workspace workspaceInfo, out STOBJID workspaceID, bool useOpenIF = true)
        {
            // RootPath and WorkspaceName together locate the workspace; CreateWorkspace and
            // DeleteWorkspace use the same pair.
            string workspaceRootPath = workspaceInfo.RootPath;
            string workspaceName = workspaceInfo.WorkspaceName;
            // The constant AppVersion (1) is narrowed to ushort to match the COM signature.
            ushort appVersion = (ushort)AppVersion;
            // readMode is fixed at -1 and passed through unchanged.
            int readMode = -1;

            // packageTypeAttribute and compressStatus are required by the COM signature but are
            // not returned to the caller.
            uint packageTypeAttribute;
            bool compressStatus;

            int errorCode;

            // workspaceID comes from the COM call and is handed to the caller whatever the
            // outcome. The returned code, not the ID, tells whether the workspace is usable.
            int result = iEZDuoMSF.OpenWorkspaceEX3(workspaceRootPath, workspaceName, appVersion, readMode, out workspaceID, out packageTypeAttribute, out compressStatus, out errorCode);
            if ((result == SOk) || (result == SFalse))
            {
                errorCode = this.ConvertToReturnCode(errorCode);
            }
            else
            {
                errorCode = ResultErrorEZSocketDuoCOM;
            }

            // プロジェクト一覧を作成しこのインスタンスに格納しておく
            if (errorCode == ResultSuccess)
            {
                ST_MSF_SERVICEMGR_PROJECTINFO[] projectArray;
                // After a successful open, the project list is requested with package type
                // Interface.DUO_SERVICE_GXW200CLASS (0xA000), and only its returned code is used. A
                // listing failure replaces the open's success: if the open succeeds but the listing
                // reports 0xf2010003, the method returns ResultErrorNotFoundProject (1028).
                errorCode = GetProjectListByID(workspaceID, Interface.DUO_SERVICE_GXW200CLASS, out projectArray);
            }

            // オープンインターフェイスで使うよう
            if (useOpenIF && (errorCode == ResultSuccess))
            {
                ST_MSF_SERVICEMGR_PROJECTINFO[] projectArray;
                errorCode = GetProjectListByID(workspaceID, Interface.DUO_SERVICE_GXWW_PROJECT_CLASS, out projectArray);
            }

            return errorCode;
        }

        /// <summary>
        /// プロジェクト名からプロジェクトIDを取得する
        /// </summary>
        /// <param name="workspaceID"></param>
        /// <param name="projectName"></param>
        /// <param name="projectID"></param>
        /// <returns></returns>
        internal int GetProjectIDByName(STOBJID workspaceID, string projectName, out STOBJID projectID)
        {
            int errorCode;

            // projectID comes from the COM call; it is meaningful only when the returned code is
            // ResultSuccess. workspaceID is the value that OpenWorkspace produced.
            int result = this.iEZDuoMSF.GetProjectIDByName(workspaceID, projectName, out projectID, out errorCode);
            if ((result == SOk) || (result == SFalse))
            {
                errorCode = this.ConvertToReturnCode(errorCode);
            }
            else
            {
                errorCode = ResultErrorEZSocketDuoCOM;
            }

            return errorCode;
        }

        /// <summary>
        /// ワークスペースを別名保存する
        /// ワークスペースを指定した名前で保存する。
        /// プロジェクトを指定することで、そのワークスペースにあるプロジェクトをコピーすることもできる。
        /// RenameWorkspaceExの機能を統括。
        /// </summary>
        /// <param name="workspaceIDSrc"></param>
        /// <param name="workspaceInfo"></param>
        /// <param name="copyProjectList"></param>
        /// <returns></returns>
        internal int SaveAsWorkspace(STOBJID workspaceIDSrc, Gxw2Workspace workspaceInfo, List<ST_MSF_SERVICEMGR_PROJECT_STATUS> copyProjectList)
        {
            // The new location comes from workspaceInfo, while the source is the already opened
            // workspaceIDSrc. The memo is always empty.
            string workspaceRootPath = workspaceInfo.RootPath;
            string newWorkspaceName = workspaceInfo.WorkspaceName;
            string workspaceMemo = String.Empty;
            // ワークスペースに含まれるプロジェクトの一覧
            int numberOfProject = copyProjectList.Count;
            // The COM method takes an array and a separate count. Both are taken from the same
            // list, so they always agree.
            ST_MSF_SERVICEMGR_PROJECT_STATUS[] projectList = copyProjectList.ToArray();

            int numberOfSuccessProject;
            ST_MSF_SERVICEMGR_PROJECTNAME[] notSuccessProjectList;

            int errorCode;

            // numberOfSuccessProject and notSuccessProjectList are filled by the COM call but not
            // returned. A caller learns of a copy problem only through the translated errorCode.
            int result = iEZDuoMSF.SaveAsWorkspaceEX3(workspaceRootPath, newWorkspaceName, workspaceMemo, workspaceIDSrc, numberOfProject, projectList, out numberOfSuccessProject, out notSuccessProjectList, out errorCode);
            if ((result == SOk) || (result == SFalse))
            {
                errorCode = this.ConvertToReturnCode(errorCode);
            }
            else
            {
                errorCode = ResultErrorEZSocketDuoCOM;
            }

            return errorCode;
        }

        /// <summary>
        /// プロジェクトを削除する
        /// </summary>
        /// <param name="workspaceID"></param>
        /// <param name="projectID"></param>
        /// <returns></returns>
        internal int DeleteProject(STOBJID workspaceID, STOBJID projectID)
        {
            int errorCode;

            // Both IDs are forwarded as given; they are STOBJID values of the kind returned by
            // OpenWorkspace and GetProjectIDByName.
            int result = iEZDuoMSF.DeleteProjectEX2(workspaceID, projectID, out errorCode);
            if ((result == SOk) || (result == SFalse))
            {
                errorCode = this.ConvertToReturnCode(errorCode);
            }
            else
            {
                errorCode = ResultErrorEZSocketDuoCOM;
            }

            return errorCode;
        }

        /// <summary>
        /// ワークスペースを削除する
        /// </summary>
        /// <param name="workspaceInfo"></param>
        /// <returns></returns>
        internal int DeleteWorkspace(Gxw2Workspace workspaceInfo)
        {
            // Works by root path and name, so no STOBJID is involved in this call.
            string workspaceRootPath = workspaceInfo.RootPath;
            string workspaceName = workspaceInfo.WorkspaceName;

            string notFoundFilePath;
            int errorCode;

            // notFoundFilePath is received from the COM call and dropped. Vendor status 0xf2010002
            // returns ResultErrorNotFoundWorkspace (1018), and 0xf201030E returns
            // ResultErrorDelete (1049).
            int result = iEZDuoMSF.DeleteWorkspaceEX2(workspaceRootPath, workspaceName, out notFoundFilePath, out errorCode);
            if ((result == SOk) || (result == SFalse))
            {
                errorCode = this.ConvertToReturnCode(errorCode);
            }
            else
            {
                errorCode = ResultErrorEZSocketDuoCOM;
            }

            return errorCode;

        }

        /// <summary>
        /// プロジェクトの名前を変更する
        /// </summary>
        /// <param name="workspaceID"></param>
        /// <param name="projectID"></param>
        /// <param name="newName"></param>
        /// <returns></returns>
        internal int RenameProject(STOBJID workspaceID, STOBJID projectID, string newName)
        {
            int errorCode;

            // newName is forwarded unchanged. Vendor status 0xf2010308 maps to
            // ResultErrorAlreadyExistProject (1055), and 0xf201032A maps to
            // ResultErrorCanNotRenameProject (1056).
            int result = iEZDuoMSF.RenameProjectEX2(workspaceID, projectID, newName, out errorCode);
            if ((result == SOk) || (result == SFalse))
            {
                errorCode = this.ConvertToReturnCode(errorCode);
            }
            else
            {
                errorCode = ResultErrorEZSocketDuoCOM;
            }

            return errorCode;
        }

        /// <summary>
        /// ワークスペースを閉じる
        /// </summary>
        /// <param name="workspaceID"></param>
        /// <returns></returns>
        internal int CloseWorkspace(STOBJID workspaceID)
        {
            int errorCode;

            // Closes the workspace identified by workspaceID. Vendor status 0xf2010326 arrives as
            // ResultErrorCloseFail (1058), and 0xf2010313 as ResultErrorClosed (1029).
            int result = iEZDuoMSF.CloseWorkspaceEX2(workspaceID, out errorCode);
            if ((result == SOk) || (result == SFalse))
            {
                errorCode = this.ConvertToReturnCode(errorCode);
            }
            else
            {
                errorCode = ResultErrorEZSocketDuoCOM;
            }

            return errorCode;
        }

        /// <summary>
        /// プロジェクトの一覧を取得する
        /// </summary>
        /// <param name="workspaceID"></param>
        /// <param name="packageType"></param>
        /// <param name="projectArray"></param>
        /// <returns></returns>
        internal int GetProjectListByID(STOBJID workspaceID, ushort packageType, out ST_MSF_SERVICEMGR_PROJECTINFO[] projectArray)
        {
            int errorCode;
            // Projects are always requested by label ID here.
            bool isGetByLabelID = true;
            int numberOfProject;
            // projectArray stays null if the COM call throws before assigning it.
            projectArray = null;


            // numberOfProject is received but only the array goes back, so callers take the count
            // from its length. packageType is forwarded unchanged; OpenWorkspace calls this method
            // with Interface.DUO_SERVICE_GXW200CLASS (0xA000) and
            // Interface.DUO_SERVICE_GXWW_PROJECT_CLASS (0xA005).
            int result = iEZDuoMSF.GetProjectListByIDEX2(workspaceID, packageType, isGetByLabelID, out numberOfProject, out projectArray, out errorCode);
            if ((result == SOk) || (result == SFalse))
            {
                errorCode = this.ConvertToReturnCode(errorCode);
            }
            else
            {
                errorCode = ResultErrorEZSocketDuoCOM;
            }

            return errorCode;
        }

        /// <summary>
        /// ワークスペースを保存する
        /// </summary>
        /// <param name="workspaceID"></param>
        /// <returns></returns>
        internal int SaveWorkspace(STOBJID workspaceID)
        {
            int errorCode;

            // Saves the workspace identified by workspaceID. Vendor status 0xf2020101 maps to
            // ResultErrorSaveProject (1040), and 0xf2020025 maps to ResultErrorNoSaveData (1039).
            int result = iEZDuoMSF.SaveWorkspaceEX2(workspaceID, out errorCode);
            if ((result == SOk) || (result == SFalse))
            {
                errorCode = this.ConvertToReturnCode(errorCode);
            }
            else
            {
                errorCode = ResultErrorEZSocketDuoCOM;
            }

            return errorCode;
        }

        /// <summary>
        /// プロジェクトを別のワークスペースにエクスポートする
        /// </summary>
        /// <param name="workspaceIDSrc"></param>
        /// <param name="projectIDSrc"></param>
        /// <param name="projectInfoDest"></param>
        /// <returns></returns>
        internal int ExportProject(STOBJID workspaceIDSrc, STOBJID projectIDSrc, Gxw2Project projectInfoDest)
        {
            int errorCode;

            // The destination root, workspace name and project name all come from projectInfoDest;
            // the source is identified only by the two IDs.
            string workspaceRootPathDest = projectInfoDest.RootPath;
            string workspaceNameDest = projectInfoDest.WorkspaceName;
            string projectNameDest = projectInfoDest.ProjectName;
            // The exported project always gets an empty memo.
            string projectMemo = string.Empty;
            // SecurityHistory (0x2000), the same inheritance option that SaveAsProject of
            // EZDuoGXW3ApplicationController sends.
            int projectInheritanceRights = (int)EZDuoProjectController.GXW2InheritanceRights.SecurityHistory;

            // A destination that already holds the project can arrive as vendor status 0xf2010308,
            // which maps to ResultErrorAlreadyExistProject (1055).
            int result = iEZDuoMSF.ExportProjectEX2(workspaceIDSrc, projectIDSrc, workspaceRootPathDest, workspaceNameDest, projectNameDest, projectMemo, projectInheritanceRights, out errorCode);
            if ((result == SOk) || (result == SFalse))
            {
                errorCode = this.ConvertToReturnCode(errorCode);
            }
            else
            {
                errorCode = ResultErrorEZSocketDuoCOM;
            }

            return errorCode;
        }

        /// <summary>
        /// ワークスペースを作成する（新規作成）
        /// </summary>
        /// <param name="workspaceInfo"></param>
        /// <returns></returns>
        internal int CreateWorkspace(Gxw2Workspace workspaceInfo)
        {
            int errorCode;
            var runningPath = Assembly.GetExecutingAssembly().CodeBase;
            var uri = new Uri(runningPath);
            string dirPath = Path.GetDirectoryName(uri.LocalPath);


            // The new workspace is unpacked from TemplateWorkspace.nvz, which must sit in the
            // assembly's directory. The file is not checked here; any problem comes back through
            // the vendor status.
            string compressFileFullName = "TemplateWorkspace.nvz";
            string fileExtractPath = workspaceInfo.RootPath;
            string workspaceName = workspaceInfo.WorkspaceName;
            // DecompressZIP extracts into RootPath under WorkspaceName. Vendor statuses 0xf201011E
            // and 0xf2010221 map to ResultErrorDecompress (1062) and
            // ResultErrorInvalidCompressName (1060).
            int result = iEZDuoMSF.DecompressZIP(dirPath, compressFileFullName, fileExtractPath, workspaceName, out errorCode);
            if ((result == SOk) || (result == SFalse))
            {
                errorCode = this.ConvertToReturnCode(errorCode);
            }
            else
            {
                errorCode = ResultErrorEZSocketDuoCOM;
            }

            return errorCode;
        }

        /// <summary>
        /// プロジェクトの動作モードを取得する
        /// </summary>
        /// <param name="workspaceID"></param>
        /// <param name="projectID"></param>
        /// <param name="operationMode"></param>
        /// <returns></returns>
        internal int GetOperationMode(STOBJID workspaceID, STOBJID projectID, out uint operationMode)
        {
            int errorCode;

            // operationMode comes from the COM call and is a uint, the same type that
            // ChangePlcTypeExt in EZDuoGXW3ApplicationController forwards.
            int result = iEZDuoMSF.GetOperationMode(workspaceID, projectID, out operationMode, out errorCode);
            if ((result == SOk) || (result == SFalse))
            {
                errorCode = this.ConvertToReturnCode(errorCode);
            }
            else
            {
                errorCode = ResultErrorEZSocketDuoCOM;
            }

            return errorCode;
        }


        /// <summary>
        /// EZSocket DuoのMELSERVICE初期化処理
        /// </summary>
        /// <returns>エラーコード</returns>
        private int Initialize(uint functionVer, bool needOpenIF)
        {
            // The preset 0 is overwritten by the out parameter of InitializeEX2 before it is read.
            int result = 0;

            // execSetting, execTimeout and execFile are fixed values passed to InitializeEX2
            // unchanged.
            uint execSetting = 0x000004E4;
            uint execTimeout = 8;
            string execFile = ComProcessName;
            uint functionVerSetting;
            // needOpenIF chooses functionVerSetting: 31 when true, 15 when false. The caller's
            // functionVer goes separately as the last input.
            if (needOpenIF)
            {
                functionVerSetting = 31;
            }
            else
            {
                functionVerSetting = 15;
            }
            uint appFunctionVer = AppVersion;
            string minorVersion = MsfMinorVersion;

            // comResult is the COM return and result the vendor status; they are judged separately
            // below.
            int comResult = iEZDuoMSF.InitializeEX2(execSetting, execTimeout, execFile, functionVerSetting, appFunctionVer, minorVersion, functionVer, out result);

            if ((comResult == SOk) || (comResult == SFalse))
            {
                result = this.ConvertToReturnCode(result);
            }
            else
            {
                result = ResultErrorEZSocketDuoCOM;
            }

            // InitializeXNavi runs only after the first step succeeded. Otherwise the first
            // translated code is returned without a second call; e.g. a COM return of 2 gives
            // ResultErrorEZSocketDuoCOM (0x13).
            if (result == ResultSuccess)
            {

                // navigateFlag is fixed at 0 and passed through unchanged.
                uint navigateFlag = 0;

                // result is reused for the second status, so after a successful first step the
                // method returns whatever InitializeXNavi reports. For example, vendor status
                // 0xf2010B06 becomes ResultErrorInitializeRNavi (1051).
                comResult = iEZDuoMSF.InitializeXNavi(navigateFlag, out result);

                if ((comResult == SOk) || (comResult == SFalse))
                {
                    result = this.ConvertToReturnCode(result);
                }
                else
                {
                    result = ResultErrorEZSocketDuoCOM;
                }
            }

            return result;
        }

        /// <summary>
        /// MELSERVICE終了処理
        /// </summary>
        private void Terminate()
        {
            ezDuoApplication.TerminateEX();

            ezDuoApplication = null;
        }

        /// <summary>
        /// COMの戻り値から返り値に変換
        /// </summary>
        /// <param name="comResult"></param>
        /// <returns></returns>
        private int ConvertToReturnCode(int comResult)
        {
            // Exact lookup in this class's returnCodeTable, which, unlike the one in
            // EZDuoGXW3ApplicationController, has no -999 entry. For example, 0xf2010015 gives
            // ResultErrorAlreadyOpened (1052), 0 gives ResultSuccess, and any unlisted status
            // gives ResultErrorUnexpected (-1). Keys above int.MaxValue are stored through
            // unchecked casts so they match the negative ints received from COM.
            int returnCode = ResultSuccess;
            if (returnCodeTable.ContainsKey(comResult))
            {
                returnCode = returnCodeTable[comResult];
            }
            else
            {
                returnCode = ResultErrorUnexpected;
            }

            return returnCode;
        }
    }
}
