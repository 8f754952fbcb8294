/*
 * Turns requests from the converter into calls on the COM automation interface held in
 * iEZDuoGXW3Application, to open, query, save, close, re-type, import into and export from
 * controller project files. Every method follows one pattern. It builds the arguments and calls
 * the COM method. If that call returns SOk or SFalse, the vendor status from its out parameter
 * goes through ConvertToReturnCode; any other return becomes ResultErrorEZSocketDuoCOM. The open
 * methods hand back a 32-byte callID, which the caller passes to the later per-project calls and
 * finally to CloseProject. ContactProject runs IsProjectOpen and then OpenProjectWithPassword, so
 * a file already held by another process is reported instead of opened again.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace EZSocketDuo
{
    /// <summary>
    /// Holds only the COM reference given to the constructor and keeps no project or session state
    /// of its own, so each callID lives with the caller. Every method returns one of the Result*
    /// constants below. A vendor status missing from returnCodeTable comes back as
    /// ResultErrorUnexpected rather than passing through raw.
    /// </summary>
    internal class EZDuoGXW3ApplicationController : IDisposable
    {
        /// <summary>オープンインターフェイス機能で成功</summary>
        public const int ResultSuccess = 0;
        /// <summary>オープンインターフェイス機能の引数が不正です。</summary>
        public const int ResultErrorNotSupportArgument = 0x42;
        /// <summary>オープンインターフェイス機能では編集できない状態です。</summary>
        public const int ResultErrorGxw3Busy = 0x35;
        /// <summary>EZSocket Duoがインストールされていない</summary>
        public const int ResultErrorGxw3NotInstalled = 0x34;
        /// <summary>OpenProject:操作実行権(*1)がない / SaveProject / SaveAs / ChangePlcType：セキュリティ(F8.70)権限がない</summary>
        public const int ResultErrorAccessDenied = 0x10;
        /// <summary>OpenProject プロジェクトが存在しない</summary>
        public const int ResultErrorProjectOpenDoesNotExist = 0x15;
        /// <summary>SaveProject / SaveAs 保存に失敗した</summary>
        public const int ResultErrorProjectSaveFailed = 0x19;
        /// <summary>EZSocketDuo (COM) 関数でエラーを返した [B1-Cインターフェース API エラー]</summary>
        public const int ResultErrorEZSocketDuoCOM = 0x13;
        /// <summary>OpenProject プロジェクトが既に開かれている</summary>
        public const int ResultErrorProjectAlreadyOpened = 0x2C;
        /// <summary>SaveAs プロジェクトが既に存在する</summary>
        public const int ResultErrorProjectSaveAsAlreadyExists = 0x1a;
        /// <summary>ChangePlcType PLC変更オペレーションの禁止</summary>
        public const int ResultErrorDisableOperation = 0x38;
        /// <summary>コメント長が32文字を超えました。</summary>
        public const int ResultErrorMaxLengthOver = 0x39;
        /// <summary>非対応プロセッサです。</summary>
        public const int ResultErrorUnsupportPlc = 0x3D;
        /// <summary>指定したPLCシリーズが不正です。</summary>
        public const int ResultErrorInvalidPlcSeries = 0x3A;
        /// <summary>指定したPLC型名が不正です。</summary>
        public const int ResultErrorInvalidPlcType = 0x3B;
        /// <summary>プロセッサ型名の変更に失敗しました。</summary>
        public const int ResultErrorChangePlcTypeFailed = 0x3C;
        /// <summary>指定したプロジェクトが異常です。</summary>
        public const int ResultErrorProjectOpenFailed = 0x14;
        /// <summary>指定したプロジェクトは開けない</summary>
        public const int ResultErrorProjectNotSupport = 0x40;

        /// <summary>
        /// These codes have no descriptions. ResultErrorUnexpected (-1) is never a value in
        /// returnCodeTable; ConvertToReturnCode returns it for any vendor status the table lacks.
        /// The others are table targets, e.g. vendor status 0x1905 becomes
        /// ResultErrorInvalidXmlFile (0x3F) and the sentinel -999 becomes ResultErrorInternal
        /// (0x11).
        /// </summary>
        public const int ResultErrorUnexpected = -1;
        public const int ResultErrorObjectsSkipped = 0x36;
        public const int ResultErrorImportCanceled = 0x3E;
        public const int ResultErrorInvalidXmlFile = 0x3F;
        public const int ResultErrorDeleteObjectFailed = 0x41;
        public const int ResultErrorSystemlabel = 0x33;
        public const int ResultErrorInternal = 0x11;

        /// <summary>タイムアウト時間</summary>
        /// <remarks>GX Works3カレントの推奨値(30秒)</remarks>
        private const int TimeOut = 30;

        /// <summary>Project file extension</summary>
        internal const string ProjectExtension = ".gx3";

        //----関数の戻り値の種類
        /// <summary>成功</summary>
        private const int SOk = 0;
        /// <summary>成功（既存の値を踏襲している場合など）</summary>
        private const int SFalse = 1;

        //----
        /// <summary>GX Works3オープンインターフェイスの制御に利用するEZSocket Duo COMモジュールのインスタンス</summary>
        private IEZDuoGXW3Application iEZDuoGXW3Application;

        /// <summary>GX Works3オペレーションモード</summary>
        internal enum GXW3CallMode
        {
            /// <summary>Silent（非表示。編集不可モード）</summary>
            Silent = 0,
            /// <summary>SilentMax（非表示。編集可モード）</summary>
            SilentMax = 1,
            /// <summary>Hide（非表示。GX Works3から見て前面に隠す）</summary>
            Hide = 2,
        }

        /// <summary>GX Works3クローズオプション</summary>
        internal enum GXW3CloseOption
        {
            /// <summary>変更があった場合は保存する。</summary>
            Save = 1,
            /// <summary>GX Works3を終了する(オープンインターフェイスで使用する検出用プロセスは終了しない)。</summary>
            Quit = 2,
            /// <summary>オープンインターフェイスで使用した場合は、GX Works3を終了する（オープンインターフェイスで使用した検出用プロセスはすべて終了する）。オープンインターフェイス以外から起動している場合はGX Works3を終了しない。</summary>
            OnlyHidden = 4,
            WithoutSave = OnlyHidden,
        }

        /// <summary>GX Works3継承オプション</summary>
        internal enum GXW3InheritanceRights
        {
            /// <summary>
            /// Used only as the inheritance argument of SaveAsProject, which always sends
            /// SecurityHistory (0x2000).
            /// </summary>
            None = 0x0,
            Security = 0x1000,
            SecurityHistory = 0x2000,
        }

        private enum Language : byte
        {
            /// <summary>ラダー</summary>
            Ladder = 0x01,
            /// <summary>ニーモニック</summary>
            IL = 0xC0,
            /// <summary>ST</summary>
            ST = 0xC1,
            /// <summary>構造化ラダー/FBD</summary>
            StructLadderFBD = 0xD0,
            /// <summary>SFC</summary>
            SFC = 0xF0,
            /// <summary>言語無し (変更)</summary>
            NONE = 0xFF,
        }

        /// <summary>
        /// Only Simple is used, as the project type that ImportXml sends.
        /// </summary>
        private enum ProjectType
        {
            /// <summary>単純プロジェクト</summary>
            Simple = 1,
            /// <summary>構造化プロジェクト</summary>
            Struct = 2,
        }
        /// <summary>
        /// The values go to SaveAsProject as ints; that method always sends Workspace (1).
        /// </summary>
        private enum SaveType
        {
            File = 0,
            Workspace = 1,
        }

        /// <summary>
        /// Maps a vendor status, as read from a COM out parameter, to this class's Result*
        /// constants. Keys above int.MaxValue, such as 0x80000001, are written with unchecked casts
        /// so they equal the negative int values that the int out parameters carry. Matching is
        /// exact: an unlisted status such as 0x1300 is not matched to a neighbour and becomes
        /// ResultErrorUnexpected. ResultErrorProjectAlreadyOpened has no entry, because only
        /// ContactProject produces it.
        /// </summary>
        static readonly Dictionary<int, int> returnCodeTable = new Dictionary<int, int>()
        {
            {unchecked((int)0x80000001), ResultErrorEZSocketDuoCOM},
            {unchecked((int)0x80000002), ResultErrorGxw3NotInstalled},
            {unchecked((int)0x00000000), ResultSuccess},
            {unchecked((int)0x00001001), ResultErrorNotSupportArgument},
            {unchecked((int)0x00001007), ResultErrorGxw3Busy},
            {unchecked((int)0x0000100A), ResultErrorMaxLengthOver},
            {unchecked((int)0x0000100D), ResultErrorUnsupportPlc},
            {unchecked((int)0x0000100F), ResultErrorInvalidPlcSeries},
            {unchecked((int)0x00001010), ResultErrorInvalidPlcType},
            {unchecked((int)0x00001011), ResultErrorDisableOperation},
            {unchecked((int)0x00001101), ResultErrorProjectSaveAsAlreadyExists},
            {unchecked((int)0x00001200), ResultErrorProjectOpenFailed},
            {unchecked((int)0x00001202), ResultErrorProjectOpenDoesNotExist},
            {unchecked((int)0x00001203), ResultErrorProjectNotSupport},
            {unchecked((int)0x00001204), ResultErrorAccessDenied},
            {unchecked((int)0x00001600), ResultErrorProjectSaveFailed},
            {unchecked((int)0x00001901), ResultErrorObjectsSkipped},
            {unchecked((int)0x00001903), ResultErrorImportCanceled},
            {unchecked((int)0x00001905), ResultErrorInvalidXmlFile},
            {unchecked((int)0x00004000), ResultErrorDeleteObjectFailed},
            {unchecked((int)0x00004003), ResultErrorSystemlabel},

            {unchecked((int)0x00005000), ResultErrorChangePlcTypeFailed},

            //予期しないエラー
            {-999, ResultErrorInternal}
        };

        /// <summary>
        /// EZDuoアプリケーションコントローラー
        /// </summary>
        /// <param name="ezDuoApplication"></param>
        internal EZDuoGXW3ApplicationController(EZDuoApplication ezDuoApplication)
        {
            // The object is stored through its IEZDuoGXW3Application interface, and every later
            // call goes through this one reference. The constructor makes no COM call itself, so
            // creating the controller cannot fail on a vendor status.
            this.iEZDuoGXW3Application = ezDuoApplication;
        }

        /// <summary>
        /// EZDuoアプリケーションコントローラー
        /// ファイナライザ
        /// </summary>
        ~EZDuoGXW3ApplicationController()
        {
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// EZSocket DuoのCOM初期化処理
        /// </summary>
        /// <returns>エラーコード</returns>
        internal int InitializeEx()
        {
            int errorCode;
            // The locale is a fixed string. The COM return says whether the call itself went
            // through, and only in that case is errorCode meaningful.
            int result = this.iEZDuoGXW3Application.InitializeEX("en-US", out errorCode);

            // Both SOk (0) and SFalse (1) count as a completed call: a return of 1 with errorCode
            // 0 still yields ResultSuccess. Any other return, say 2, discards errorCode and
            // reports ResultErrorEZSocketDuoCOM (0x13). Every method below repeats this test.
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
        /// オープンインターフェイスからプロジェクトを開く
        /// </summary>
        /// <param name="projectInfo">プロジェクトインスタンス</param>
        /// <param name="callMode">GX Works3オペレーションモード</param>
        /// <param name="callID"></param>
        /// <param name="isReadOnly"></param>
        internal int OpenProject(IQwProject projectInfo, GXW3CallMode callMode, out byte[] callID, out bool isReadOnly)
        {
            // The IQwProject path is taken without its extension, and .gx3 is always appended;
            // e.g. C:\work\line1 becomes C:\work\line1.gx3.
            string projectPath = projectInfo.GetPath();
            projectPath += ".gx3";
            // TimeOut is a constant 30, which is in range for ushort, so the constant conversion
            // compiles without a cast.
            ushort timeOut = TimeOut;
            // The GXW3CallMode value is sent as its underlying int: Silent 0, SilentMax 1, Hide 2.
            int optional = (int)callMode;

            //MemoryAllocation
            callID = new byte[32];

            int errorCode;
            // callID is allocated as 32 bytes before the call because the COM method receives the
            // array rather than returning one. The same array goes back to the caller for
            // SaveProject, CloseProject and the other per-project calls. It is assigned even when
            // the open fails, so success must be read from the returned code, not from callID
            // being non-null.
            int result = this.iEZDuoGXW3Application.OpenProject(projectPath, timeOut, optional, callID, out isReadOnly, out errorCode);
            // isReadOnly comes straight from the COM call and is passed on untouched. A vendor
            // status of 0x1202 becomes ResultErrorProjectOpenDoesNotExist (0x15), and 0x1204
            // becomes ResultErrorAccessDenied (0x10).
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
        /// プロジェクトを開くことができる状態かを確認する
        /// </summary>
        /// <param name="projectInfo">プロジェクトインスタンス</param>
        /// <param name="instanceCount"></param>
        internal int IsProjectOpen(IQwProject projectInfo, out int instanceCount)
        {
            // The preset 0 keeps instanceCount defined before the COM call overwrites it.
            // ContactProject treats any count above 0 as the file being open elsewhere.
            instanceCount = 0;
            string projectPath = projectInfo.GetPath();
            projectPath += ".gx3";

            int errorCode;
            // The COM method is IsProjectOpened. A successful code only says the query worked, not
            // that the file is free; that answer is in instanceCount.
            int result = this.iEZDuoGXW3Application.IsProjectOpened(projectPath, out instanceCount, out errorCode);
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
        /// オープンインターフェイスから指定したプロジェクトを開く
        /// </summary>
        /// <param name="projectPath"></param>
        /// <param name="callMode"></param>
        /// <param name="callID"></param>
        /// <param name="isReadOnly"></param>
        /// <returns></returns>
        internal int OpenProject(string projectPath, GXW3CallMode callMode, out byte[] callID, out bool isReadOnly)
        {
            // Unlike the IQwProject overload, projectPath is sent exactly as given, so it must
            // already carry its extension.
            ushort timeOut = TimeOut;
            int optional = (int)callMode;

            //MemoryAllocation
            callID = new byte[32];

            int errorCode;
            // Same call, 32-byte callID and status translation as the IQwProject overload; only
            // the source of the path differs.
            int result = this.iEZDuoGXW3Application.OpenProject(projectPath, timeOut, optional, callID, out isReadOnly, out errorCode);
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
        /// オープンインターフェイスからプロジェクトを開く（パスワード付き）
        /// </summary>
        /// <param name="projectInfo">プロジェクトインスタンス</param>
        /// <param name="callMode">GX Works3オペレーションモード</param>
        /// <param name="userName">セキュリティ情報設定ﾕｰｻﾞ名のｱﾄﾞﾚｽ ※Nullを代入してはならない  入力不要なら基本的にString.Emptyを代入</param>
        /// <param name="password">セキュリティ情報設定ﾊﾟｽﾜｰﾄﾞのｱﾄﾞﾚｽ ※Nullを代入してはならない 入力不要なら基本的にString.Emptyを代入</param>
        /// <param name="callID"></param>
        /// <param name="isReadOnly"></param>
        /// <returns></returns>
        internal int OpenProjectWithPassword(IQwProject projectInfo, GXW3CallMode callMode, string userName, string password, out byte[] callID, out bool isReadOnly)
        {
            // Follows OpenProject(IQwProject, ...) step for step, including the .gx3 suffix and
            // the 32-byte callID. The one difference is the two credential strings, which are
            // forwarded unchanged.
            string projectPath = projectInfo.GetPath();
            projectPath += ".gx3";
            ushort timeOut = TimeOut;
            int optional = (int)callMode;

            //MemoryAllocation
            callID = new byte[32];

            int errorCode;
            // A vendor status of 0x1204 comes back as ResultErrorAccessDenied (0x10), just as for
            // the open without credentials.
            int result = this.iEZDuoGXW3Application.OpenProjectWithPassword(projectPath, timeOut, optional, userName, password, callID, out isReadOnly, out errorCode);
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
        /// オープンインターフェイスから指定したプロジェクトを開く（パスワード付き）
        /// </summary>
        /// <param name="projectPath"></param>
        /// <param name="callMode"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="callID"></param>
        /// <param name="isReadOnly"></param>
        /// <returns></returns>
        internal int OpenProjectWithPassword(string projectPath, GXW3CallMode callMode, string userName, string password, out byte[] callID, out bool isReadOnly)
        {
            // String-path variant: no suffix is added, as in OpenProject(string, ...); the
            // credentials are forwarded as given.
            ushort timeOut = TimeOut;
            int optional = (int)callMode;

            //MemoryAllocation
            callID = new byte[32];

            int errorCode;
            int result = this.iEZDuoGXW3Application.OpenProjectWithPassword(projectPath, timeOut, optional, userName, password, callID, out isReadOnly, out errorCode);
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
        /// GX Works3を閉じる
        /// </summary>
        /// <param name="callID"></param>
        /// <param name="option"></param>
        /// <returns></returns>
        internal int CloseProject(byte[] callID, GXW3CloseOption option)
        {
            int errorCode;
            // The GXW3CloseOption value is sent as its int (Save 1, Quit 2, OnlyHidden 4). callID
            // must be an array returned by one of the open methods. This class keeps no record of
            // which callIDs are still open.
            int result = this.iEZDuoGXW3Application.CloseProject(callID, (int)option, out errorCode);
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
        /// プロジェクトを保存
        /// </summary>
        /// <param name="callID"></param>
        /// <returns></returns>
        internal int SaveProject(byte[] callID)
        {
            int errorCode;
            // Saves the project identified by callID in place. Vendor status 0x1600 comes back as
            // ResultErrorProjectSaveFailed (0x19), and 0x1204 as ResultErrorAccessDenied (0x10).
            int result = this.iEZDuoGXW3Application.SaveProject(callID, out errorCode);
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
        /// プロジェクトを別名保存
        /// </summary>
        /// <param name="callID"></param>
        /// <param name="projectInfo"></param>
        /// <param name="newTitle">プロジェクトのタイトル ※設定しない場合は基本的に"NO_CHANGE"を代入</param>
        /// <returns></returns>
        internal int SaveAsProject(byte[] callID, IQwProject projectInfo, string newTitle)
        {
            // The target path gets .gx3 appended, as in OpenProject, so projectInfo names the new
            // location without an extension.
            string projectPath = projectInfo.GetPath();
            projectPath += ".gx3";
            int errorCode;

            // The save type is fixed to SaveType.Workspace (1) and the inheritance option to
            // GXW3InheritanceRights.SecurityHistory (0x2000); newTitle is forwarded unchanged. An
            // existing target arrives as vendor status 0x1101 and becomes
            // ResultErrorProjectSaveAsAlreadyExists (0x1A).
            int result = this.iEZDuoGXW3Application.SaveAsProject(callID, projectPath, newTitle, (int)SaveType.Workspace, (int)GXW3InheritanceRights.SecurityHistory, out errorCode);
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
        /// プロセッサ型名変更
        /// プロセッサシリーズ振り分け表[CHS_04-190_1.bmp]内の表番号2
        /// </summary>
        /// <param name="callID"></param>
        /// <param name="plcSeries"></param>
        /// <param name="plcType"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="projectInfo"></param>
        /// <returns></returns>
        internal int ChangePlcType(byte[] callID, uint plcSeries, uint plcType, string userName, string password, IQwProject projectInfo)
        {
            // The COM call's out value lands in progressStep, and this value is what gets
            // translated and returned; there is no separate error code. For example, 0x5000
            // becomes ResultErrorChangePlcTypeFailed (0x3C) and 0x100F becomes
            // ResultErrorInvalidPlcSeries (0x3A).
            int progressStep = 0; //プログレスバーのステップを格納

            string projectPath = projectInfo.GetPath();
            projectPath += ".gx3";

            // plcSeries, plcType and the credentials are forwarded as given, together with the
            // .gx3 path of projectInfo and a fixed true flag, for the project opened under callID.
            int result = iEZDuoGXW3Application.ChangePlcType(callID, plcSeries, plcType, userName, password, projectPath, true, out progressStep);
            if ((result == SOk) || (result == SFalse))
            {
                progressStep = ConvertToReturnCode(progressStep);
            }
            else
            {
                progressStep = ResultErrorEZSocketDuoCOM;
            }

            return progressStep;
        }

        /// <summary>
        /// Q17NSCPUからFX5CPUへの切り替えを行う場合は、こちらのメソッドを使用する
        /// </summary>
        /// <param name="callID"></param>
        /// <param name="plcSeries"></param>
        /// <param name="plcType"></param>
        /// <param name="operationMode"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="projectInfo"></param>
        /// <returns></returns>
        internal int ChangePlcTypeExt(byte[] callID, uint plcSeries, uint plcType, uint operationMode, string userName, string password, IQwProject projectInfo)
        {
            // Same flow as ChangePlcType, with operationMode added and forwarded unchanged. The
            // returned value is again the translated progressStep out parameter.
            int progressStep = 0; //プログレスバーのステップを格納

            string projectPath = projectInfo.GetPath();
            projectPath += ".gx3";

            // A return other than SOk or SFalse replaces progressStep with
            // ResultErrorEZSocketDuoCOM, as in ChangePlcType.
            int result = iEZDuoGXW3Application.ChangePlcTypeExt(callID, plcSeries, plcType, operationMode, userName, password, projectPath, true, out progressStep);
            if ((result == SOk) || (result == SFalse))
            {
                progressStep = ConvertToReturnCode(progressStep);
            }
            else
            {
                progressStep = ResultErrorEZSocketDuoCOM;
            }

            return progressStep;
        }

        /// <summary>
        /// XMLファイルをプロジェクトにインポート
        /// </summary>
        /// <param name="callID"></param>
        /// <param name="xmlPath"></param>
        /// <returns></returns>
        internal int ImportXml(byte[] callID, string xmlPath)
        {
            int progressLevel = 0;
            int errorCode = 0;

            // The import always uses ProjectType.Simple (1), a 0 and an empty string, and
            // progressLevel is not returned. Vendor statuses 0x1901, 0x1903 and 0x1905 map to
            // ResultErrorObjectsSkipped, ResultErrorImportCanceled and ResultErrorInvalidXmlFile.
            var result = iEZDuoGXW3Application.ImportProjectXml(callID, xmlPath, (int)ProjectType.Simple, 0, "", out progressLevel, out errorCode);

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
        /// XMLファイルにプロジェクトをエクスポート
        /// </summary>
        /// <param name="callID"></param>
        /// <param name="xmlPath"></param>
        /// <returns></returns>
        internal int ExportXml(byte[] callID, string xmlPath)
        {
            int progressLevel, errorCode;

            // The target xmlPath is sent with a fixed true argument. progressLevel is received but
            // not returned, so callers see only the translated errorCode.
            int result = this.iEZDuoGXW3Application.ExportProjectXml(callID, xmlPath, true, out progressLevel, out errorCode);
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
        /// 指定したオブジェクトを削除する
        /// 【用途例】
        /// 　ユニバーサルオブジェクトビューからデバイスコメントを削除する
        /// 　削除したユニバーサルオブジェクトビューをGX Works3の画面から編集できなくなる(画面を閉じても元に戻らないので注意)
        /// </summary>
        /// <param name="callID"></param>
        /// <param name="objectName"></param>
        /// <param name="objectType">オブジェクト種別</param>
        /// <returns></returns>
        internal int DeleteObject(byte[] callID, string objectName, int objectType)
        {
            int errorCode;

            // objectName and objectType are forwarded unchanged. Vendor status 0x4000 becomes
            // ResultErrorDeleteObjectFailed (0x41), and 0x4003 becomes ResultErrorSystemlabel
            // (0x33).
            int result = this.iEZDuoGXW3Application.DeleteProjectViewObject(callID, objectName, objectType, out errorCode);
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
        /// BIN値からGX Works3オープンインターフェイスのバージョンを取得
        /// </summary>
        /// <param name="openIFVersion"></param>
        /// <returns></returns>
        internal int GetGXW3CallInterfaceVersion(out int openIFVersion)
        {
            int errorCode;

            // openIFVersion is set by the COM call and returned as is. The method's own return
            // only tells whether the query succeeded.
            int result = this.iEZDuoGXW3Application.GetOpenIFVersion(out openIFVersion, out errorCode);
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
        /// Opens the project hidden, and only when no process already has it. Traced cases: if the
        /// query fails, its code is returned with callID null and isOpen false; a count of 2
        /// returns ResultErrorProjectAlreadyOpened (0x2C); a count of 0 returns the code of
        /// OpenProjectWithPassword with the caller's credentials, and isOpen is true only when
        /// that code is ResultSuccess.
        /// </summary>
        internal int ContactProject(IQwProject projectInfo, string userName, string password, out byte[] callID, out bool isReadOnly, out bool isOpen)
        {
            // The presets leave every out defined on the early paths; callID stays null unless
            // OpenProjectWithPassword is reached.
            callID = null;
            isReadOnly = false;
            isOpen = false;

            //同一ファイル指定して複数プロセス起動しているのをチェックする
            int returnValue = ResultSuccess;
            int processCount = 0;
            returnValue = this.IsProjectOpen(projectInfo, out processCount);
            // Any code other than ResultSuccess from the query skips the open and is returned
            // unchanged.
            if (returnValue == ResultSuccess)
            {
                // A count of 0 means no instance holds the file, and a negative count is treated
                // the same way.
                if (processCount <= 0)
                {
                    //Gx works3でオーテイン
                    returnValue = this.OpenProjectWithPassword(projectInfo, GXW3CallMode.Hide, userName, password, out callID, out isReadOnly);

                    // OpenProjectWithPassword assigns callID even when it fails, so isOpen, not
                    // callID, tells whether the project was opened.
                    if (returnValue == ResultSuccess)
                    {
                        isOpen = true;
                    }
                }
                else
                {
                    // すでにプロジェクトが開かれているファイル
                    returnValue = ResultErrorProjectAlreadyOpened;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// COMの戻り値からオープンインターフェイスの戻り値に変換
        /// </summary>
        /// <param name="comResult"></param>
        /// <returns></returns>
        private int ConvertToReturnCode(int comResult)
        {
            // Exact lookup in returnCodeTable: 0x1007 yields ResultErrorGxw3Busy (0x35), 0 yields
            // ResultSuccess, and an unlisted code such as 0x1008 yields ResultErrorUnexpected
            // (-1).
            int returnCode = ResultSuccess;
            if(returnCodeTable.ContainsKey(comResult))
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
