using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Serialization;
using EZSocketDuoLogIF;
namespace EZSocketDuo
{   
    /// <summary>GXW3操作管理クラス</summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class Gxw3Manager : Gxw2Manager
    {
        /// <summary>
        /// Pairs a PLC internal type name with a project or file path; instances come only from
        /// deserializing the path list file in TryLoadTemplateProjPathList and are searched by
        /// PlcName, case-insensitively, in CreateNewProject, ConvertXmlToGxw3Project and
        /// GetXmlEmptyProject.
        /// </summary>
        public struct PlcProjectInfo
        {
            /// <summary>
            /// Lookup key: either a PLC internal name as returned in PlcInfo.InternalName, or one
            /// of the fixed entry names held in DefaultPlcType and EmptyXml.
            /// </summary>
            public string PlcName;
            /// <summary>
            /// May be absolute or relative; every caller resolves a relative value against the
            /// directory of the executing assembly, and a blank value is treated the same as a
            /// missing entry.
            /// </summary>
            public string ProjectPath;
        }

        #region Constants

        /// <summary>
        /// Minimum interface version accepted from GetGXW3CallInterfaceVersion: a reported version
        /// of 1 makes ConfigureProject and both XML conversion methods stop with
        /// ResultErrorGxw3IsOld, while 2 or higher passes on to the argument checks.
        /// </summary>
        public const int    SupportVersion              = 2;    //GXW3-K_InterfaceのサポートバージョンのVER.番号

        /// <summary>
        /// Returned by ConfigureProject when ImportXml reports this value and the following
        /// SaveProject succeeds, so the caller gets a distinct non-zero result for a project that
        /// was nevertheless saved; it is compared with ImportXml's result, whereas DeleteObject
        /// results are compared with Interface.DUO_ERR_OBJECTS_SKIPPED.
        /// </summary>
        public const int ResultErrorObjectsSkipped = 54;    //SD削除にて解析ブロックの配置ができなかった場合

        /// <summary>
        /// Negative, unlike the other local result codes, and produced only by the version
        /// comparison against SupportVersion.
        /// </summary>
        public const int ResultErrorGxw3IsOld       = -3;   //GXW3-Kのバージョンがサポート外だった場合

        /// <summary>
        /// CleanupLabels substitutes this value at its exit for
        /// Interface.DUO_ERR_NOT_REGISTERED_MODULE, whichever step produced that code.
        /// </summary>
        public const int ResultErrorGxw3NotInstalled = 52;      //GXW3がインストールされていない場合

        /// <summary>
        /// プロジェクトコメントの最大文字数
        /// </summary>
        private const int ProjectTitleMaxLength = 128;

        /// <summary>
        /// ダミープロジェクト作成時のPLC型名
        /// </summary>
        private const string DefaultPlcType = "GXW3_Export";

        /// <summary>
        /// Xml形式変換その他の処理時に参照するXmlパス設定．DBには登録されていない．
        /// </summary>
        private const string EmptyXml = "GXW3_EmptyXml";

        /// <summary>
        /// PLC型名に付加される冗長機能マーク、またはプロジェクトコメントに付与される
        /// 基本プロジェクトのマーク
        /// </summary>
        public const string RedundantMark = "(Redundant)";

        /// <summary>
        /// プログラム - プログラム
        /// </summary>
        private const int PouPrg = 1;

        /// <summary>
        /// プログラム - プログラム - FBフォルダ
        /// </summary>
        private const int FbFolder = 8;

        /// <summary>
        /// プログラム - プログラム - ファンクションフォルダ
        /// </summary>
        private const int FunFlolder = 16;

        /// <summary>
        /// FB（POU名属性）＋ＦＢフォルダ(8)+ファンクションフォルダ(16)
        /// </summary>
        private const int PouFb = 32;

        /// <summary>
        /// 関数（POU名属性）＋ＦＢフォルダ(8)+ファンクションフォルダ(16)
        /// </summary>
        private const int PouFun = 256;

        /// <summary>
        /// 共有データ - グローバルラベル一覧
        /// </summary>
        private const int GlobalLabelList = 2048;

        /// <summary>
        /// 共有データ - 構造体
        /// </summary>
        private const int Sdt = 4096;

        /// <summary>
        /// システム設定 - プログラムファイル
        /// </summary>
        private const int ProgramFile = 8192;   

        /// <summary>
        /// システム設定 - デバイスコメント
        /// </summary>
        private const int LocalDeviceComment = 16384;

        /// <summary>
        /// PC機種：R-Series
        /// </summary>
        private const int PcSeriesRCPU = 10;

        /// <summary>
        /// PC機種：FXV-CPU
        /// </summary>
        private const int PcSeriesFXVCPU = 11;

        /// <summary>
        /// 機種名毎のPC型番定義
        /// </summary> 
        private static readonly Dictionary<string, uint> pcSerieseDefTable =
          new Dictionary<string, uint>(StringComparer.OrdinalIgnoreCase)
          {{"R04",PcSeriesRCPU}, {"R08",PcSeriesRCPU}, {"R16",PcSeriesRCPU}, {"R32",PcSeriesRCPU}, {"R120",PcSeriesRCPU},
           {"R04EN",PcSeriesRCPU}, {"R08EN",PcSeriesRCPU}, {"R16EN",PcSeriesRCPU}, {"R32EN",PcSeriesRCPU}, {"R120EN",PcSeriesRCPU},
           {"R08P",PcSeriesRCPU}, {"R16P",PcSeriesRCPU}, {"R32P",PcSeriesRCPU}, {"R120P",PcSeriesRCPU},
           {"R08P(Redundant)",PcSeriesRCPU}, {"R16P(Redundant)",PcSeriesRCPU}, {"R32P(Redundant)",PcSeriesRCPU}, {"R120P(Redundant)",PcSeriesRCPU},
           {"R08SF",PcSeriesRCPU}, {"R16SF",PcSeriesRCPU}, {"R32SF",PcSeriesRCPU}, {"R120SF",PcSeriesRCPU},
           {"FX5U",PcSeriesFXVCPU} };

        /// <summary>
        /// 機種名毎のデバイスコード定義
        /// </summary>
        private static readonly Dictionary<string, uint> pcTypeDefTable =
          new Dictionary<string, uint>(StringComparer.OrdinalIgnoreCase)
          {{"R04",PcTypeR04}, {"R08",PcTypeR08}, {"R16",PcTypeR16}, {"R32",PcTypeR32}, {"R120",PcTypeR120},
           {"R04EN",PcTypeR04EN}, {"R08EN",PcTypeR08EN}, {"R16EN",PcTypeR16EN}, {"R32EN",PcTypeR32EN}, {"R120EN",PcTypeR120EN},
           {"R08P",PcTypeR08P}, {"R16P",PcTypeR16P}, {"R32P",PcTypeR32P}, {"R120P",PcTypeR120P},
           {"R08P(Redundant)",PcTypeR08P}, {"R16P(Redundant)",PcTypeR16P}, {"R32P(Redundant)",PcTypeR32P}, {"R120P(Redundant)",PcTypeR120P},
           {"R08SF",PcTypeR08SF}, {"R16SF",PcTypeR16SF}, {"R32SF",PcTypeR32SF}, {"R120SF",PcTypeR120SF},
           {"FX5U",PcTypeFX5U} };

        /// <summary>
        /// PCタイプ：R04
        /// </summary>
        private const int PcTypeR04 = 0x1001;

        /// <summary>
        /// PCタイプ：R08
        /// </summary>
        private const int PcTypeR08 = 0x1002;

        /// <summary>
        /// PCタイプ：R16
        /// </summary>
        private const int PcTypeR16 = 0x1003;

        /// <summary>
        /// PCタイプ：R32
        /// </summary>
        private const int PcTypeR32 = 0x1004;

        /// <summary>
        /// PCタイプ：R120
        /// </summary>
        private const int PcTypeR120 = 0x1005;

        /// <summary>
        /// PCタイプ：R04EN
        /// </summary>
        private const int PcTypeR04EN = 0x1008;

        /// <summary>
        /// PCタイプ：R08EN
        /// </summary>
        private const int PcTypeR08EN = 0x1009;

        /// <summary>
        /// PCタイプ：R16EN
        /// </summary>
        private const int PcTypeR16EN = 0x100a;

        /// <summary>
        /// PCタイプ：R32EN
        /// </summary>
        private const int PcTypeR32EN = 0x100b;

        /// <summary>
        /// PCタイプ：R120EN
        /// </summary>
        private const int PcTypeR120EN = 0x100c;

        /// <summary>
        /// PCタイプ：R08P
        /// </summary>
        private const int PcTypeR08P = 0x1102;

        /// <summary>
        /// PCタイプ：R16P
        /// </summary>
        private const int PcTypeR16P = 0x1103;

        /// <summary>
        /// PCタイプ：R32P
        /// </summary>
        private const int PcTypeR32P = 0x1104;

        /// <summary>
        /// PCタイプ：R120P
        /// </summary>
        private const int PcTypeR120P = 0x1105;

        /// <summary>
        /// PCタイプ：R08SF
        /// </summary>
        private const int PcTypeR08SF = 0x1122;

        /// <summary>
        /// PCタイプ：R16SF
        /// </summary>
        private const int PcTypeR16SF = 0x1123;

        /// <summary>
        /// PCタイプ：R32SF
        /// </summary>
        private const int PcTypeR32SF = 0x1124;

        /// <summary>
        /// PCタイプ：R120SF
        /// </summary>
        private const int PcTypeR120SF = 0x1125;

        /// <summary>
        /// PCタイプ：FX5U
        /// </summary>
        private const int PcTypeFX5U = 0x210;

        /// <summary>
        /// 冗長モード
        /// </summary>
        private const int ModeRedundant = 2;
        #endregion

        #region Public Methods

        /// <summary>
        /// 指定したプロジェクトＩＮＦＯを持つＧＸＷ３プロジェクトを作成し、必要に応じて制御対象情報テンプレートの内容でプロジェクト設定を初期化する
        /// </summary>
        /// <param name="projectInfo">
        /// プロジェクトINFO</param>
        /// <param name="templateList">
        /// 制御対象情報テンプレートリスト</param>
        /// <param name="unitList">
        /// 実装ユニットリスト（null不可）</param>
        /// <param name="title">
        /// プロジェクトコメントに書き込まれるプロジェクトタイトル
        /// （プロジェクトの見分けの付け易さを向上させるため、任意の文字列が接頭される）</param>
        /// <param name="plcType">
        /// PLC型名</param>
        /// <param name="regenerate">
        /// 削除する場合はtrue、既存のプロジェクトを保護する場合はfalse</param>
        /// <param name="userName">
        /// GXW3プロジェクトのユーザ名</param>
        /// <param name="password">
        /// GXW3プロジェクトのパスワード</param>        
        /// <returns>
        /// 処理結果</returns>
        public int ConfigureProject(
            IQwProject              projectInfo,
            List<EquipmentTemplate> templateList,
            List<Unit>              unitList,
            string                  title,
            string                  plcType,
            bool                    regenerate,
            string                  userName,
            string                  password)
        {
            //---------------------------------------------------------
            //  ログ
            //---------------------------------------------------------
            Logger.StartMethod();
            // Only the password is masked before logging; the user name and all other arguments
            // reach the logger as they are. The method returns DUO_ERR_NONE,
            // ResultErrorObjectsSkipped when the import left objects unplaced but the project was
            // still saved, or the first error met on the way.
            Logger.OutputArguments("In", projectInfo, templateList, unitList, title, plcType, regenerate, userName, password == null ? null : "********");

            // Starts as null so the final release block can tell whether construction of the
            // application succeeded at all.
            EZDuoApplication application   = null;
            // Every step writes its result here; the single exit at label_exit logs and returns
            // whatever value it holds at that point.
            int              ret           = Interface.DUO_ERR_NONE;
            try
            {
                // This application instance backs only the controller created below;
                // CreateNewProject, ChangePlcType and CleanupLabels each allocate a separate one
                // while this one is still alive.
                application = new EZDuoApplication();
                // The controller is disposed in the inner finally and the application released in
                // the outer one, so a goto to label_exit from anywhere inside still runs both in
                // that order.
                var controller = new EZDuoGXW3ApplicationController(application);                   //GXW3

                try
                {
                    //---------------------------------------------------------
                    // インタフェース初期化
                    //---------------------------------------------------------
                    ret = controller.InitializeEx();
                    // An initialization failure ends the method with the controller's own code; no
                    // argument has been examined yet at this point.
                    if (ret != Interface.DUO_ERR_NONE)
                    {
                        goto label_exit;
                    }

                    //---------------------------------------------------------
                    // GXW3インタフェースバージョンチェック
                    //---------------------------------------------------------
                    int getVersion = 0;
                    // The version is queried on the initialized controller; a failing query
                    // returns its own code rather than ResultErrorGxw3IsOld.
                    ret = controller.GetGXW3CallInterfaceVersion(out getVersion);
                    if (ret != Interface.DUO_ERR_NONE)
                    {
                        goto label_exit;
                    }

                    // Version gate: a reported version below SupportVersion returns
                    // ResultErrorGxw3IsOld before any argument is checked.
                    if (getVersion < SupportVersion)
                    {
                        ret = ResultErrorGxw3IsOld;
                        goto label_exit;
                    }

                    //---------------------------------------------------------
                    // 引数チェック
                    //---------------------------------------------------------
                    if (projectInfo == null ||
                       (projectInfo.IsValid() == false))
                    {
                        // プロジェクトINFOは有効でない
                        ret = Interface.DUO_ERR_INVALID_PROJECTINFO;
                        goto label_exit;
                    }

                    // The limit applies to the full path with the project extension appended: a
                    // result exactly MaxProjectPath characters long is accepted, one character
                    // more is refused with the same code as invalid project info.
                    string projectPath = projectInfo.GetPath();
                    projectPath += EZDuoGXW3ApplicationController.ProjectExtension;
                    bool success = projectPath.Length <= projectInfo.MaxProjectPath;
                    if (success == false)
                    {
                        // 最大プロジェクトファイル名長を超えています。
                        ret = Interface.DUO_ERR_INVALID_PROJECTINFO;
                        goto label_exit;
                    }

                    // Argument codes follow parameter positions: templateList PARAM2, unitList
                    // PARAM3, title PARAM4, plcType PARAM5, userName PARAM7, password PARAM8;
                    // regenerate, the sixth parameter, has no check, so PARAM6 never comes from
                    // here.
                    if (templateList == null ||
                        templateList.Count <= 0)
                    {
                        // 制御対象情報テンプレートリストが不正
                        ret = Interface.DUO_ERR_PARAM2;
                        goto label_exit;
                    }

                    // An empty unit list is refused as well as null, because equipment information
                    // reaches the template projects only through the units.
                    if (unitList == null ||
                        unitList.Count <= 0)
                    {
                        // ユニットリストが不正
                        ret = Interface.DUO_ERR_PARAM3;
                        goto label_exit;
                    }

                    // An empty title passes; only null is refused, and CreateNewProject later
                    // prefixes and truncates whatever text arrives.
                    if (title == null)
                    {
                        // プロジェクトタイトルが不正
                        ret = Interface.DUO_ERR_PARAM4;
                        goto label_exit;
                    }

                    // plcType must contain visible text; whether it names a known PLC is decided
                    // later by CreateNewProject against the GXW3 PLC type list.
                    if (string.IsNullOrWhiteSpace(plcType))
                    {
                        // PLC型名が不正
                        ret = Interface.DUO_ERR_PARAM5;
                        goto label_exit;
                    }

                    // Empty user name and empty password are both accepted; only null is refused.
                    if (userName == null)
                    {
                        // ユーザ名が不正
                        ret = Interface.DUO_ERR_PARAM7;
                        goto label_exit;
                    }

                    // Last argument check; after this every input has been validated and the
                    // project-open query comes next.
                    if (password == null)
                    {
                        // パスワードが不正
                        ret = Interface.DUO_ERR_PARAM8;
                        goto label_exit;
                    }

                    //---------------------------------------------------------
                    // プロジェクトが開かれているかチェック
                    //---------------------------------------------------------
                    int status = 0;
                    // DUO_ERR_NONE and DUO_ERR_FILE_IS_ANOTHER_OPEN both let the status be
                    // inspected; any other result from the query ends the method with that result.
                    ret = controller.IsProjectOpen(projectInfo, out status);
                    if (ret == Interface.DUO_ERR_NONE ||
                        ret == Interface.DUO_ERR_FILE_IS_ANOTHER_OPEN)
                    {
                        // A positive status means the project is already connected, and the
                        // request is refused instead of regenerating an open project.
                        if (0 < status)
                        {
                            // プロジェクト接続済みです
                            ret = Interface.DUO_ERR_PROJECT_ALREADY_CONNETED;
                            goto label_exit;
                        }
                    }
                    else
                    {
                        goto label_exit;
                    }

                    //--------------------------------
                    // プロジェクト作成処理
                    //--------------------------------
                    int ret1 = Interface.DUO_ERR_NONE;
                    // Each parallel branch writes only its own result variable, so the two
                    // branches never write the same result.
                    int ret2 = Interface.DUO_ERR_NONE;
                    // Assigned only by the second branch and read only after Parallel.Invoke has
                    // returned, which happens once both branches are finished.
                    TemplateProjectGxw3 margeProj = null;

                    // The two branches run concurrently: the first deletes or creates the project
                    // on disk and in the workspace, the second builds the merged template project
                    // in memory. Parallel.Invoke waits for both, and an exception in either
                    // surfaces as an AggregateException that the outer catch turns into
                    // DUO_ERR_FAIL.
                    Parallel.Invoke(
                                    () =>
                                    {
                                        //GXW3プロジェクト生成
                                        if (regenerate)
                                        {
                                            //既存プロジェクトを破棄して（再）生成
                                            ret1 = DeleteProject(projectInfo);
                                            // Only success or one of the three codes meaning there
                                            // was nothing to delete lets creation continue; any
                                            // other deletion code stops the first branch and
                                            // becomes the method's result.
                                            if (ret1 != Interface.DUO_ERR_NONE &&
                                                ret1 != Interface.DUO_ERR_DELETE_PROJECT_FILE_NOT_FOUND &&
                                                ret1 != Interface.DUO_ERR_IS_NOT_MEMBER &&
                                                ret1 != Interface.DUO_ERR_MSF_NO_MEMBER)
                                            {
                                                return;
                                            }

                                            // Label cleanup follows only an actual deletion; when
                                            // nothing was deleted, ret1 keeps the absence code
                                            // until CreateNewProject overwrites it below.
                                            if (ret1 == Interface.DUO_ERR_NONE)
                                            {
                                                // CleanupLabels takes a workspace, so only the root
                                                // path and workspace name are copied over; the
                                                // project name is left out.
                                                IQwWorkspace workspaceInfo2 = new IQwWorkspace();
                                                workspaceInfo2.RootPath = projectInfo.RootPath;
                                                workspaceInfo2.WorkspaceName = projectInfo.WorkspaceName;

                                                // A cleanup failure stops the first branch after the
                                                // project has already been deleted, and that failure
                                                // becomes the method's result.
                                                ret1 = CleanupLabels(workspaceInfo2);
                                                if (ret1 != Interface.DUO_ERR_NONE)
                                                {
                                                    return;
                                                }
                                            }
                                        }

                                        // Creation runs in both the regenerate and the keep case;
                                        // for a project already registered, CreateNewProject
                                        // compares and, if needed, changes its PLC type instead of
                                        // recreating it.
                                        ret1 = CreateNewProject(projectInfo, title, plcType, userName, password);
                                        if (ret1 != Interface.DUO_ERR_NONE &&
                                            ret1 != Interface.DUO_ERR_ALREADY_REGISTERED_PRJ)
                                        {
                                            return;
                                        }

                                        // DUO_ERR_ALREADY_REGISTERED_PRJ is folded into success
                                        // here so it does not count as a failure in the check
                                        // after Parallel.Invoke.
                                        ret1 = Interface.DUO_ERR_NONE;
                                        return;

                                    },
                                    () =>
                                    {

                                        //---------------------------------------------------------
                                        // GXW3プロジェクトの編集
                                        //---------------------------------------------------------
                                        // 制御対象情報テンプレートからベースとなるプロジェクト情
                                        // 報を作成する
                                        Dictionary<string, TemplateProjectGxw3> templateProjects = null;
                                        // Each equipment name gets its own template project keyed
                                        // by that name; a template XML that fails to load, or an
                                        // equipment name occurring twice, makes the whole branch
                                        // fail with DUO_ERR_FAIL.
                                        if (TryCreateTemplateProjects(templateList, out templateProjects) == false)
                                        {
                                            ret2 = Interface.DUO_ERR_FAIL;
                                            return;
                                        }

                                        //  言語指定確認処理追加
                                        //  ラダー・シーケンス・FBD以外は実施しない（エラーで戻す）
                                        //  ※言語指定していないテンプレートは生成しない
                                        bool notSupportLangage = false;
                                        TemplateProjectGxw3 getPjt;
                                        foreach (var item in templateProjects)
                                        {
                                            getPjt = item.Value;
                                            // The loop stops at the first template whose language
                                            // is reported unsupported; a single such template
                                            // rejects the whole request with
                                            // DUO_ERR_TEMPLATE_CHECK before anything is merged.
                                            notSupportLangage = getPjt.IsNotSupportedLangage();
                                            if (notSupportLangage)
                                            { break; }
                                        }
                                        if (notSupportLangage)
                                        {
                                            ret2 = Interface.DUO_ERR_TEMPLATE_CHECK;
                                            return;
                                        }


                                        // ユニット情報をプロジェクト情報に反映する
                                        //（テンプレートに対しての設定が終わったら、テーブル上の要素をコピーして、ユニット・装置情報の表記の変更を行っておく）
                                        Parallel.ForEach(unitList, unit =>
                                        {
                                            // Units and their equipment are processed in parallel,
                                            // each equipment looking up its template project by
                                            // its own name; a name with no template throws
                                            // KeyNotFoundException, which leaves Parallel.ForEach
                                            // wrapped in an AggregateException.
                                            Parallel.ForEach(unit.EquipmentList, equip =>
                                            {
                                                TemplateProjectGxw3 templateProject = templateProjects[equip.Name];
                                                templateProject.ApplyEquipmentInfo(unit.Name, equip);
                                            });

                                        });

                                        //テンプレートの内容をベースにEmptyXMLのインスタンスに流し込む用の器
                                        TemplateProjectGxw3 targetProject = new TemplateProjectGxw3();

                                        //もしもDBのプロジェクトテンプレート定義ファイルに記載があれば置き換える
                                        string emptyXmlString = "";
                                        // The empty project skeleton comes from the GXW3_EmptyXml
                                        // entry of the path list; on failure ret2 keeps the lookup
                                        // error and merging is skipped.
                                        ret2 = GetXmlEmptyProject(out emptyXmlString);
                                        if (ret2 != Interface.DUO_ERR_NONE)
                                        { return; }

                                        // targetProject starts as that skeleton and receives every
                                        // template's contents in the merge below.
                                        targetProject.LoadXml(emptyXmlString);

                                        // プロジェクト情報のマージ
                                        List<TemplateProjectGxw3> templateProjFilesList =
                                           new List<TemplateProjectGxw3>(templateProjects.Values);

                                        // All per-equipment template projects are merged into the
                                        // skeleton; the result is the project later saved and
                                        // imported, and its StructData is also the reference
                                        // passed to SetDeleteFlgSDT.
                                        margeProj = TemplateProjectGxw3.Marge(targetProject, templateProjFilesList);

                                        margeProj.DeleteComment5();     //システムデータのコメント分離子５以降を削除

                                        margeProj.AddSDMarks();         //システムデータ作成時の引数(ローカルまたはグローバル)をもとにSD作成識別文字列を付加する

                                        // プロジェクト情報をXMLとして保存
                                        if (margeProj.IsObjectNameOver())
                                        {
                                            //解析モデル名が256文字を超えていないかをチェック
                                            ret2 = Interface.DUO_ERR_OVER_OBJECTNAME_LIMIT;
                                            return;
                                        }

                                        // The object-name check runs first, so when both limits
                                        // are exceeded the caller sees
                                        // DUO_ERR_OVER_OBJECTNAME_LIMIT rather than the label-name
                                        // code.
                                        if (margeProj.IsLabelNameOver())
                                        {
                                            //ラベル名が32文字を超えていないかをチェック
                                            ret2 = Interface.DUO_ERR_OVER_LABEL_NAME_LIMIT;
                                            return;
                                        }

                                        // Success leaves ret2 as DUO_ERR_NONE, as set by
                                        // GetXmlEmptyProject above.
                                        return;

                                    }
                    );

                    // When both branches fail, the creation error in ret1 wins over the template
                    // error in ret2; for example DUO_ERR_GET_PROJECTLIST_FAILED from an unknown
                    // PLC together with DUO_ERR_TEMPLATE_CHECK returns the former.
                    if ((ret1 != Interface.DUO_ERR_NONE) || (ret2 != Interface.DUO_ERR_NONE))
                    {
                        // 失敗
                        ret = (ret1 != Interface.DUO_ERR_NONE) ? ret1 : ret2;
                        goto label_exit;
                    }

                    //--------------------------------
                    // XMLの読込処理
                    //--------------------------------
                    bool back = false;
                    // Starts as true but is set by ContactProject; CloseProject in the finally
                    // below runs only when it is still true after contact.
                    bool close = true;
                    // Context of the contacted project, passed to every export, delete, import,
                    // save and close call that follows.
                    byte[] pDuoProject;

                    //指定したGXW3プロジェクトのアプリケーションを起動して通信接続する。
                    //コンテキスト取得は、戻り値に含めて返す。
                    ret = controller.ContactProject(projectInfo, userName, password, out pDuoProject, out back, out close);
                    // When contact fails, the whole export, delete and import block is skipped and
                    // the contact error falls through to label_exit.
                    if (ret == Interface.DUO_ERR_NONE)
                    {
                        // Stays empty until the merged XML is written, so the finally block
                        // deletes a temporary file only when one was actually created.
                        var tmpFilePath = string.Empty;
                        try
                        {
                            // The live project is exported to a temporary file and parsed into
                            // projectXml; a parse exception ends in the outer catch as
                            // DUO_ERR_FAIL.
                            var exportFilePath = GenericUtility.GetTmpFilePath();  //エクスポート先の一時ファイル名を作成

                            //Xmlを作成し、一時ファイルにエクスポートする
                            ret = controller.ExportXml(pDuoProject, exportFilePath);
                            if (ret != Interface.DUO_ERR_NONE)
                            {
                                goto label_exit;
                            }

                            // プロジェクト情報の取得
                            XmlGxw3Project projectXml = new XmlGxw3Project();
                            projectXml.Load(exportFilePath);

                            try
                            {
                                // The export file is no longer needed once loaded, and a failed
                                // delete is ignored because its data is already in memory.
                                File.Delete(exportFilePath);
                            }
                            catch { };

                            //--------------------------------
                            // SD大域ラベルリスト定義のチェック／
                            // SD大域ラベル削除処理
                            //--------------------------------
                            var templist = new List<XmlGxw3GlobalLabelList>(projectXml.GlobalLabel);

                            // Global label lists whose comment carries the SD mark are removed one
                            // by one with GlobalLabelList as object kind; the first failure stops
                            // the loop and then the method.
                            foreach (XmlGxw3GlobalLabelList xmlGlobalLabel in
                                templist.FindAll(x => TemplateProjectGxw3.IsSDComment(x.Comment)))
                            {
                                ret = controller.DeleteObject(pDuoProject, xmlGlobalLabel.DataName, GlobalLabelList);
                                if (ret != Interface.DUO_ERR_NONE)
                                {
                                    break;
                                }
                            }

                            // Each deletion group is followed by the same check, so a failure
                            // leaves later groups untouched.
                            if (ret != Interface.DUO_ERR_NONE)
                            {
                                goto label_exit;
                            }

                            //--------------------------------
                            // SD POU(定義・インスタンス)のチェック／
                            // SD POU（プログラム）インスタンスノード削除処理
                            //--------------------------------
                            List<XmlGxw3Pou> pouXmlItems = new List<XmlGxw3Pou>();
                            // The same SD-comment filter is applied in turn to programs, program
                            // files, functions and function blocks, each with its own object-kind
                            // value; the full order is labels, programs, program files, functions,
                            // function blocks and finally structures.
                            pouXmlItems.AddRange(projectXml.Programs);
                            foreach (var target in
                                pouXmlItems.FindAll(x => TemplateProjectGxw3.IsSDComment(x.Comment)))
                            {
                                // Programs are removed with PouPrg as the object kind, by name.
                                ret = controller.DeleteObject(pDuoProject, target.Name, PouPrg);
                                if (ret != Interface.DUO_ERR_NONE)
                                {
                                    break;
                                }
                            }

                            if (ret != Interface.DUO_ERR_NONE)
                            {
                                goto label_exit;
                            }

                            // Program files come from the program settings rather than from a POU
                            // list, and each entry is tested inside the loop instead of through
                            // FindAll.
                            var programFileList = projectXml.GetProgramSetting();

                            foreach (var target in programFileList)
                            {
                                if (TemplateProjectGxw3.IsSDComment(target.Comment))
                                {
                                    // Program file entries with the SD mark are removed with
                                    // ProgramFile as the object kind.
                                    ret = controller.DeleteObject(pDuoProject, target.Name, ProgramFile);
                                    if (ret != Interface.DUO_ERR_NONE)
                                    {
                                        break;
                                    }
                                }

                            }

                            if (ret != Interface.DUO_ERR_NONE)
                            {
                                goto label_exit;
                            }

                            //--------------------------------
                            // SD POU(ファンクション)のチェック／
                            // SD POU（ファンクション）インスタンスノード削除処理
                            //--------------------------------

                            List<XmlGxw3Pou> funcXmlItems = new List<XmlGxw3Pou>();
                            // Functions use PouFun as object kind; the loop body matches the
                            // program case.
                            funcXmlItems.AddRange(projectXml.Functions);
                            foreach (XmlGxw3Pou target in
                                funcXmlItems.FindAll(x => TemplateProjectGxw3.IsSDComment(x.Comment)))
                            {
                                ret = controller.DeleteObject(pDuoProject, target.Name, PouFun);
                                if (ret != Interface.DUO_ERR_NONE)
                                {
                                    break;
                                }
                            }

                            if (ret != Interface.DUO_ERR_NONE)
                            {
                                goto label_exit;
                            }

                            //--------------------------------
                            // SD POU(ファンクションブロック)のチェック／
                            // SD POU（ファンクションブロック）インスタンスノード削除処理
                            //--------------------------------
                            List<XmlGxw3Pou> fbXmlItems = new List<XmlGxw3Pou>();
                            // Function blocks use PouFb as object kind; a failure stops the loop
                            // like the other groups.
                            fbXmlItems.AddRange(projectXml.FunctionBlocks);
                            foreach (XmlGxw3Pou target in
                                fbXmlItems.FindAll(x => TemplateProjectGxw3.IsSDComment(x.Comment)))
                            {
                                ret = controller.DeleteObject(pDuoProject, target.Name, PouFb);
                                if (ret != Interface.DUO_ERR_NONE)
                                {
                                    break;
                                }
                            }

                            if (ret != Interface.DUO_ERR_NONE)
                            {
                                goto label_exit;
                            }

                            //--------------------------------
                            // SD構造体定義のチェック／
                            // SD構造体定義削除処理
                            //--------------------------------
                            var structList = new List<XmlGxw3Struct>(projectXml.StructData);

                            // 構造体一覧から、指定したコメントの構造体を抽出
                            foreach (XmlGxw3Struct xmlStruct in
                                structList.FindAll(x => TemplateProjectGxw3.IsSDComment(x.Comment)))
                            {
                                // Structures are removed last. DUO_ERR_OBJECTS_SKIPPED is
                                // tolerated and handed to SetDeleteFlgSDT, which flags the
                                // same-named merged structure when its members match exactly and
                                // otherwise returns DUO_ERR_OBJECTS_SKIPPED, ending the loop and
                                // the method; any other deletion error also ends both.
                                ret = controller.DeleteObject(pDuoProject, xmlStruct.DataName, Sdt);
                                // 削除失敗
                                if (ret != Interface.DUO_ERR_NONE)
                                {
                                    //構造体解析ブロックがラダーで使用されていた場合は削除しない。
                                    if (Interface.DUO_ERR_OBJECTS_SKIPPED != ret)
                                    {
                                        //上記エラー以外で終わった場合は処理を終える。
                                        break;
                                    }
                                    else
                                    {
                                        //対象の(プロジェクトソース上の)構造体解析ブロックの使用箇所がラダーの場合は、
                                        //削除しないで削除対象外とする。
                                        ret = SetDeleteFlgSDT(margeProj.StructData, xmlStruct);
                                        //結果が異常終了の場合はエラーで戻す。
                                        if (ret != Interface.DUO_ERR_NONE)
                                        { break; }

                                    }
                                }
                            }




                            // Reaching this point means every SD-marked object was either removed
                            // or, for structures, matched and flagged in the merged project.
                            if (ret != Interface.DUO_ERR_NONE)
                            {
                                goto label_exit;
                            }

                            //--------------------------------
                            // TemplateProjectGxw3クラスで
                            // プロジェクト情報を整理
                            //--------------------------------
                            margeProj.ExtractStructDelete();    //SD構造体削除によりインスタンス未割当が発生したものを削除する

                            //--------------------------------
                            // XMLの書き込み処理
                            //--------------------------------
                            tmpFilePath = GenericUtility.GetTmpFilePath();
                            // From here tmpFilePath is non-empty, so a failing import or save
                            // still has its file deleted in the finally block.
                            margeProj.Save(tmpFilePath);

                            //一時ファイルのXmlをインポートする
                            ret = controller.ImportXml(pDuoProject, tmpFilePath);
                            // Only two import results lead to saving: DUO_ERR_NONE saves and keeps
                            // the save result, and ResultErrorObjectsSkipped saves and then
                            // restores itself as the result. Any other import code stays in ret
                            // and the project is not saved.
                            switch(ret)
                            {
                                case Interface.DUO_ERR_NONE:
                                    //GXW3プロジェクトの保存
                                    ret = controller.SaveProject(pDuoProject);

                                    if (ret != Interface.DUO_ERR_NONE)
                                    {
                                        goto label_exit;
                                    }
                                    break;

                                //解析ブロックオブジェクトの配置が行われなかった場合の警告は、正常だが作り直しを促す表示を行う
                                case ResultErrorObjectsSkipped:
                                    // The project is saved even though some objects were not
                                    // placed, so the imported contents are kept.
                                    ret = controller.SaveProject(pDuoProject);
                                    if (ret == Interface.DUO_ERR_NONE)
                                    {
                                        // Example: import returns 54 and save returns
                                        // DUO_ERR_NONE, so ret ends as 54; had the save failed,
                                        // its error would be returned instead.
                                        ret = ResultErrorObjectsSkipped;
                                    }
                                    break;
                            }
                            


                        }
                        finally
                        {
                            // The close flag from ContactProject decides whether the project is
                            // closed here, on success and on every error path alike.
                            if (close)
                            {
                                int retC = controller.CloseProject(pDuoProject, EZDuoGXW3ApplicationController.GXW3CloseOption.OnlyHidden);
                                // A close failure replaces the result only while everything before
                                // succeeded, so an earlier error or the ResultErrorObjectsSkipped
                                // warning is never replaced by a close error.
                                if ((ret == Interface.DUO_ERR_NONE) && (retC != Interface.DUO_ERR_NONE))
                                {
                                    ret = retC;
                                }
                            }

                            #region TEMPディレクトリのお掃除
                            // A delete error on the temporary merged XML is ignored so it cannot
                            // replace the result.
                            if (tmpFilePath.Length != 0)
                            { 
                                try
                                {
                                    File.Delete(tmpFilePath);
                                }
                                catch { };
                            }
 
                            #endregion
                        }
                    }

                    // Normal completion also jumps to label_exit, so every path shares the same
                    // logging and return.
                    goto label_exit;
                    //--------------------------------
                }
                finally
                {
                    // Disposal runs on every exit from the inner try, including each goto to
                    // label_exit.
                    controller.Dispose();
                }
            }
            //--------------------------------
            //  終了処理
            //--------------------------------
            catch (Exception ex)
            {
                // Exceptions from any step, including AggregateException from the parallel work
                // and parse errors on the exported XML, are logged and turned into DUO_ERR_FAIL.
                Logger.OutputFailLog(ex);
                // GXW3XMLパーサーでの例外はここに入る。
                ret = Interface.DUO_ERR_FAIL;
            }
            finally
            {
                // Final release happens only for a real COM object and runs after the controller
                // has been disposed by the inner finally.
                if (application != null && Marshal.IsComObject(application))
                {
                    Marshal.FinalReleaseComObject(application);
                }
            }

        // label_exit sits outside the try statement, so every goto into it first passes through
        // all pending finally blocks.
        label_exit:
            //--------------------------------
            //  ログ
            //--------------------------------
            Logger.EndMethod(ret);

            // The logged value is the one returned; nothing changes ret after label_exit.
            return ret;
        }

        /// <summary>
        /// プロジェクトを新規作成し、指定したPLC型名を設定してプロジェクトを保存する。<br></br>
        /// 引数の項目に対してチェックを行わないので、事前チェックは渡し元が行うこと。
        /// </summary>
        /// <param name="projectInfo">
        /// プロジェクト情報</param>
        /// <param name="title">
        /// プロジェクトタイトル</param>
        /// <param name="plcType">
        /// PLC型名</param>
        /// <param name="userName">
        /// ユーザ名</param>
        /// <param name="password">
        /// パスワード</param>
        /// <returns>
        /// 処理結果</returns>
        internal int CreateNewProject(
            IQwProject      projectInfo,
            string          title,
            string          plcType,
            string          userName,
            string          password)
        {
            // Starts as success; every later step overwrites it, and close results from the
            // finally blocks replace it only while it is still success.
            int ret = Interface.DUO_ERR_NONE;
            // Null until constructed, so the final release is skipped when construction throws.
            EZDuoApplication application = null;

            try
            {
                //リソース初期化・取得
                application = new EZDuoApplication();
                // The three controllers share one application: ctlGxw3 opens, re-types, saves and
                // closes the GXW3 project, ctlMgr handles the workspace and its project list,
                // ctlLbl handles system label registration; the using blocks dispose them on every
                // exit.
                using (var ctlGxw3 = new EZDuoGXW3ApplicationController(application))                          // GXW3コントローラ
                using (EZDuoMSFController ctlMgr = new EZDuoMSFController(application, Interface.DUO_SMART_PRJ_ID, true)) // プロジェクト管理サービスインタフェース
                using (EZDuoMSFSystemLabelController ctlLbl = new EZDuoMSFSystemLabelController(application, Interface.DUO_SMART_PRJGRP_ID))    // システムラベルサービスインタフェース
                {

                    //インタフェース初期化
                    if (ctlMgr.IsInitialized == false || ctlLbl.IsInitialized == false)
                    {
                        // When both failed to initialize, the manager controller's result is
                        // reported in preference to the label controller's.
                        ret = (ctlMgr.IsInitialized == false) ? ctlMgr.InitializeResult : ctlLbl.InitializeResult;
                        goto label_exit;
                    }

                    //引数の参照渡しでないものの確認と
                    //リソース取得不足でのExceptionを起こさない状態をチェックして
                    //後続の処理に渡す
                    if (projectInfo == null || projectInfo.IsValid() == false)
                    {
                        // Argument codes follow this method's own parameter positions: title
                        // PARAM2, plcType PARAM3, userName PARAM4, password PARAM5.
                        ret = Interface.DUO_ERR_INVALID_PROJECTINFO;
                        goto label_exit;
                    }

                    if (title == null)
                    {
                        ret = Interface.DUO_ERR_PARAM2;
                        goto label_exit;
                    }

                    if (string.IsNullOrWhiteSpace(plcType))
                    {
                        ret = Interface.DUO_ERR_PARAM3;
                        goto label_exit;
                    }

                    if (userName == null)
                    {
                        ret = Interface.DUO_ERR_PARAM4;
                        goto label_exit;
                    }

                    if (password == null)
                    {
                        ret = Interface.DUO_ERR_PARAM5;
                        goto label_exit;
                    }

                    // GXWインターフェースの初期化
                    ret = ctlGxw3.InitializeEx();
                    // The GXW3 controller is initialized only after the arguments are accepted,
                    // unlike the two service controllers checked above.
                    if (ret != Interface.DUO_ERR_NONE)
                    {
                        goto label_exit;
                    }

                    // PLC型名リスト入手
                    GenericUtility utility = new GenericUtility();
                    List<PlcInfo> plcList;
                    // The PLC type list supplies both the display Name matched against plcType and
                    // the InternalName used for every later lookup.
                    ret = utility.GetPlcTypeListGxw3(out plcList);
                    if (ret != Interface.DUO_ERR_NONE)
                    {
                        goto label_exit;
                    }

                    // plcType is matched case-insensitively against display names; an unknown name
                    // returns DUO_ERR_GET_PROJECTLIST_FAILED here, whereas ChangePlcType returns
                    // DUO_ERR_INVALID_PLCTYPE for the same case.
                    int plcIndex = plcList.FindIndex(x => x.Name.Equals(plcType, StringComparison.OrdinalIgnoreCase));
                    if (plcIndex < 0)
                    {
                        // PLC型名不正
                        ret = Interface.DUO_ERR_GET_PROJECTLIST_FAILED;
                        goto label_exit;
                    }
                    // From here only the internal name is used: for the template lookup, for
                    // comparison with the registered CPU type, and as key into both PC tables.
                    string plcInternalType = plcList[plcIndex].InternalName;

                    // プロジェクトパスリストを取得
                    List<PlcProjectInfo> plcProjList = null;
                    // A missing or empty path list, no entry for the internal name, or a blank
                    // path in that entry all produce DUO_ERR_GET_PROJECTLIST_FAILED.
                    if (!TryLoadTemplateProjPathList("plcProjPathListGXW3.xml", out plcProjList))
                    {
                        ret = Interface.DUO_ERR_GET_PROJECTLIST_FAILED;
                        goto label_exit;
                    }
                    // テンプレートプロジェクト名をプロジェクトパスリストから抽出
                    var index = plcProjList.FindIndex(x =>
                                                         x.PlcName.Equals(plcInternalType, StringComparison.OrdinalIgnoreCase));
                    if (index < 0)
                    {
                        ret = Interface.DUO_ERR_GET_PROJECTLIST_FAILED;
                        goto label_exit;
                    }

                    string templateProjectPath = plcProjList[index].ProjectPath;
                    if (string.IsNullOrWhiteSpace(templateProjectPath))
                    {
                        ret = Interface.DUO_ERR_GET_PROJECTLIST_FAILED;
                        goto label_exit;
                    }

                    // ワークスペースがない場合は作成する（既存のワークスペースがある場合はなにもしない）
                    ret = ctlMgr.CreateWorkspace(projectInfo);
                    // An existing workspace counts as success, so projects can be created one
                    // after another in the same workspace.
                    if (ret != Interface.DUO_ERR_NONE && ret != Interface.DUO_ERR_ALREADY_EXIST_WORKSPACE)
                    {
                        goto label_exit;
                    }

                    // ワークスペースを開く
                    STOBJID objId;
                    // objId identifies the open workspace for the project-list, mode and save
                    // calls below, and the finally block further down closes it.
                    ret = ctlMgr.OpenWorkspace(projectInfo, out objId, true);
                    if (ret != Interface.DUO_ERR_NONE)
                    {
                        goto label_exit;
                    }

                    // Declared before the try so its finally can delete the template copy; it
                    // stays empty when the method leaves before copying.
                    string tmpFilePath = string.Empty;

                    try
                    {
                        //--------------------------
                        // プロジェクトが登録されているかどうかチェック
                        //--------------------------
                        ST_MSF_SERVICEMGR_PROJECTINFO[] pPrjInfo;
                        // Only projects of the GXWW project class are listed; a null array is
                        // treated as an empty list.
                        ret = ctlMgr.GetProjectListByID(objId, Interface.DUO_SERVICE_GXWW_PROJECT_CLASS, out pPrjInfo);
                        if (ret != Interface.DUO_ERR_NONE)
                        {
                            goto label_exit;
                        }

                        List<ST_MSF_SERVICEMGR_PROJECTINFO> prjInfoList = new List<ST_MSF_SERVICEMGR_PROJECTINFO>();
                        if (pPrjInfo != null)
                        {
                            prjInfoList.AddRange(pPrjInfo);
                        }

                        // Registered project names are compared case-insensitively with the
                        // requested name.
                        int prjIndex = prjInfoList.FindIndex(x => x.ProjectName.Equals(projectInfo.ProjectName, StringComparison.OrdinalIgnoreCase));

                        // プロジェクトが登録済みの場合はPLC型名をチェック
                        if (0 <= prjIndex)
                        {
                            uint mode = Interface.DUO_MMS_NONREDUNDANT;
                            // For a registered project nothing is recreated: its operation mode
                            // and CPU type decide whether the type changes, and the method leaves
                            // this block either way.
                            ret = ctlMgr.GetOperationMode(objId, prjInfoList[prjIndex].ProjectID, out mode);

                            if (ret != Interface.DUO_ERR_NONE)
                            {
                                goto label_exit;
                            }
                            string getInternalName = prjInfoList[prjIndex].CPUTypeName;
                            // In redundant mode RedundantMark is appended so the registered CPU
                            // type can equal an internal name of the form R08P(Redundant); in
                            // non-redundant mode the plain type name is compared.
                            if (mode == Interface.DUO_MMS_REDUNDANT)
                            {
                                getInternalName = prjInfoList[prjIndex].CPUTypeName + RedundantMark;
                            }

                            // グリッドの表示と実際プロジェクトのPLC型名と相違があった場合
                            if (getInternalName != plcInternalType)
                            {
                                // 機種違いの場合（たまたま同一型式の場合も含めて）処理を実施する。
                                // １機種ごとにサブワークスペースを作成するため実質変動有りの機種以外は
                                // PLC型の変更までしか実施しないのと同じ扱いとなる。
                                ret = ChangePlcType(projectInfo, plcType, userName, password);
                                // A differing type is changed through ChangePlcType, which builds
                                // its own application and contacts the project; its result becomes
                                // this method's result, and the workspace is still closed by the
                                // finally below.
                                goto label_exit;
                            }
                            // Same type: the registered project is left as it is and the method
                            // returns the success from GetOperationMode.
                            goto label_exit;
                        }

                        // プロジェクトテンプレートパスが相対パスの場合は絶対パスに変換
                        if (Path.IsPathRooted(templateProjectPath) == false)
                        {
                            // CodeBase is a file URI, so LocalPath yields a plain path whose
                            // directory is the base for a relative template path.
                            Uri dllDir = new Uri(Assembly.GetExecutingAssembly().CodeBase);
                            string rootDir = Path.GetDirectoryName(dllDir.LocalPath);
                            templateProjectPath = Path.Combine(rootDir, templateProjectPath);
                        }

                        // テンプレートプロジェクトファイルを一時ファイルにコピー
                        tmpFilePath = GenericUtility.GetTmpFilePath() + Path.GetExtension(templateProjectPath);
                        // The template is copied to a temporary file with the template's
                        // extension, so only the copy is opened and SaveAsProject later writes the
                        // real project from it.
                        File.Copy(templateProjectPath, tmpFilePath);

                        // テンプレートプロジェクトを開く
                        bool toClose = false;
                        byte[] pDuoProject;
                        // The copy is opened hidden; a failure here still reaches the outer
                        // finally, which closes the workspace and deletes the copy.
                        ret = ctlGxw3.OpenProject(tmpFilePath, EZDuoGXW3ApplicationController.GXW3CallMode.Hide, out pDuoProject, out toClose);
                        if (ret != Interface.DUO_ERR_NONE)
                        {
                            goto label_exit;
                        }

                        try
                        {
                            // プロジェクトタイトル生成
                            string createTitle = string.Format("{0}{1}", "[!!];", title);
                            // プロジェクトタイトルマックス
                            if (createTitle.Length > ProjectTitleMaxLength)
                            {
                                // The five-character prefix [!!]; counts toward
                                // ProjectTitleMaxLength: a 130-character title gives 135
                                // characters, cut to 128, dropping the last seven characters of
                                // the title.
                                createTitle = createTitle.Remove(ProjectTitleMaxLength);
                            }
                            // Both lookups use First with ==, an exact case-sensitive match, not
                            // the dictionaries' case-insensitive comparer; an internal name
                            // missing from the tables throws InvalidOperationException, which the
                            // catch turns into DUO_ERR_FAIL.
                            uint pcType     = pcSerieseDefTable.First(x => x.Key == plcList[plcIndex].InternalName).Value;
                            // pcTypeDefTable holds the same 23 keys as pcSerieseDefTable, and each
                            // (Redundant) key maps to the same codes as its plain counterpart in
                            // both tables.
                            uint pcType_x   = pcTypeDefTable.First(x => x.Key == plcList[plcIndex].InternalName).Value;

                            //ユニット・スティション設定フィールドにモード設定を行う
                            if (checkModeRedundant(plcList[plcIndex]))//冗長モードか通常モードを設定
                            {
                                // Since the codes of R08P(Redundant) and R08P are identical, the
                                // redundancy is passed separately as ModeRedundant through the
                                // extended call.
                                ret = ctlGxw3.ChangePlcTypeExt(pDuoProject, pcType, pcType_x, ModeRedundant, userName, password, projectInfo);
                            }
                            else
                            {
                                // Non-redundant types use the plain call, which takes no mode
                                // argument.
                                ret = ctlGxw3.ChangePlcType(pDuoProject, pcType, pcType_x, userName, password, projectInfo);
                            }

                            if (ret != Interface.DUO_ERR_NONE)
                            {
                                goto label_exit;
                            }

                            // 以下２行は，プロジェクト作成＆タイトルを書込むためのもの
                            ret = ctlGxw3.SaveAsProject(pDuoProject, projectInfo, createTitle);
                            // Saving the re-typed copy under projectInfo creates the actual
                            // project file, with the prefixed title as its project comment.
                            if (ret != Interface.DUO_ERR_NONE)
                            {
                                goto label_exit;
                            }

                            //システムラベル管理にプロジェクトを登録する
                            int mmsHandle;
                            int projectId;
                            // OpenMMS returns both a handle and a project id for the project; the
                            // handle is closed in the finally below whatever happens.
                            ret = ctlLbl.OpenMMS(projectInfo, out mmsHandle, out projectId);
                            if (ret != Interface.DUO_ERR_NONE)
                            {
                                goto label_exit;
                            }

                            try
                            {
                                // The project is added to system label management only when
                                // OpenMMS reports project id 0; any other id leaves the existing
                                // entry as it is.
                                if (projectId == 0)
                                {
                                    ret = ctlLbl.AddProject(mmsHandle, projectInfo.ProjectName);
                                    if (ret != Interface.DUO_ERR_NONE)
                                    {
                                        goto label_exit;
                                    }
                                }
                            }
                            finally
                            {
                                // The close result replaces ret only when every step before it
                                // succeeded.
                                var tmpRet = ctlLbl.CloseMMS(mmsHandle, Interface.DUO_SMART_PRJGRP_ID);
                                if (ret == Interface.DUO_ERR_NONE && tmpRet != Interface.DUO_ERR_NONE)
                                {
                                    ret = tmpRet;
                                }
                            }

                        }
                        finally
                        {
                            // The hidden template copy is closed even on failure; after a
                            // successful SaveAsProject the project under projectInfo already
                            // exists on disk.
                            var tmpRet = ctlGxw3.CloseProject(pDuoProject, EZDuoGXW3ApplicationController.GXW3CloseOption.OnlyHidden);
                            if (ret == Interface.DUO_ERR_NONE && tmpRet != Interface.DUO_ERR_NONE)
                            {
                                ret = tmpRet;
                            }

                        }

                        //保存処理
                        ret = ctlMgr.SaveWorkspace(objId);
                        // The workspace is saved only after the project has been closed; any
                        // failure in the project steps jumps past this save to label_exit.
                        if (ret != Interface.DUO_ERR_NONE)
                        {
                            goto label_exit;
                        }

                    }
                    finally
                    {
                        // Closing the workspace and deleting the template copy run on every exit
                        // from the try, including the early exit for an already registered
                        // project.
                        var tmpRet = ctlMgr.CloseWorkspace(objId);
                        if (ret == Interface.DUO_ERR_NONE && tmpRet != Interface.DUO_ERR_NONE)
                        {
                            ret = tmpRet;
                        }
                        //テンプレートファイルを参照して作成した一時ファイルは削除する
                        if (tmpFilePath.Length != 0)
                        {
                            // A delete error on the temporary copy is ignored so it cannot replace
                            // the result.
                            try
                            {
                                System.IO.File.Delete(tmpFilePath);
                            }
                            catch { };
                        }
                    }

                }
                // Normal completion leaves the using blocks, disposing the controllers, and jumps
                // past the catch.
                goto label_exit;
            }
            catch (Exception ex)
            {
                // Any exception, for example from File.Copy or from the table lookups, yields
                // DUO_ERR_FAIL; this method logs nothing.
                ret = Interface.DUO_ERR_FAIL;
            }
            finally
            {
                // Runs after the using blocks have disposed all three controllers.
                if (application != null && Marshal.IsComObject(application))
                {
                    Marshal.FinalReleaseComObject(application);
                }
            }

        // Unlike the public methods, the exit does no logging.
        label_exit:

            return ret;
        }

        /// <summary>
        /// GXW3プロジェクトのタイプを変更します。
        /// 当メソッドを複数並行起動した場合の動作は保証しません。
        /// </summary>
        /// <param name="projectInfo">
        /// プロジェクトＩＮＦＯ</param>
        /// <param name="plcType">
        /// PLC型名</param>
        /// <returns>
        /// 処理結果</returns>
        internal int ChangePlcType(IQwProject projectInfo, string plcType, string userName, string password)
        {
            // No version check and no logging here; argument codes follow this signature: plcType
            // PARAM2, userName PARAM3, password PARAM4.
            int ret = Interface.DUO_ERR_NONE;
            EZDuoApplication application = null;

            try
            {
                //リソース初期化・取得
                application = new EZDuoApplication();
                // Only the GXW3 controller is created, because the workspace and label
                // registration are not touched here.
                using (var ctlGxw3 = new EZDuoGXW3ApplicationController(application))
                {
                    //引数の参照渡しでないものの確認とリソース取得不足でのExceptionを起こさない状態をチェックして
                    //後続の処理に渡す
                    if (projectInfo == null || projectInfo.IsValid() == false)
                    {
                        // Arguments are checked before the controller is initialized.
                        ret = Interface.DUO_ERR_INVALID_PROJECTINFO;
                        goto label_exit;
                    }

                    if (string.IsNullOrWhiteSpace(plcType))
                    {
                        ret = Interface.DUO_ERR_PARAM2;
                        goto label_exit;
                    }

                    if (userName == null)
                    {
                        ret = Interface.DUO_ERR_PARAM3;
                        goto label_exit;
                    }

                    if (password == null)
                    {
                        ret = Interface.DUO_ERR_PARAM4;
                        goto label_exit;
                    }
                    //--------------------------------
                    //  GXWインターフェースの初期化
                    //--------------------------------
                    ret = ctlGxw3.InitializeEx();
                    // Initialization comes after argument validation, as in CreateNewProject.
                    if (ret != Interface.DUO_ERR_NONE)
                    {
                        goto label_exit;
                    }

                    // PLC型名リスト入手
                    GenericUtility utility = new GenericUtility();
                    List<PlcInfo> plcList;
                    // The PLC list is fetched fresh on each call, so it reflects the types
                    // currently installed with the controller side.
                    ret = utility.GetPlcTypeListGxw3(out plcList);
                    if (ret != Interface.DUO_ERR_NONE)
                    {
                        goto label_exit;
                    }
                    var plcIndex = plcList.FindIndex(x => x.Name.Equals(plcType, StringComparison.OrdinalIgnoreCase));
                    // An unknown display name returns DUO_ERR_INVALID_PLCTYPE before the project
                    // is contacted.
                    if (plcIndex == -1)
                    {
                        ret = Interface.DUO_ERR_INVALID_PLCTYPE;
                        goto label_exit;
                    }

                    bool back = false;
                    bool close = true;
                    byte[] pDuoProject;

                    //指定したGXW3プロジェクトのアプリケーションを起動して通信接続する。
                    //コンテキスト取得は、戻り値に含めて返す。
                    ret = ctlGxw3.ContactProject(projectInfo, userName, password, out pDuoProject, out back, out close);
                    // ContactProject sets close; when it comes back false, the type change is
                    // applied but neither SaveProject nor CloseProject is called by this method.
                    if (ret != Interface.DUO_ERR_NONE)
                    {
                        goto label_exit;
                    }

                    try
                    {
                        // Same table lookups as CreateNewProject, with the same exact-case
                        // matching and the same exception for an internal name absent from the
                        // tables.
                        uint pcType = pcSerieseDefTable.First(x => x.Key == plcList[plcIndex].InternalName).Value;
                        uint pcType_x = pcTypeDefTable.First(x => x.Key == plcList[plcIndex].InternalName).Value;

                        //ユニット・スティション設定フィールドにモード設定を行う
                        if (checkModeRedundant(plcList[plcIndex]))//冗長モードか通常モードを設定
                        {
                            // A display name ending in RedundantMark selects the extended call
                            // with ModeRedundant.
                            ret = ctlGxw3.ChangePlcTypeExt(pDuoProject, pcType, pcType_x, ModeRedundant, userName, password, projectInfo);
                        }
                        else
                        {
                            ret = ctlGxw3.ChangePlcType(pDuoProject, pcType, pcType_x, userName, password, projectInfo);
                        }

                        if (ret != Interface.DUO_ERR_NONE)
                        {
                            goto label_exit;
                        }
                        // The type change is saved only when this method will also close the
                        // project.
                        if (close)
                        {
                            //Gxwは都度保存を入れる
                            ret = ctlGxw3.SaveProject(pDuoProject);
                            if (ret != Interface.DUO_ERR_NONE)
                            {
                                goto label_exit;
                            }

                        }
                    }
                    finally
                    {
                        if (close)
                        {
                            // A close failure replaces the result only when the type change and
                            // save both succeeded.
                            int retC = ctlGxw3.CloseProject(pDuoProject, EZDuoGXW3ApplicationController.GXW3CloseOption.OnlyHidden);
                            if ((ret == Interface.DUO_ERR_NONE) && (retC != Interface.DUO_ERR_NONE))
                            {
                                ret = retC;
                            }
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                // Any exception becomes DUO_ERR_FAIL without logging, matching CreateNewProject.
                ret = Interface.DUO_ERR_FAIL;
            }
            finally
            {
                if (application != null && Marshal.IsComObject(application))
                {
                    Marshal.FinalReleaseComObject(application);
                }
            }

        // Reached both by the gotos and by normal completion through the try, catch and finally.
        label_exit:

            return ret;
        }

        /// <summary>
        /// 構成プロジェクトを削除する。<br></br>
        /// GXW3での同一名のサブモジュール削除処理ではx.wscファイルが削除できるくせに<br></br>
        /// サブモジュール名のフォルダが残ってくる。<br></br>
        /// サブモジュール名はプロジェクトの名前と信じられて処理できないので、
        /// オーバーライドで同工程を対応させる。<br></br>
        /// GXW2の同一名処理を流用した作成処理実態はスーパークラスの同一メソッドを呼び出しているだけ。
        /// </summary>
        /// <param name="projectInfo">
        /// ワークスペースINFO</param>
        /// <returns>
        /// 処理結果</returns>
        internal int DeleteProject(IQwProject projectInfo)
        {
            // projectInfo is dereferenced without a null check, so callers must validate it first,
            // as ConfigureProject does; only the project name, root path and workspace name are
            // carried into the Gxw2Project.
            Gxw2Project gxwProjcetInfo = new Gxw2Project();
            gxwProjcetInfo.ProjectName = projectInfo.ProjectName;
            gxwProjcetInfo.RootPath = projectInfo.RootPath;
            gxwProjcetInfo.WorkspaceName = projectInfo.WorkspaceName;
            // The inherited result is returned unchanged; ConfigureProject treats its not-found
            // and not-member codes as nothing to delete.
            int ret = DeleteProject_Common(gxwProjcetInfo, Interface.DUO_SMART_PRJ_ID);
            return ret;
        }

        /// <summary>
        /// システムラベルの不要登録を削除し、システムデータで利用されていないSD及び空SDの効率化テーブルの項目を削除する。
        /// </summary>
        /// <param Name="workspaceInfo">
        /// ワークスペースINFO</param>
        /// <returns>
        /// 処理結果</returns>
        public int CleanupLabels(IQwWorkspace workspaceInfo)
        {
            //---------------------------------------------------------
            //  ログ
            //---------------------------------------------------------
            Logger.StartMethod();
            // Only the workspace info is logged; this method takes no credentials.
            Logger.OutputArguments("In", workspaceInfo);

            int ret = Interface.DUO_ERR_NONE;
            // Null until constructed, so the final release is skipped when construction throws.
            EZDuoApplication application = null;

            try
            {
                application = new EZDuoApplication();
                // Both controllers are constructed with the same identifiers as in
                // CreateNewProject, and their initialization is checked through IsInitialized
                // rather than a separate call.
                using (EZDuoMSFController ctlMgr = new EZDuoMSFController(application, Interface.DUO_SMART_PRJ_ID, true)) // プロジェクト管理サービスインタフェース
                using (EZDuoMSFSystemLabelController ctlLbl = new EZDuoMSFSystemLabelController(application, Interface.DUO_SMART_PRJGRP_ID))    // システムラベルサービスインタフェース
                {
                    //---------------------------------------------------------
                    // インターフェース初期化
                    //---------------------------------------------------------
                    if (ctlMgr.IsInitialized == false || ctlLbl.IsInitialized == false)
                    {
                        // The manager controller's result is preferred when both failed to
                        // initialize.
                        ret = (ctlMgr.IsInitialized == false) ? ctlMgr.InitializeResult : ctlLbl.InitializeResult;
                        goto label_exit;
                    }

                    //---------------------------------------------------------
                    // 引数のチェック
                    //---------------------------------------------------------
                    if (workspaceInfo == null || workspaceInfo.IsValid() == false)
                    {
                        // ワークスペースINFOが不正
                        ret = Interface.DUO_ERR_INVALID_PROJECTINFO;
                        goto label_exit;
                    }

                    //---------------------------------------------------------
                    // ワークスペースを開く
                    //---------------------------------------------------------
                    STOBJID objId;
                    // All work runs only when the workspace opens; otherwise ret keeps the open
                    // error and falls through to label_exit, where it may be mapped to
                    // ResultErrorGxw3NotInstalled.
                    ret = ctlMgr.OpenWorkspace(workspaceInfo, out objId, true);
                    if (ret == Interface.DUO_ERR_NONE)
                    {   //---------------------------------------------------------
                        // プロジェクトの存在チェック
                        //---------------------------------------------------------
                        try
                        {
                            // 指定プロジェクトの登録チェック（登録状況を取得）
                            ST_MSF_SERVICEMGR_PROJECTINFO[] pPrjInfo;
                            
                            // GXW2プロジェクト取得
                            ret = ctlMgr.GetProjectListByID(objId, Interface.DUO_SERVICE_GXW200CLASS, out pPrjInfo);
                            // The first of three project-list queries; any failing query ends the
                            // method after the workspace is closed.
                            if (ret != Interface.DUO_ERR_NONE)
                            {
                                goto label_exit;
                            }

                            // Names from the three project classes queried here are collected into
                            // one list; a null array from any query adds nothing.
                            var prjInfoList = new List<ST_MSF_SERVICEMGR_PROJECTINFO>();
                            if (pPrjInfo != null)
                            {
                                prjInfoList.AddRange(pPrjInfo);
                            }

                            // GXWプロジェクト取得
                            ret = ctlMgr.GetProjectListByID(objId, Interface.DUO_SERVICE_GXWW_PROJECT_CLASS, out pPrjInfo);
                            // The second class queried is the same GXWW project class that
                            // CreateNewProject uses to find registered projects.
                            if (ret != Interface.DUO_ERR_NONE)
                            {
                                goto label_exit;
                            }

                            if (pPrjInfo != null)
                            {
                                prjInfoList.AddRange(pPrjInfo);
                            }

                            // サブモジュールCPUプロジェクト取得
                            ret = ctlMgr.GetProjectListByID(objId, Interface.DUO_SERVICE_CPU_PROJECT_CLASS, out pPrjInfo);
                            // The third class covers sub-module CPU projects, so their names also
                            // protect matching label entries from deletion.
                            if (ret != Interface.DUO_ERR_NONE)
                            {
                                goto label_exit;
                            }

                            if (pPrjInfo != null)
                            {
                                prjInfoList.AddRange(pPrjInfo);
                            }

                            //---------------------------------------------------------
                            // SD用解析ブロック経由のシステムラベルのクリーンアップ
                            //---------------------------------------------------------
                            int mmsHandle;
                            // The label store is opened for the workspace; the finally below
                            // closes the handle with DUO_SMART_PRJGRP_ID, the identifier the label
                            // controller was created with.
                            ret = ctlLbl.OpenMMS(workspaceInfo, out mmsHandle);
                            if (ret != Interface.DUO_ERR_NONE)
                            {
                                goto label_exit;
                            }

                            try
                            {
                                // システムラベル管理のプロジェクト数リストを取得する。
                                ST_MSF_SYSTEMLBL_PR_INFO[] pPrjLabelInfo;
                                // Every project known to system label management is fetched and
                                // then compared against the service manager's list.
                                ret = ctlLbl.GetProjects(mmsHandle, out pPrjLabelInfo);
                                if (ret != Interface.DUO_ERR_NONE)
                                {
                                    goto label_exit;
                                }

                                // A null array is treated as no registered label projects.
                                var prjLabelList = new List<ST_MSF_SYSTEMLBL_PR_INFO>();
                                if (pPrjLabelInfo != null)
                                {
                                    prjLabelList.AddRange(pPrjLabelInfo);
                                }

                                // サービスマネージャー側にない（システムラベル管理には登録されている）
                                foreach (var mmsPrj in prjLabelList)
                                {

                                    // 自ツール以外の可能性のあるサービスは削除しない
                                    if ((mmsPrj.ProjectName == "$_CPRJ_$"))
                                    {
                                        // Entries named $_CPRJ_$ are always skipped and never
                                        // deleted.
                                        continue;
                                    }

                                    // 「モジュール解析ブロック」以外は削除しない
                                    if (mmsPrj.AppType != (int)EZDuoMSFSystemLabelController.AppType.Assign)
                                    {
                                        // Only entries of AppType Assign are candidates for
                                        // deletion; every other application type is kept.
                                        continue;
                                    }

                                    // サービスマネージャー側に該当プロジェクトが存在しない場合のみ削除する
                                    var index = prjInfoList.FindIndex(x => { return x.ProjectName == mmsPrj.ProjectName; });
                                    // Names are compared exactly and case-sensitively: a label
                                    // project Line2 with no Line2 among the collected project
                                    // lists is deleted, while Line1 with a registered Line1 is
                                    // kept.
                                    if (index < 0)
                                    {
                                        // The first deletion failure ends the method; entries
                                        // already deleted stay deleted.
                                        ret = ctlLbl.DeleteProject(mmsHandle, mmsPrj.ProjectID);
                                        if (ret != Interface.DUO_ERR_NONE)
                                        {
                                            goto label_exit;
                                        }
                                    }
                                }

                                //---------------------------------------------------------
                                // システムラベルの利用数を初期化
                                //---------------------------------------------------------
                                ST_MSF_SYSTEMLBL_SL_INFO[] pSysLabelInfo;
                                // Device lists are cleared on whatever array came back before the
                                // result is checked, so a returned array is cleared even when the
                                // call reports failure.
                                ret = ctlLbl.GetAllSystemLabels(mmsHandle, out pSysLabelInfo);

                                if (pSysLabelInfo != null)
                                {
                                    foreach (ST_MSF_SYSTEMLBL_SL_INFO item in pSysLabelInfo)
                                    {
                                        // Each returned label entry has its device list cleared
                                        // before the SD filter below is applied.
                                        item.ClearDeviceList();
                                    }
                                }

                                // Checked only after the clearing, so a failure still ends the
                                // method before any label is deleted.
                                if (ret != Interface.DUO_ERR_NONE)
                                {
                                    goto label_exit;
                                }

                                //---------------------------------------------------------
                                // システムラベル構造体の一覧を取得する。
                                //---------------------------------------------------------
                                List<ST_MSF_SYSTEMLBL_SL_INFO> sysLabelList = new List<ST_MSF_SYSTEMLBL_SL_INFO>();
                                if (pSysLabelInfo != null)
                                {
                                    sysLabelList.AddRange(pSysLabelInfo);
                                }

                                // Only labels with project id 0 whose remark carries the SD mark
                                // go forward; when none match, the delete call is skipped
                                // entirely.
                                var filterList = sysLabelList.FindAll(x => x.ProjectID == 0 &&
                                                                           TemplateProjectGxw3.IsSDComment(x.Remark));

                                // システムデータまたはローカルシステムデータが設定されているものが対象
                                if (filterList.Count > 0)
                                {
                                    //---------------------------------------------------------
                                    // 構造体定義で（システムラベル管理上で）利用されていないものを取得し削除する
                                    //---------------------------------------------------------
                                    ret = ctlLbl.DeleteUnrefSystemLabels(mmsHandle, filterList.ToArray());
                                    // The filtered labels are passed as one array in a single
                                    // call.
                                    if (ret != Interface.DUO_ERR_NONE)
                                    {
                                        goto label_exit;
                                    }
                                }
                            }

                            finally
                            {
                                // The close result replaces ret only when everything before it
                                // succeeded.
                                var tmpRet = ctlLbl.CloseMMS(mmsHandle, Interface.DUO_SMART_PRJGRP_ID);
                                if (ret == Interface.DUO_ERR_NONE && tmpRet != Interface.DUO_ERR_NONE)
                                {
                                    ret = tmpRet;
                                }
                            }

                            // Leaving through label_exit runs the workspace close in the enclosing
                            // finally.
                            goto label_exit;
                        }
                        finally
                        {
                            // The workspace is closed after the label store, on every path once it
                            // opened.
                            int retC = ctlMgr.CloseWorkspace(objId);
                            if ((ret == Interface.DUO_ERR_NONE) && (retC != Interface.DUO_ERR_NONE))
                            {
                                ret = retC;
                            }
                        }
                    }
                }
            }
            //--------------------------------
            //  終了処理
            //--------------------------------
            catch (Exception ex)
            {
                // Exceptions are logged and reported as DUO_ERR_FAIL; that code is not mapped at
                // the exit.
                Logger.OutputFailLog(ex);
                ret = Interface.DUO_ERR_FAIL;
            }
            finally
            {
                // Runs after both controllers have been disposed by the using blocks.
                if (application != null && Marshal.IsComObject(application))
                {
                    Marshal.FinalReleaseComObject(application);
                }
            }

        // The mapping applies to whichever step produced DUO_ERR_NOT_REGISTERED_MODULE, including
        // controller initialization and workspace opening.
        label_exit:
            if (ret == Interface.DUO_ERR_NOT_REGISTERED_MODULE)
            { ret = Gxw3Manager.ResultErrorGxw3NotInstalled; }

            //--------------------------------
            //  ログ
            //--------------------------------
            Logger.EndMethod(ret);

            return ret;
        }

        /// <summary>
        /// Ｘｍｌ形式に変換した文字列を入力にしてＧＸＷ３プロジェクトを作成する
        /// </summary>
        /// <param name="projectPath">
        /// ワークスペースパス</param>
        /// <param name="xml">
        /// Ｘｍｌ文字列</param>
        /// <returns>
        /// 処理結果</returns>
        public int ConvertXmlToGxw3Project(string projectPath, string userName, string password, string xml)
        {
            //--------------------------------
            //  ログ
            //--------------------------------
            Logger.StartMethod();
            // The XML text itself is logged in full; only the password is masked.
            Logger.OutputArguments("In", userName, password == null ? null : "********", projectPath, xml);

            int ret = Interface.DUO_ERR_NONE;
            // Holds the close result so the finally block can compare it with the import result.
            var retC = Interface.DUO_ERR_NONE;
            EZDuoApplication application = null;

            try
            {
                application = new EZDuoApplication();
                // Disposed in the inner finally on every exit, before the application is released.
                var ctlGxw3 = new EZDuoGXW3ApplicationController(application);                      // GXWコントローラ 

                try
                {
                    //---------------------------------------------------------
                    // インターフェース初期化
                    //---------------------------------------------------------
                    ret = ctlGxw3.InitializeEx();
                    // An initialization failure ends the method before the version is queried.
                    if (ret != Interface.DUO_ERR_NONE)
                    {
                        goto label_exit;
                    }

                    // GXW3インタフェースバージョンチェック
                    int getVersion = 0;
                    // A failing version query returns its own code rather than
                    // ResultErrorGxw3IsOld.
                    ret = ctlGxw3.GetGXW3CallInterfaceVersion(out getVersion);
                    if (ret != Interface.DUO_ERR_NONE)
                    {
                        goto label_exit;
                    }

                    // Same version gate as ConfigureProject, applied before any argument is
                    // checked.
                    if (getVersion < SupportVersion)
                    {
                        ret = ResultErrorGxw3IsOld;
                        goto label_exit;
                    }

                    //---------------------------------------------------------
                    // 引数のチェック
                    //---------------------------------------------------------
                    if (string.IsNullOrWhiteSpace(projectPath))
                    {
                        // プロジェクト名が不正
                        ret = Interface.DUO_ERR_INVALID_PROJECTINFO;
                        goto label_exit;
                    }

                    // 見かけ上のワークスペースパスはすでに作成されている前提
                    IQwProject projectInfo = new IQwProject();
                    {
                        try
                        {
                            // The project info is derived from the path alone: for D:\Proj\Line1
                            // followed by the project extension, RootPath becomes D:\Proj,
                            // WorkspaceName stays empty and ProjectName becomes Line1; a Path
                            // method throwing on a malformed path maps to
                            // DUO_ERR_INVALID_PROJECTINFO.
                            projectInfo.RootPath = Path.GetDirectoryName(projectPath);
                            projectInfo.WorkspaceName = "";
                            projectInfo.ProjectName = Path.GetFileNameWithoutExtension(projectPath);
                        }
                        catch
                        {
                            ret = Interface.DUO_ERR_INVALID_PROJECTINFO;
                        }
                        // The error is tested after the catch so the exit goes through the normal
                        // label.
                        if (ret != Interface.DUO_ERR_NONE)
                        {
                            goto label_exit;
                        }
                    }
                    // Same length rule as ConfigureProject, applied to the path rebuilt by GetPath
                    // with the project extension.
                    string newProjectPath = projectInfo.GetPath();
                    newProjectPath += EZDuoGXW3ApplicationController.ProjectExtension;
                    bool success = newProjectPath.Length <= projectInfo.MaxProjectPath;
                    if (success == false)
                    {
                        // プロジェクト名が不正
                        ret = Interface.DUO_ERR_INVALID_PROJECTINFO;
                        goto label_exit;
                    }

                    // IsValid is called with true here, while ConfigureProject and
                    // CreateNewProject call it without an argument.
                    if (projectInfo.IsValid(true) == false)
                    {
                        // プロジェクトINFOが不正
                        ret = Interface.DUO_ERR_INVALID_PROJECTINFO;
                        goto label_exit;
                    }

                    // projectPath must carry the project extension, compared case-insensitively;
                    // any other extension is refused.
                    if (!Path.GetExtension(projectPath).Equals(EZDuoGXW3ApplicationController.ProjectExtension, StringComparison.OrdinalIgnoreCase))
                    {
                        // プロジェクト拡張子が不正
                        ret = Interface.DUO_ERR_INVALID_PROJECTINFO;
                        goto label_exit;
                    }

                    // Codes follow this signature: userName PARAM2, password PARAM3, xml PARAM4.
                    if (userName == null)
                    {
                        // ユーザ名が不正
                        ret = Interface.DUO_ERR_PARAM2;
                        goto label_exit;
                    }

                    if (password == null)
                    {
                        // パスワードが不正
                        ret = Interface.DUO_ERR_PARAM3;
                        goto label_exit;
                    }

                    // The XML must contain visible text; its content is not examined before
                    // ImportXml.
                    if (string.IsNullOrWhiteSpace(xml))
                    {
                        // Ｘｍｌ文字列が不正
                        ret = Interface.DUO_ERR_PARAM4;
                        goto label_exit;
                    }

                    //---------------------------------------------------------
                    // プロジェクトが開かれているかチェック
                    //---------------------------------------------------------
                    int status = 0;
                    // Same open-project gate as ConfigureProject: the status is inspected only
                    // after DUO_ERR_NONE or DUO_ERR_FILE_IS_ANOTHER_OPEN.
                    ret = ctlGxw3.IsProjectOpen(projectInfo, out status);
                    if (ret == Interface.DUO_ERR_NONE ||
                        ret == Interface.DUO_ERR_FILE_IS_ANOTHER_OPEN)
                    {
                        if (0 < status)
                        {
                            ret = Interface.DUO_ERR_PROJECT_ALREADY_CONNETED;
                            goto label_exit;
                        }
                    }
                    else
                    {
                        goto label_exit;
                    }

                    //--------------------------------
                    // ダミーのＧＸＷ３プロジェクトを抽出してプロジェクトパスに重複
                    // していたら削除する
                    //--------------------------------
                    bool back = false;
                    // The dummy project comes from the DefaultPlcType entry of the path list;
                    // every lookup failure, including a path that does not exist on disk, returns
                    // DUO_ERR_GET_PROJECTLIST_FAILED.
                    List<PlcProjectInfo> plcProjList = null;
                    if (!TryLoadTemplateProjPathList("plcProjPathListGXW3.xml", out plcProjList))
                    {
                        ret = Interface.DUO_ERR_GET_PROJECTLIST_FAILED;
                        goto label_exit;
                    }

                    // DefaultPlcType is matched case-insensitively against PlcName, in the same
                    // list as the real PLC entries.
                    int index = plcProjList.FindIndex(x => x.PlcName.Equals(DefaultPlcType, StringComparison.OrdinalIgnoreCase));
                    if (index < 0)
                    {
                        ret = Interface.DUO_ERR_GET_PROJECTLIST_FAILED;
                        goto label_exit;
                    }

                    // A blank path in the matched entry counts as a missing entry.
                    string workSpace = plcProjList[index].ProjectPath;
                    if (string.IsNullOrWhiteSpace(workSpace))
                    {
                        ret = Interface.DUO_ERR_GET_PROJECTLIST_FAILED;
                        goto label_exit;
                    }

                    // パスが相対パスの場合は絶対パスに変換
                    if (Path.IsPathRooted(workSpace) == false)
                    {
                        // A relative path is resolved against the directory of the executing
                        // assembly, the same base used for the path list file itself.
                        Uri CodeBase = new Uri(Assembly.GetExecutingAssembly().CodeBase);
                        string rootDir = Path.GetDirectoryName(CodeBase.LocalPath);
                        workSpace = Path.Combine(rootDir, workSpace);
                    }

                    // The dummy is checked before anything at projectPath is touched, so a missing
                    // dummy leaves an existing project file intact.
                    if (!File.Exists(workSpace))
                    {
                        ret = Interface.DUO_ERR_GET_PROJECTLIST_FAILED;
                        goto label_exit;
                    }

                    // 対象プロジェクトファイルが存在する場合は削除する
                    bool isFineName = false; // 対象プロジェクトのファイル有無 

                    // An existing file is removed first because File.Copy without an overwrite
                    // flag throws when the target exists.
                    isFineName = File.Exists(projectPath);
                    if (isFineName)
                    {
                        File.Delete(projectPath);
                        // The second existence check covers a delete that returned without
                        // removing the file.
                        if (File.Exists(projectPath))
                        {
                            ret = Interface.DUO_ERR_FAIL;
                            goto label_exit;
                        }
                    }

                    // 対象のプロジェクトファイルをダミーファイルで上書きする
                    File.Copy(workSpace, projectPath);
                    // From here the target holds the dummy copy; the previous contents are gone
                    // even if the import below fails.
                    if (!File.Exists(projectPath))
                    {
                        ret = Interface.DUO_ERR_FAIL;
                        goto label_exit;
                    }

                    //--------------------------------
                    // ダミーのＧＸＷプロジェクトをファイルパスで
                    // 開いて、プロジェクトに格納されているコンテキストを取得して
                    // ＸＭＬをインポートするべく、ファイルに落とし込む
                    //--------------------------------
                    byte[] pDuoProject;

                    // The copy is opened through projectInfo, that is by the derived root path and
                    // project name, in hidden mode.
                    ret = ctlGxw3.OpenProject(projectInfo, EZDuoGXW3ApplicationController.GXW3CallMode.Hide, out pDuoProject, out back);
                    if (ret != Interface.DUO_ERR_NONE)
                    {
                        goto label_exit;
                    }

                    try
                    {
                        // A fresh GUID per call names the temporary XML file, so concurrent
                        // conversions do not share a file.
                        var guid                = System.Guid.NewGuid();
                        var pathTemp            = System.IO.Path.GetTempPath();
                        // The name is the first 16 of the 32 hexadecimal digits of the GUID in N
                        // format, with no extension, placed in the user's temp directory.
                        var guidString          = guid.ToString("N").Substring(0, 16);
                        string temporalFilePath = System.IO.Path.Combine(pathTemp, guidString);
                        // The XML is written as UTF-16 little-endian, the same encoding
                        // ConvertGxw3ProjectToXml uses to read exports.
                        using (var sw = new System.IO.StreamWriter(temporalFilePath, false, System.Text.Encoding.GetEncoding("Unicode")))
                        {
                            sw.Write(xml);
                        }

                        // Both success and failure of the import are handled after the temporary
                        // file is removed.
                        ret = ctlGxw3.ImportXml(pDuoProject, temporalFilePath);
                        // The temporary file is removed right after the import whatever its
                        // result, and a delete error is ignored.
                        try { File.Delete(temporalFilePath); } catch { }

                        if (ret != Interface.DUO_ERR_NONE)
                        {
                            goto label_exit;
                        }

                    }
                    finally
                    {
                        //インポートに成功した場合はプロジェクトを保存して閉じる
                        var close = (ret == Interface.DUO_ERR_NONE) ? EZDuoGXW3ApplicationController.GXW3CloseOption.Save | EZDuoGXW3ApplicationController.GXW3CloseOption.OnlyHidden : EZDuoGXW3ApplicationController.GXW3CloseOption.WithoutSave;
                        // A successful import is saved and closed; a failed one closes without
                        // saving, and the close result replaces ret only when the import
                        // succeeded.
                        retC = ctlGxw3.CloseProject(pDuoProject, close);
                        if (ret == Interface.DUO_ERR_NONE && retC != Interface.DUO_ERR_NONE)
                        {
                            ret = retC;
                        }
                    }
                }
                finally
                {
                    ctlGxw3.Dispose();
                }

            }
            //--------------------------------
            //  終了処理
            //--------------------------------
            catch (Exception ex)
            {
                Logger.OutputFailLog(ex);
                // GXW3XMLパーサーでの例外はここに入る。
                ret = Interface.DUO_ERR_FAIL;
            }
            finally
            {
                if (application != null && Marshal.IsComObject(application))
                {
                    Marshal.FinalReleaseComObject(application);
                }
            }

        label_exit:
            //--------------------------------
            //  ログ
            //--------------------------------
            Logger.EndMethod(ret);

            return ret;
        }

        /// <summary>
        /// GXW3プロジェクトからＸＭＬ文字列を作成して、実態ファイルを破棄し、参照値のみを返す
        /// </summary>
        /// <param name="projectPath">
        /// ワークスペースパス</param>
        /// <param name="xml">
        /// ＸＭＬ文字列</param>
        /// <returns>
        /// 処理結果</returns>
        public int ConvertGxw3ProjectToXml(string projectPath, string userName, string password, out string xml)
        {
            //--------------------------------
            //  ログ
            //--------------------------------
            Logger.StartMethod();
            // The exported XML is not logged here but in the Out log at exit.
            Logger.OutputArguments("In", userName, password == null ? null : "********", projectPath);

            int ret = Interface.DUO_ERR_NONE;
            // xml is set to empty at once so the out parameter has a defined value on every early
            // return and after an exception.
            xml = "";
            EZDuoApplication application = null;

            try
            {
                application = new EZDuoApplication();
                // Disposed in the inner finally on every exit, before the application is released.
                var ctlGxw3 = new EZDuoGXW3ApplicationController(application);

                //--------------------------------
                //  GXW3インターフェースの初期化
                //--------------------------------
                try
                {
                    // Same initialization and version gate as ConvertXmlToGxw3Project, in the same
                    // order.
                    ret = ctlGxw3.InitializeEx();
                    if (ret != Interface.DUO_ERR_NONE)
                    {
                        goto label_exit;
                    }

                    // GXW3インタフェースバージョンチェック
                    int getVersion = 0;
                    // A failing version query returns its own code, not ResultErrorGxw3IsOld.
                    ret = ctlGxw3.GetGXW3CallInterfaceVersion(out getVersion);
                    if (ret != Interface.DUO_ERR_NONE)
                    {
                        goto label_exit;
                    }

                    if (getVersion < SupportVersion)
                    {
                        ret = ResultErrorGxw3IsOld;
                        goto label_exit;
                    }

                    // ワークスペースパスのチェック
                    if (string.IsNullOrWhiteSpace(projectPath))
                    {
                        // ワークスペースパスが不正
                        ret = Interface.DUO_ERR_INVALID_PROJECTINFO;
                        goto label_exit;
                    }

                    // 見かけ上のワークスペースパスはすでに作成されている前提
                    IQwProject projectInfo = new IQwProject();
                    {
                        try
                        {
                            // The same path-to-project derivation as ConvertXmlToGxw3Project;
                            // exceptions from the Path calls map to DUO_ERR_INVALID_PROJECTINFO.
                            projectInfo.RootPath = Path.GetDirectoryName(projectPath);
                            projectInfo.WorkspaceName = "";
                            projectInfo.ProjectName = Path.GetFileNameWithoutExtension(projectPath);
                        }
                        catch
                        {
                            ret = Interface.DUO_ERR_INVALID_PROJECTINFO;
                        }
                        if (ret != Interface.DUO_ERR_NONE)
                        {
                            goto label_exit;
                        }
                    }
                    // Same length rule, applied to the path rebuilt from the derived project info.
                    string newProjectPath = projectInfo.GetPath();
                    newProjectPath += EZDuoGXW3ApplicationController.ProjectExtension;
                    bool success = newProjectPath.Length <= projectInfo.MaxProjectPath;
                    if (success == false)
                    {
                        ret = Interface.DUO_ERR_INVALID_PROJECTINFO;
                        goto label_exit;
                    }

                    // The same IsValid(true) check as in ConvertXmlToGxw3Project.
                    if (projectInfo.IsValid(true) == false)
                    {
                        ret = Interface.DUO_ERR_INVALID_PROJECTINFO;
                        goto label_exit;
                    }

                    // A path without the project extension is refused, compared
                    // case-insensitively.
                    if (!Path.GetExtension(projectPath).Equals(EZDuoGXW3ApplicationController.ProjectExtension, StringComparison.OrdinalIgnoreCase))
                    {
                        ret = Interface.DUO_ERR_INVALID_PROJECTINFO;
                        goto label_exit;
                    }

                    // ユーザ名のチェック
                    if (userName == null)
                    {
                        // Codes follow this signature: userName PARAM2, password PARAM3.
                        ret = Interface.DUO_ERR_PARAM2;
                        goto label_exit;
                    }

                    // パスワードのチェック
                    if (password == null)
                    {
                        // パスワードが不正
                        ret = Interface.DUO_ERR_PARAM3;
                        goto label_exit;
                    }

                    bool back = false;
                    bool close = true;
                    byte[] pDuoProject;
                    // The existing project is contacted rather than replaced, so its file on disk
                    // is not changed by this method; no open-project check precedes it.
                    ret = ctlGxw3.ContactProject(projectInfo, userName, password, out pDuoProject, out back, out close);
                    if (ret != Interface.DUO_ERR_NONE)
                    {
                        goto label_exit;
                    }

                    try
                    {
                        //--------------------------------
                        // ＧＸＷプロジェクトをファイルパスで開いて、
                        // プロジェクトに格納されているコンテキストを取得して
                        // ＸＭＬをエクスポートして云々・・・
                        //--------------------------------
                        var guid                = System.Guid.NewGuid();
                        // Same temporary naming as ConvertXmlToGxw3Project: 16 hexadecimal digits
                        // of a new GUID, in the temp directory.
                        var pathTemp            = System.IO.Path.GetTempPath();
                        var guidString          = guid.ToString("N").Substring(0, 16);
                        string temporalFilePath = System.IO.Path.Combine(pathTemp, guidString);

                        // Xmlを作成する
                        ret = ctlGxw3.ExportXml(pDuoProject, temporalFilePath);
                        if (ret != Interface.DUO_ERR_NONE)
                        {
                            goto label_exit;
                        }

                        // The export is read as UTF-16, the encoding ConvertXmlToGxw3Project
                        // writes for import.
                        using (var sr = new System.IO.StreamReader(temporalFilePath, System.Text.Encoding.GetEncoding("Unicode")))
                        {
                            xml = sr.ReadToEnd();
                        }

                        try
                        {
                            // The export file is deleted only after it has been read in full; a
                            // delete error is ignored.
                            System.IO.File.Delete(temporalFilePath);
                        }
                        catch { };
                        //--------------------------------
                    }
                    finally
                    {
                        // The project is closed only when ContactProject left close set, and a
                        // close error replaces the result only on success.
                        if (close)
                        {
                            int retC = ctlGxw3.CloseProject(pDuoProject, EZDuoGXW3ApplicationController.GXW3CloseOption.OnlyHidden);
                            if ((ret == Interface.DUO_ERR_NONE) && (retC != Interface.DUO_ERR_NONE))
                            {
                                ret = retC;
                            }
                        }
                    }
                }
                finally
                {
                    // Disposal runs on every exit from the inner try, including each goto to
                    // label_exit.
                    ctlGxw3.Dispose();
                }

            }
            //--------------------------------
            //  終了処理
            //--------------------------------
            catch (Exception ex)
            {
                // After an exception xml may still hold whatever was read before it, while the
                // result is DUO_ERR_FAIL.
                Logger.OutputFailLog(ex);
                ret = Interface.DUO_ERR_FAIL;
            }
            finally
            {
                if (application != null && Marshal.IsComObject(application))
                {
                    Marshal.FinalReleaseComObject(application);
                }
            }

        label_exit:
            //--------------------------------
            //  ログ
            //--------------------------------
            Logger.OutputArguments("Out", projectPath, userName, password == null ? null : "********", xml);
            Logger.EndMethod(ret);

            return ret;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// プロジェクトパスリストファイルをロードする
        /// </summary>
        /// <param Name="plcProjList">
        /// プロジェクトパスリスト</param>
        /// <returns>
        /// 成功ならtrue、失敗ならfalse</returns>
        private bool TryLoadTemplateProjPathList(string fileName, out List<PlcProjectInfo> plcProjList)
        {
            // plcProjList is null on every false return, so callers test the return value rather
            // than the list.
            plcProjList = null;
            bool ret = true;
            try
            {
                // The file is looked up next to the executing assembly, not in the current working
                // directory.
                Uri dllDir = new Uri(Assembly.GetExecutingAssembly().CodeBase);
                string rootDir = Path.GetDirectoryName(dllDir.LocalPath);
                string xmlPath = Path.Combine(rootDir, fileName);

                // XmlSerializer expects the default root for List<PlcProjectInfo>,
                // ArrayOfPlcProjectInfo, with PlcName and ProjectPath as child elements of each
                // item.
                XmlSerializer xmlSer = new XmlSerializer(typeof(List<PlcProjectInfo>));
                using (FileStream fs = new FileStream(xmlPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // The stream is opened read-only with read sharing, so several callers may
                    // load the list at the same time.
                    plcProjList = (List<PlcProjectInfo>)xmlSer.Deserialize(fs);
                }

                // ファイルを見つからない、またはプロジェクトパスリストファイルの記載で不備が見られる場合は
                // 何かおかしいと判定
                if (plcProjList == null || plcProjList.Count <= 0)
                {
                    // A readable file with no items is treated the same as a missing one.
                    plcProjList = null;
                    ret = false;
                }
            }
            catch
            {
                // A missing file, a read error or malformed XML all end here as false.
                plcProjList = null;
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// 機器テンプレートリストからXMLとテンプレ機器番号情報を取得し、プロジェクトテンプレートを作成する。
        /// </summary>
        /// <param Name="templateList">
        /// 機器テンプレートリスト</param>
        /// <param Name="templateProjects">
        /// テンプレート機器番号情報と機器情報作成済みプロジェクトの連想配列</param>
        /// <returns>
        /// 成功ならtrue、失敗ならfalse</returns>
        private bool TryCreateTemplateProjects(List<EquipmentTemplate> templateList, out Dictionary<string, TemplateProjectGxw3> templateProjects)
        {
            // The dictionary exists even on failure, possibly partly filled; ConfigureProject
            // discards it when false is returned.
            templateProjects = new Dictionary<string, TemplateProjectGxw3>();
            bool ret = true;

            try
            {
                TemplateProjectGxw3 templateProject;

                // Every name in a template's EquipmentNameList gets a separate TemplateProjectGxw3
                // loaded from that template's XML, so equipment sharing one template still get
                // independent instances.
                foreach (EquipmentTemplate equipmentTemplate in templateList)
                {
                    foreach (string item in equipmentTemplate.EquipmentNameList)
                    {
                        // ユニット・装置の情報を保持するためのプロジェクト情報作成
                        templateProject = new TemplateProjectGxw3();
                        
                        // Name holds the template's name, while the dictionary key holds the
                        // equipment name; ConfigureProject looks projects up by equipment name.
                        templateProject.Name = equipmentTemplate.Name;

                        // 制御対象テンプレートの設定ファイルを読み込む
                        templateProject.LoadXml(equipmentTemplate.Xml);

                        // 装置テンプレートの最大インデックスが1以上の場合は未定義の配列範囲を設定する
                        int templateMax = equipmentTemplate.MaxIndex;
                        // Example: MaxIndex 4 calls SetUndefinedArrayRange(1, 4); MaxIndex 0 or
                        // below skips the call.
                        if (1 <= templateMax)
                        {
                            templateProject.SetUndefinedArrayRange(1, templateMax);
                        }

                        // プロジェクトテンプレートを作成
                        templateProjects.Add(item, templateProject);
                    }

                }
            }
            catch
            {
                // Any exception, including ArgumentException from Add when an equipment name
                // appears twice across templates, returns false.
                ret = false;
            }

            return ret;
        }  
        
        /// <summary>
        /// 取り込む構造体が解析ブロック等で利用されているかの存在比較を行い削除したものを識別する
        /// </summary>
        /// <param name="StructData">構造体定義情報</param>
        /// <param name="target">対象（当SDT名の情報）</param>
        /// <returns>処理結果</returns>
        private int SetDeleteFlgSDT(IEnumerable<XmlGxw3Struct> StructData, XmlGxw3Struct target)
        {
            // Starts as success, so when no structure in StructData has the target's name the
            // method returns DUO_ERR_NONE without flagging anything.
            int ret = Interface.DUO_ERR_NONE;

            // In ConfigureProject StructData is the merged template's structures and target is the
            // exported project's structure whose deletion was skipped.
            foreach (var item in StructData)
            {
                //対象の構造体名以外は対象外
                if (item.DataName != target.DataName)
                {
                    continue;
                }

                // A different member count means the structures differ: DUO_ERR_OBJECTS_SKIPPED is
                // returned and nothing is flagged.
                if (item.Labels.Count() != target.Labels.Count())
                {
                    ret = Interface.DUO_ERR_OBJECTS_SKIPPED;
                    break;
                }

                // Target members are copied to a list so they can be indexed in step with the
                // enumeration of item's members.
                List<XmlGxw3StructMember> prtargetLabels = target.Labels.ToList();

                int index = 0;

                foreach (var itemInternal in item.Labels)
                {
                    // Members are compared by position on name and then data type, so the same
                    // members in another order count as different; A:INT,B:BOOL against
                    // A:INT,B:WORD fails at index 1 on the data type.
                    if (itemInternal.Name != prtargetLabels[index].Name)
                    {
                        ret = Interface.DUO_ERR_OBJECTS_SKIPPED;
                        break;
                    }
                    var checkType = itemInternal.DataType.Equals(prtargetLabels[index].DataType);

                    if (!checkType)
                    {
                        ret = Interface.DUO_ERR_OBJECTS_SKIPPED;
                        break;
                    }

                    index++;
                }

                if (ret != Interface.DUO_ERR_NONE)
                {
                    break;
                }

                // All members matched, so the merged structure is flagged through DeleteFlg before
                // ExtractStructDelete runs in ConfigureProject.
                item.DeleteFlg = true;

                // Only the first structure with the target's name is examined; any later one with
                // the same name is left untouched.
                break;

            }

            // Either DUO_ERR_NONE, with or without a flag set, or DUO_ERR_OBJECTS_SKIPPED after a
            // mismatch.
            return ret;
        }

        /// <summary>
        /// Xmlによって作成されたプロジェクトを読み込む時の割付領域の解消を行う場合は
        /// 空の定義ファイルが必要なのでそれを参照するためにDB（パスリストファイル）
        /// に対して経路情報を渡している
        /// </summary>
        /// <param name="EmptyXmlString">空のXML形式文字列</param>
        /// <returns>処理結果</returns>
        private int GetXmlEmptyProject(out string EmptyXmlString)
        {
            // Runs inside the second parallel branch of ConfigureProject and reports lookup
            // failures through its return code; a read error still throws, which reaches
            // ConfigureProject as an AggregateException.
            int ret = Interface.DUO_ERR_NONE;
            // Set to empty first so the out parameter has a value on every early return.
            EmptyXmlString = string.Empty;

            // プロジェクトパスリストを取得
            List<PlcProjectInfo> plcProjList = null;
            // Every failed step, from a missing list to a nonexistent file, returns
            // DUO_ERR_GET_PROJECTLIST_FAILED.
            if (!TryLoadTemplateProjPathList("plcProjPathListGXW3.xml", out plcProjList))
            {
                return Interface.DUO_ERR_GET_PROJECTLIST_FAILED;
            }

            // EmptyXml is matched case-insensitively against PlcName, in the same list as the PLC
            // and dummy project entries.
            var index = plcProjList.FindIndex(x => x.PlcName.Equals(EmptyXml, StringComparison.OrdinalIgnoreCase));

            if (index < 0)
            {
                return Interface.DUO_ERR_GET_PROJECTLIST_FAILED;
            }

            // A blank path in the matched entry counts as a missing entry.
            string emptyXmlPath = plcProjList[index].ProjectPath;
            if (string.IsNullOrWhiteSpace(emptyXmlPath))
            {
                return Interface.DUO_ERR_GET_PROJECTLIST_FAILED;           
            }

            // プロジェクトテンプレートパスが相対パスの場合は絶対パスに変換
            if (Path.IsPathRooted(emptyXmlPath) == false)
            {
                // A relative path is resolved against the directory of the executing assembly.
                Uri dllDir = new Uri(Assembly.GetExecutingAssembly().CodeBase);
                string rootDir = Path.GetDirectoryName(dllDir.LocalPath);
                emptyXmlPath = Path.Combine(rootDir, emptyXmlPath);
            }
            // The file must exist after resolution; otherwise no skeleton is read and merging does
            // not start.
            if (!File.Exists(emptyXmlPath))
            {
                return Interface.DUO_ERR_GET_PROJECTLIST_FAILED;
            }

            
            // The skeleton file is read as UTF-16, the same encoding as the XML exchanged with the
            // controller.
            using (var sr = new System.IO.StreamReader(emptyXmlPath, System.Text.Encoding.GetEncoding("Unicode")))
            {
                EmptyXmlString = sr.ReadToEnd();
            }


            return ret;
        }

        /// <summary>
        /// PLC型名が冗長モードかどうかをチェックする
        /// </summary>
        /// <param name="plcInfo">当該情報</param>
        /// <returns>冗長モードならtrue</returns>
        private bool checkModeRedundant(PlcInfo plcInfo)
        {
            // False unless the display name carries the redundant suffix.
            bool ret = false;
            // The test uses the display Name with a case-sensitive EndsWith: R08P(Redundant) gives
            // true, R08P and r08p(redundant) give false.
            if (plcInfo.Name.EndsWith(RedundantMark))
            {
                //冗長モードの場合は真
                ret = true;
            }

            return ret;

        }

        #endregion

    }

}
