/*
 * Drives GXW2 projects, workspaces and their label file through the EZDuo controller objects, and
 * returns every outcome as an int code where 0 means success. Most operations create their own
 * EZDuoApplication and wrap it in controllers disposed by using blocks. They release it with
 * Marshal.FinalReleaseComObject when it is a COM object, and turn any exception into
 * ResultErrorUnexpected. Inside, each operation validates its arguments in order, opens or
 * contacts the target, does its work, and closes the target in a finally block; a close error
 * replaces only a success. ConfigureProject is the main path: it builds a merged template project
 * from per-equipment XML, runs that in parallel with DeleteProject, CleanupLabels and
 * CreateNewProject, removes SD-commented objects, and imports the merged XML. Template project
 * paths come from plcProjPathList.xml beside the assembly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using EZSocketDuoLogIF;

namespace EZSocketDuo
{
    /// <summary>
    /// Holds no instance fields, only constants. Every method builds what it needs from its
    /// arguments and the files it reads, so calls share no state through the object and need no
    /// particular order. Callers compare the returned code against the ResultError constants below
    /// and against DuoReturnCodeBase codes passed through from the controllers.
    /// </summary>
    public class Gxw2Manager : EZSocketDuoBase
    {
        #region 定数
        /// <summary>
        /// GXW2のサポートバージョン
        /// </summary>
        public const int SupportVersion = 6;
        /// <summary>
        /// 正常終了
        /// </summary>
        public const int ResultSuccess = 0;          // [SC] 正常終了
        /// <summary>
        /// プロジェクトが開いていない
        /// </summary>
        public const int ResultErrorProjectNotOpen = 1;          // [SC] プロジェクトが開いていない
        /// <summary>
        /// GXW2が応答無し
        /// </summary>
        public const int ResultErrorGXW2DoesNotAnswer = 2;          // [**] GXW2が応答無し
        /// <summary>
        /// GXW2がビジー
        /// </summary>
        public const int ResultErrorGXW2Busy = 3;          // [**] GXW2がビジー
        /// <summary>
        /// パラメータ1が不正
        /// </summary>
        public const int ResultErrorParameter1Invalid = 4;          // [SC] パラメータ1が不正
        /// <summary>
        /// パラメータ2が不正
        /// </summary>
        public const int ResultErrorParameter2Invalid = 5;          // [SC] パラメータ2が不正
        /// <summary>
        /// パラメータ3が不正
        /// </summary>
        public const int ResultErrorParameter3Invalid = 6;          // [SC] パラメータ3が不正
        /// <summary>
        /// パラメータ4が不正
        /// </summary>
        public const int ResultErrorParameter4Invalid = 7;          // [SC] パラメータ4が不正
        /// <summary>
        /// パラメータ5が不正
        /// </summary>
        public const int ResultErrorParameter5Invalid = 8;          // [SC] パラメータ5が不正
        /// <summary>
        /// パラメータ6が不正
        /// </summary>
        public const int ResultErrorParameter6Invalid = 9;          // [SC] パラメータ6が不正
        /// <summary>
        /// パラメータ7が不正
        /// </summary>
        public const int ResultErrorParameter7Invalid = 10;          // [SC] パラメータ7が不正
        /// <summary>
        /// パラメータ8が不正
        /// </summary>
        public const int ResultErrorParameter8Invalid = 11;          // [SC] パラメータ8が不正
        /// <summary>
        /// パラメータ9が不正
        /// </summary>
        public const int ResultErrorParameter9Invalid = 12;          // [SC] パラメータ9が不正
        /// <summary>
        /// パスが不正
        /// </summary>
        public const int ResultErrorPathInvalid = 13;          // [SC] パスが不正
        /// <summary>
        /// CallIDが不正
        /// </summary>
        public const int ResultErrorCallIdInvalid = 14;          // [SC] CallIDが不正
        /// <summary>
        /// エラー:プロジェクト不一致
        /// </summary>
        public const int ResultErrorProjectMismatch = 15;          // [**] エラー:プロジェクト不一致
        /// <summary>
        /// エラー:アクセス権限で拒否
        /// </summary>
        public const int ResultErrorAccessDenied = 16;          // [**] エラー:アクセス権限で拒否
        /// <summary>
        /// エラー:内部エラー
        /// </summary>
        public const int ResultErrorInternal = 17;          // [**] エラー:内部エラー
        /// <summary>
        /// エラー:クライアント内部エラー
        /// </summary>
        public const int ResultErrorClient = 18;          // [**] エラー:クライアント内部エラー
        /// <summary>
        /// エラー:テンプレート・プロジェクトが無い
        /// </summary>
        public const int ResultErrorNotFoundTemplateProject = 24;          // [**] エラー:テンプレート・プロジェクトが無い
        /// <summary>
        /// エラー:プロジェクトが開かれている
        /// </summary>
        public const int ResultErrorProjectAlreadyOpened = 44;          // [SC] エラー:プロジェクトが開かれている
        /// <summary>
        /// エラー:EZSocketDuoCOMのバージョンが古い
        /// </summary>
        public const int ResultErrorEZSocketDuoCOM = 19;          // [SC] エラー:EZSocketDuoCOMのバージョンが古い
        /// <summary>
        /// エラー:GXW2のバージョンが古い
        /// </summary>
        public const int ResultErrorGxw2IsOld = -2;          // エラー:GXW2のバージョンが古い
        /// <summary>
        /// エラー:プロジェクトのオーバーフロー
        /// </summary>
        public const int ResultErrorOverMaxObjectSize = 49;          // [SC] エラー:プロジェクトのオーバーフロー
        /// <summary>
        /// エラー:ラベル名の最大を超えている
        /// </summary>
        public const int ResultErrorOverMaxLabelSize = 48;          // [SC] エラー:ラベル名の最大を超えている
        /// <summary>
        /// 非対応の国語を含んでいる
        /// </summary>
        public const int ResultErrorNotSupportedLangage = 50;          // エラー:非対応の国語を含んでいる
        /// <summary>
        /// エラー:システムラベルの最大を超えている
        /// </summary>
        public const int ResultErrorSystemlabel = 51;          // [**] エラー:システムラベルの最大を超えている
        /// <summary>
        /// 異常例外
        /// </summary>
        public const int ResultErrorUnexpected = -1;          // [SC] 異常例外

        /// <summary>
        /// タイムアウト値(sec)
        /// </summary>
        private const int TimeOut = 30;

        private const int S_OK = 0;
        private const int S_FALSE = 1;

        /// <summary>
        /// 呼出し方式：通常
        /// </summary>
        private const int Gxw2CallShow = 0;
        /// <summary>
        /// 呼出し方式：最大化
        /// </summary>
        private const int Gxw2CallShowMax = 1;

        /// <summary>
        /// チェック処理かどうか
        /// </summary>
        private const long ChangePlcTypeDefaultCheck = 0;
        /// <summary>
        /// 同じタイプを変更可
        /// </summary>
        public const long ChangePlcSameTypeIgnore = 1;

        /// <summary>
        /// Upper limit on the project title passed to SaveAsProject in CreateNewProject. That
        /// method applies the limit after the fixed prefix is added, so the prefix counts toward
        /// it.
        /// </summary>
        private const int ProjectTitleMaxLength = 128;

        /// <summary>
        /// Template lookup key used by ConvertXmlToGxw2Project when the target .gxw file does not
        /// exist or is zero bytes long. In that case no PLC type can be read from the project, so
        /// this entry of plcProjPathList.xml chooses the template file.
        /// </summary>
        private const string DefaultPlcType = "Export";
        /// <summary>
        /// Key of the plcProjPathList.xml entry whose file GetXmlEmptyProject reads as text.
        /// ConfigureProject uses that text as the base document into which all template projects
        /// are merged.
        /// </summary>
        private const string EmptyXml = "EmptyXml";

        /// <summary>
        /// 添字配列を定義した配列の開始インデックスの最小値
        /// </summary>
        public const int MinIndexOfConyArray = 1;
        #endregion

        /// <summary>
        /// 新規プロジェクトを作成する
        /// </summary>
        /// <param name="projectInfo">プロジェクトを指定する</param>
        /// <param name="plcType">作成するCPUを指定する</param>
        /// <param name="title">プロジェクトのタイトルを指定する</param>
        /// <returns>成功したら、0</returns>
        internal int CreateNewProject(Gxw2Project projectInfo, string title, string plcType)
        {
            // Starts as success, and each validation branch or controller call overwrites it. The
            // first failing step decides the returned code because later steps run only while it
            // is still ResultSuccess.
            int result = ResultSuccess;
            // Declared outside the try so that the outer finally can release it even when a
            // constructor or a controller call throws.
            EZDuoApplication app = null;
            try
            {
                // Three controllers share this one application object. The project controller
                // opens and saves the template, the MSF controller handles the workspace, and the
                // system-label controller registers the project in the label file.
                app = new EZDuoApplication();
                using (EZDuoProjectController projController = new EZDuoProjectController(app))
                using (EZDuoMSFController msfController = new EZDuoMSFController(app, 2304u, false))
                using (EZDuoMSFSystemLabelController msfLabelController = new EZDuoMSFSystemLabelController(app, 2304u))
                {
                    // When both controllers failed to initialize, the MSF controller's
                    // InitializeResult is reported, because the conditional checks it first.
                    if (!msfController.IsInitialized || !msfLabelController.IsInitialized)
                    {
                        result = (!msfController.IsInitialized) ? msfController.InitializeResult : msfLabelController.InitializeResult;
                    }
                    else if (projectInfo == null || projectInfo.IsValid() == false)
                    {
                        result = ResultErrorParameter1Invalid;
                    }
                    else if (title == null)
                    {
                        result = ResultErrorParameter2Invalid;
                    }
                    else if (string.IsNullOrWhiteSpace(plcType))
                    {
                        result = ResultErrorParameter3Invalid;
                    }
                    else
                    {
                        // Looks up the caller's plcType among the known PLC types by display Name,
                        // ignoring case, so "abc" matches an entry named "ABC". Later steps then
                        // work with that entry's InternalName, which is what the template list and
                        // the workspace's CPUTypeName use.
                        GenericUtility gen = new GenericUtility();
                        List<PlcInfo> plcTypeList;
                        result = gen.GetPlcTypeList(out plcTypeList);
                        if (result == ResultSuccess)
                        {
                            int foundPlcIdx = plcTypeList.FindIndex(x => x.Name.Equals(plcType, StringComparison.OrdinalIgnoreCase));
                            if (foundPlcIdx < 0)
                            {
                                // An unknown PLC type is reported as a missing template here, not
                                // as ResultErrorPlcTypeInvalid as ChangePlcType reports it.
                                result = ResultErrorNotFoundTemplateProject;
                            }
                            else
                            {
                                string plcInternalType = plcTypeList[foundPlcIdx].InternalName;

                                List<PlcProjectInfo> plcProjList = null;
                                // Rereads plcProjPathList.xml on every call; a missing, unreadable
                                // or empty list makes the method fail before the workspace is
                                // touched.
                                if (!TryLoadTemplateProjPathList(out plcProjList))
                                {
                                    result = ResultErrorNotFoundTemplateProject;
                                }
                                else
                                {
                                    // Template entries are keyed by the internal PLC name, also
                                    // compared case-insensitively, so the display name given by
                                    // the caller never matches an entry directly.
                                    int foundIdx = plcProjList.FindIndex(x => x.PlcName.Equals(plcInternalType, StringComparison.OrdinalIgnoreCase));
                                    if (foundIdx < 0)
                                    {
                                        result = ResultErrorNotFoundTemplateProject;
                                    }
                                    else
                                    {
                                        string path = plcProjList[foundIdx].ProjectPath;
                                        if (string.IsNullOrWhiteSpace(path))
                                        {
                                            result = ResultErrorNotFoundTemplateProject;
                                        }
                                        else
                                        {
                                            // An existing workspace is accepted as well as a newly
                                            // created one, so a project can be added to a
                                            // workspace that already holds others.
                                            result = msfController.CreateWorkspace(projectInfo);
                                            if (result == ResultSuccess || result == DuoReturnCodeBase.ResultErrorAlreadyExist)
                                            {
                                                STOBJID wsId;
                                                // wsId is the handle used by the project-list and
                                                // save calls below. Once this succeeds, the finally
                                                // block further down closes the workspace whatever
                                                // happens next.
                                                result = msfController.OpenWorkspace(projectInfo, out wsId);
                                                if (result == ResultSuccess)
                                                {
                                                    try
                                                    {
                                                        ST_MSF_SERVICEMGR_PROJECTINFO[] projInfo;
                                                        // Lists only the projects of the GXW200 service
                                                        // class, since those are the only ones compared by
                                                        // name below. A null array is treated as an empty
                                                        // workspace.
                                                        result = msfController.GetProjectListByID(wsId, Interface.DUO_SERVICE_GXW200CLASS, out projInfo);
                                                        if (result == ResultSuccess)
                                                        {
                                                            List<ST_MSF_SERVICEMGR_PROJECTINFO> infoList = new List<ST_MSF_SERVICEMGR_PROJECTINFO>();
                                                            if (projInfo != null)
                                                            {
                                                                infoList.AddRange(projInfo);
                                                            }
                                                            // Project names are compared ignoring case, so a
                                                            // project "Line1" already in the workspace counts as
                                                            // the requested "LINE1" and no new project is
                                                            // created.
                                                            int projInfoIdx = infoList.FindIndex(x => x.ProjectName.Equals(projectInfo.ProjectName, StringComparison.OrdinalIgnoreCase));
                                                            if (0 <= projInfoIdx)
                                                            {
                                                                // An existing project with a different CPU type is
                                                                // switched to the requested one.
                                                                // ChangePlcSameTypeIgnore turns a same-type answer
                                                                // into success. An existing project with the same
                                                                // CPU type is left untouched, and the workspace is
                                                                // not saved.
                                                                if (infoList[projInfoIdx].CPUTypeName != plcInternalType)
                                                                {
                                                                    result = ChangePlcType(projectInfo, plcType, ChangePlcSameTypeIgnore);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // A relative template path is resolved against the
                                                                // directory of the executing assembly, taken from
                                                                // its CodeBase URI, not against the current
                                                                // directory.
                                                                if (!Path.IsPathRooted(path))
                                                                {
                                                                    Uri uri = new Uri(Assembly.GetExecutingAssembly().CodeBase);
                                                                    string fileDir = Path.GetDirectoryName(uri.LocalPath);
                                                                    path = Path.Combine(fileDir, path);
                                                                }

                                                                byte[] contactInfo;
                                                                bool isReadOnly = false;
                                                                // Opens the template project hidden. contactInfo is
                                                                // the handle that SaveAsProject and CloseProject
                                                                // must receive; isReadOnly is not used afterwards.
                                                                result = projController.OpenProject(path, EZDuoProjectController.GXW2CallMode.Hide, out contactInfo, out isReadOnly);
                                                                if (result == ResultSuccess)
                                                                {
                                                                    // Set only when both the SaveAs and the label
                                                                    // registration succeed. It decides whether the
                                                                    // workspace is saved after the template project has
                                                                    // been closed.
                                                                    bool projectCreated = false;
                                                                    try
                                                                    {
                                                                        // Prepends a fixed five-character prefix to the
                                                                        // title and cuts the result to ProjectTitleMaxLength
                                                                        // characters with Remove. For example, a
                                                                        // 125-character title gives 130 characters, and
                                                                        // Remove(128) keeps the first 128, dropping the
                                                                        // title's last two characters.
                                                                        string createTitle = string.Format("{0}{1}", "[!!];", title);
                                                                        if (createTitle.Length > ProjectTitleMaxLength)
                                                                        {
                                                                            createTitle = createTitle.Remove(ProjectTitleMaxLength);
                                                                        }
                                                                        // Saves the opened template under the name and
                                                                        // location given by projectInfo. The new project is
                                                                        // created from the template's content; the template
                                                                        // file itself is left as it was.
                                                                        result = projController.SaveAsProject(contactInfo, projectInfo, createTitle);
                                                                        if (result == ResultSuccess)
                                                                        {
                                                                            int mmsNum, projectId;
                                                                            // Opens the label file for the new project. A
                                                                            // projectId of 0 from OpenMMS makes the code
                                                                            // register the project name there with AddProject;
                                                                            // any other id is left as it is.
                                                                            result = msfLabelController.OpenMMS(projectInfo, out mmsNum, out projectId);
                                                                            if (result == ResultSuccess)
                                                                            {
                                                                                try
                                                                                {
                                                                                    if (projectId == 0)
                                                                                    {
                                                                                        result = msfLabelController.AddProject(mmsNum, projectInfo.ProjectName);
                                                                                    }
                                                                                    projectCreated = (result == ResultSuccess);
                                                                                }
                                                                                finally
                                                                                {
                                                                                    // Runs even when AddProject failed, so the label
                                                                                    // file is always closed once opened. When an earlier
                                                                                    // step already failed, that earlier code is kept and
                                                                                    // the close result is dropped.
                                                                                    int ret = msfLabelController.CloseMMS(mmsNum, 2304u);
                                                                                    if (result == ResultSuccess && ret != ResultSuccess)
                                                                                    {
                                                                                        // プロジェクト作成成功時にプロジェクトラベルの保存に失敗したらエラーとする
                                                                                        result = ret;
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                    finally
                                                                    {
                                                                        // Closes the hidden template instance even when
                                                                        // SaveAsProject or the label steps failed, so no
                                                                        // hidden GXW2 project is left open by this method.
                                                                        int ret = projController.CloseProject(contactInfo, EZDuoProjectController.GXW2CloseOption.OnlyHidden);
                                                                        if (result == ResultSuccess && ret != ResultSuccess)
                                                                        {
                                                                            result = ret;
                                                                        }
                                                                    }

                                                                    // The workspace is saved only after the project has
                                                                    // been created, its label registered and the
                                                                    // template closed, and the save result becomes the
                                                                    // method's result.
                                                                    if (projectCreated)
                                                                    {
                                                                        result = msfController.SaveWorkspace(wsId);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                    finally
                                                    {
                                                        // Closing the workspace is the last step inside the
                                                        // opened workspace and runs on every path after
                                                        // OpenWorkspace succeeded.
                                                        int ret = msfController.CloseWorkspace(wsId);
                                                        if (result == ResultSuccess && ret != ResultSuccess)
                                                        {
                                                            result = ret;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any exception from the controllers, file paths or URI handling ends here, and
                // the detail is dropped, because this method writes no log.
                result = ResultErrorUnexpected;
            }
            finally
            {
                // Releases the application object only when it really is a COM object, and then
                // drops every reference the runtime holds to it at once.
                if (app != null && Marshal.IsComObject(app))
                {
                    Marshal.FinalReleaseComObject(app);
                }
            }

            return result;
        }

        /// <summary>
        /// プロジェクトを構築する
        /// </summary>
        /// <param name="projectInfo">プロジェクト情報</param>
        /// <param name="templateList">設備テンプレート情報リスト</param>
        /// <param name="unitList">設備情報リスト</param>
        /// <param name="title">プロジェクトのタイトルを指定する</param>
        /// <param name="plcType">作成するCPUを指定する</param>
        /// <param name="regenerate">再生成を行うか</param>
        /// <returns>成功したなら、0</returns>
        public int ConfigureProject(Gxw2Project projectInfo, List<EquipmentTemplate> templateList, List<Unit> unitList, string title, string plcType, bool regenerate)
        {
            // Logs method entry and all input arguments; EndMethod at the end logs the final code,
            // including validation failures.
            Logger.StartMethod();
            Logger.OutputArguments("In", projectInfo, templateList, unitList, title, plcType, regenerate);

            int result = ResultSuccess;
            EZDuoApplication app = null;
            try
            {
                app = new EZDuoApplication();
                using (EZDuoProjectController projController = new EZDuoProjectController(app))
                using (EZDuoObjectController objController = new EZDuoObjectController(app))
                {
                    int callIfVersion = 0;
                    // Asks GXW2 for its call interface version first. If that call itself fails,
                    // the empty branch keeps its code as the result, and the remaining checks are
                    // skipped.
                    result = projController.GetGXW2CallInterfaceVersion(out callIfVersion);
                    if (result != ResultSuccess)
                    {
                    }
                    else if (callIfVersion < SupportVersion)
                    {
                        // Any interface version below SupportVersion (6) is rejected with -2
                        // before any argument is examined.
                        result = ResultErrorGxw2IsOld;
                    }
                    else if (projectInfo == null || projectInfo.IsValid() == false)
                    {
                        result = ResultErrorParameter1Invalid;
                    }
                    else if (templateList == null || templateList.Count <= 0)
                    {
                        result = ResultErrorParameter2Invalid;
                    }
                    else if (unitList == null || unitList.Count <= 0)
                    {
                        result = ResultErrorParameter3Invalid;
                    }
                    else if (title == null)
                    {
                        result = ResultErrorParameter4Invalid;
                    }
                    else if (string.IsNullOrWhiteSpace(plcType))
                    {
                        result = ResultErrorParameter5Invalid;
                    }
                    else
                    {
                        int openCount;
                        // A project that is not open is a normal case here, so
                        // ResultErrorProjectNotOpen counts as success. The method refuses to work
                        // on a project that any GXW2 instance already has open, reported by an
                        // openCount above 0.
                        result = projController.IsProjectOpen(projectInfo, out openCount);
                        if ((result == ResultSuccess) || (result == ResultErrorProjectNotOpen))
                        {
                            if (0 < openCount)
                            {
                                result = ResultErrorProjectAlreadyOpened;
                            }
                            else
                            {
                                // These three locals are written by the two parallel delegates
                                // below and read only after Parallel.Invoke returns. Each delegate
                                // writes a different variable, so neither overwrites the other's
                                // result.
                                int ret1 = ResultSuccess;
                                int ret2 = ResultSuccess;
                                TemplateProject margeProj = null;

                                // Runs project creation and template merging side by side and
                                // blocks until both have finished. An exception thrown in either
                                // delegate reaches the outer catch and becomes
                                // ResultErrorUnexpected.
                                System.Threading.Tasks.Parallel.Invoke(
                                    () => { // Create Project
                                        // On regenerate, the existing project is deleted first.
                                        // The not-found codes for workspace home, workspace and
                                        // project are tolerated, so regenerating a project that
                                        // does not exist yet still proceeds to creation.
                                        if (regenerate)
                                        {
                                            ret1 = DeleteProject(projectInfo);
                                            if (ret1 != ResultSuccess && ret1 != DuoReturnCodeBase.ResultErrorNotFoundWorkspaceHome
                                                && ret1 != DuoReturnCodeBase.ResultErrorNotFoundWorkspace && ret1 != DuoReturnCodeBase.ResultErrorNotFoundProject)
                                                return; // エラー

                                            // Labels are cleaned only when a project was actually
                                            // deleted; when nothing was found, the label file is
                                            // left alone.
                                            if (ret1 == ResultSuccess)
                                            {
                                                ret1 = CleanupLabels(projectInfo);
                                                if (ret1 != ResultSuccess)
                                                    return;
                                            }
                                        }

                                        // Creates the project from the PLC-type template. When the
                                        // project already exists, the controller's SaveAs reports
                                        // "already exists" and that is accepted, so reconfiguring
                                        // keeps the existing project and its content.
                                        ret1 = CreateNewProject(projectInfo, title, plcType);
                                        if (ret1 != ResultSuccess && ret1 != DuoReturnCodeBase.ResultErrorProjectSaveAsAlreadyExists)
                                            return; // エラー

                                        // Normalizes the accepted "already exists" code to success
                                        // so the check after Parallel.Invoke sees only real
                                        // failures in ret1.
                                        ret1 = ResultSuccess;
                                        return;
                                    },
                                    () => { // Create TemplateProject
                                        Dictionary<string, TemplateProject> templateProjects = null;
                                        // Builds one template project per equipment name. A
                                        // failure there, such as a duplicate equipment name, is
                                        // reported as ResultErrorUnexpected without further
                                        // detail.
                                        if (! TryCreateTemplateProjects(templateList, out templateProjects))
                                        {
                                            ret2 = ResultErrorUnexpected;
                                            return;
                                        }

                                        // Stops at the first template that reports an unsupported
                                        // language; one such template rejects the whole
                                        // configuration before any equipment data is applied.
                                        bool notSupportLangage = false;
                                        foreach (KeyValuePair<string, TemplateProject> entry in templateProjects)
                                        {
                                            TemplateProject templateProject = entry.Value;
                                            notSupportLangage = templateProject.IsNotSupportedLangage();
                                            if (notSupportLangage)
                                                break;
                                        }
                                        if (notSupportLangage)
                                        {
                                            ret2 = ResultErrorNotSupportedLangage;
                                            return;
                                        }

                                        // Applies every unit's equipment data to the template
                                        // registered under that equipment's name, in parallel over
                                        // units and equipment. An equipment name with no template
                                        // entry makes the dictionary indexer throw, which ends in
                                        // the outer catch as ResultErrorUnexpected.
                                        Parallel.ForEach(unitList, (unit) =>
                                        {
                                            Parallel.ForEach(unit.EquipmentList, (equip) =>
                                            {
                                                TemplateProject templateProject = templateProjects[equip.Name];
                                                templateProject.ApplyEquipmentInfo(unit.Name, equip);
                                            });
                                        });

                                        // The empty-project XML read by GetXmlEmptyProject is the
                                        // base document of the merge; if it cannot be found, ret2
                                        // carries ResultErrorNotFoundTemplateProject.
                                        TemplateProject emptyXmlTemplateProject = new TemplateProject();
                                        string EmptyXmlString = "";
                                        ret2 = GetXmlEmptyProject(out EmptyXmlString);
                                        if (ret2 != ResultSuccess)
                                            return; // エラー

                                        emptyXmlTemplateProject.LoadXml(EmptyXmlString);
                                        List<TemplateProject> templateProjectList = new List<TemplateProject>(templateProjects.Values);
                                        // Merges all per-equipment templates into the empty base
                                        // and then marks the result with SD marks. The SD comments
                                        // written here are what later runs of this method, and
                                        // CleanupLabels, use to recognize generated content.
                                        margeProj = TemplateProject.Marge(emptyXmlTemplateProject, templateProjectList);
                                        margeProj.AddSDMarks();

                                        // The size checks run on the merged project, after the
                                        // marks are added, so they see what would actually be
                                        // imported.
                                        if (margeProj.IsObjectNameOver() == true)
                                        {
                                            ret2 = ResultErrorOverMaxObjectSize;
                                            return;
                                        }

                                        if (margeProj.IsLabelNameOver() == true)
                                        {
                                            ret2 = ResultErrorOverMaxLabelSize;
                                            return;
                                        }

                                        // Adds the automatically generated program last, after the
                                        // size checks have passed.
                                        margeProj.AddAutoGenerationProgram();
                                        return;
                                    });

                                // When both branches failed, the project-side code in ret1 is
                                // returned and ret2 is dropped.
                                if (ret1 != ResultSuccess || ret2 != ResultSuccess)
                                {
                                    result = (ret1 != ResultSuccess) ? ret1 : ret2;
                                }
                                else
                                {
                                    bool isReadOnly = false;
                                    // openedExclusive is overwritten by ContactProject. Whether
                                    // the project is closed at the end depends on the value it
                                    // returns there.
                                    bool openedExclusive = true;

                                    byte[] contactInfo;
                                    // Contacts the project created above; contactInfo is the
                                    // handle for every export, delete, import and save call in
                                    // this block.
                                    result = projController.ContactProject(projectInfo, out contactInfo, out isReadOnly, out openedExclusive);
                                    if (result == ResultSuccess)
                                    {
                                        try
                                        {
                                            // Exports the current project content to a temporary
                                            // file and loads it as XmlGxw2Project, so this run can
                                            // find the objects that earlier runs added. The
                                            // temporary file is deleted at once, and a failed
                                            // delete is ignored.
                                            string tmpPath = GenericUtility.GetTmpFilePath();

                                            result = projController.ExportXml(contactInfo, tmpPath);

                                            XmlGxw2Project existProj = null;
                                            if (result == ResultSuccess)
                                            {
                                                existProj = new XmlGxw2Project();
                                                existProj.Load(tmpPath);
                                                try { File.Delete(tmpPath); } catch { }

                                                // Deletes every global label list whose comment is
                                                // an SD comment. Deletion stops at the first
                                                // failure, and that code becomes the result.
                                                List<XmlGxw2GlobalLabelList> globalList = new List<XmlGxw2GlobalLabelList> (existProj.GlobalLabel);
                                                foreach(var global in globalList.FindAll(x => TemplateProject.IsSDComment(x.Comment)))
                                                {
                                                    result = objController.DeleteGlobalLabelList(contactInfo, global.DataName);
                                                    if (result != ResultSuccess)
                                                        break;
                                                }
                                            }

                                            if (result == ResultSuccess)
                                            {
                                                // A resource with an SD comment is deleted whole,
                                                // and continue skips its tasks. For any other
                                                // resource, only its SD-commented tasks are deleted.
                                                // The first failed deletion ends both loops.
                                                List<XmlGxw2Project.ProgramFile> programSetting = existProj.GetProgramSetting();
                                                foreach (var resource in programSetting)
                                                {
                                                    if (TemplateProject.IsSDComment(resource.Comment))
                                                    {
                                                        result = objController.DeleteResource(contactInfo, resource.Name);
                                                        if (result == ResultSuccess)
                                                            continue;

                                                        break;
                                                    }

                                                    foreach (var task in resource.Tasks)
                                                    {
                                                        if (TemplateProject.IsSDComment(task.Comment))
                                                        {
                                                            result = objController.DeleteTask(contactInfo, resource.Name, task.Name);
                                                            if (result != ResultSuccess)
                                                                break;
                                                        }
                                                    }

                                                    if (result != ResultSuccess)
                                                        break;
                                                }
                                            }

                                            if (result == ResultSuccess)
                                            {
                                                // Programs, functions and function blocks are
                                                // gathered into one list, and every one carrying an
                                                // SD comment is deleted through DeletePOU.
                                                List<XmlGxw2Pou> pouList = new List<XmlGxw2Pou>();
                                                pouList.AddRange(existProj.Programs);
                                                pouList.AddRange(existProj.Functions);
                                                pouList.AddRange(existProj.FunctionBlocks);
                                                foreach (var pou in pouList.FindAll(x => TemplateProject.IsSDComment(x.Comment)))
                                                {
                                                    result = objController.DeletePOU(contactInfo, pou.Name);
                                                    if (result != ResultSuccess)
                                                        break;
                                                }
                                            }

                                            if (result == ResultSuccess)
                                            {
                                                // Structures with an SD comment are deleted. When
                                                // GXW2 refuses with ResultErrorSystemlabel,
                                                // SetDeleteFlgSDT instead flags the same structure
                                                // in the merged project, and deletion continues only
                                                // if the layouts match. Any other failure stops the
                                                // loop.
                                                List<XmlGxw2Struct> existSDTList = new List<XmlGxw2Struct>(existProj.StructData);
                                                foreach (var sdt in existSDTList.FindAll(x => TemplateProject.IsSDComment(x.Comment)))
                                                {
                                                    result = objController.DeleteSDT(contactInfo, sdt.DataName);
                                                    if (result != ResultSuccess)
                                                    {
                                                        if (ResultErrorSystemlabel == result)
                                                        {
                                                            result = SetDeleteFlgSDT(margeProj.StructData, sdt);
                                                            if (result != ResultSuccess)
                                                                break;
                                                        }
                                                        else
                                                            break;
                                                    }
                                                }
                                            }

                                            if (result == ResultSuccess)
                                            {
                                                // SD-commented user libraries are uninstalled last
                                                // among the removals, after the structures.
                                                List<XmlGxw2UserLibrary> uLiblist = new List<XmlGxw2UserLibrary>(existProj.UserLibraries);
                                                foreach (var uLib in uLiblist.FindAll(x => TemplateProject.IsSDComment(x.Comment)))
                                                {
                                                    result = objController.UninstallUserLibrary(contactInfo, uLib.LibraryName);
                                                    if (result != ResultSuccess)
                                                        break;
                                                }
                                            }

                                            if (result == ResultSuccess)
                                            {
                                                // Applies the delete flags set by SetDeleteFlgSDT
                                                // before saving, then imports the merged file into
                                                // the contacted project. The temporary file is
                                                // removed whatever the import returned.
                                                margeProj.ExtractStructDelete();
                                                string margedPath = GenericUtility.GetTmpFilePath();
                                                margeProj.Save(margedPath);

                                                result = projController.ImportXml(contactInfo, margedPath);
                                                try { File.Delete(margedPath); } catch { }
                                            }

                                            if (result == ResultSuccess)
                                            {
                                                // The project is saved only when every removal and
                                                // the import succeeded, so a failure leaves the
                                                // changes unsaved in the GXW2 instance.
                                                result = projController.SaveProject(contactInfo);
                                            }
                                        }
                                        finally
                                        {
                                            // Closes only a project this call had exclusively;
                                            // otherwise it is left open for whoever else holds it.
                                            if (openedExclusive)
                                            {
                                                int ret = projController.CloseProject(contactInfo, EZDuoProjectController.GXW2CloseOption.OnlyHidden);
                                                if (result == ResultSuccess && ret != ResultSuccess)
                                                    result = ret;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the exception before mapping it to ResultErrorUnexpected.
                Logger.OutputFailLog(ex);
                result = ResultErrorUnexpected;
            }
            finally
            {
                if (app != null && Marshal.IsComObject(app))
                {
                    Marshal.FinalReleaseComObject(app);
                }
            }

            Logger.EndMethod(result);
            return result;
        }

        /// <summary>
        /// プロジェクトを表示する
        /// </summary>
        /// <param name="projectInfo">プロジェクトを指定する</param>
        /// <returns>成功したら、0</returns>
        internal int ShowProject(Gxw2Project projectInfo)
        {
            Logger.StartMethod();
            Logger.OutputArguments("In", projectInfo);

            int result = ResultSuccess;
            EZDuoApplication app = null;
            try
            {
                app = new EZDuoApplication();
                using (EZDuoProjectController projController = new EZDuoProjectController(app))
                {
                    int callIfVersion = 0;
                    // Checks the GXW2 call interface version exactly as ConfigureProject does
                    // before touching the project.
                    result = projController.GetGXW2CallInterfaceVersion(out callIfVersion);
                    if (result != ResultSuccess)
                    {
                    }
                    else if (callIfVersion < SupportVersion)
                    {
                        result = ResultErrorGxw2IsOld;
                    }
                    else if (projectInfo == null || projectInfo.IsValid() == false)
                    {
                        result = ResultErrorParameter1Invalid;
                    }
                    else
                    {
                        int openCount;
                        // Decides between opening and attaching. A project not yet open is opened
                        // visibly in SilentMax mode; an open one is attached to and brought to
                        // view with ShowProject. Neither path closes the project, so it stays open
                        // in GXW2 afterwards.
                        result = projController.IsProjectOpen(projectInfo, out openCount);
                        if ((result == ResultSuccess) || (result == ResultErrorProjectNotOpen))
                        {
                            byte[] contactInfo;
                            bool isReadOnly = false;
                            if (openCount <= 0)
                            {
                                result = projController.OpenProject(projectInfo, EZDuoProjectController.GXW2CallMode.SilentMax, out contactInfo, out isReadOnly);
                            }
                            else
                            {
                                result = projController.AttachProject(projectInfo, out contactInfo, out isReadOnly);
                                if (result == ResultSuccess)
                                {
                                    result = projController.ShowProject(contactInfo);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.OutputFailLog(ex);
                result = ResultErrorUnexpected;
            }
            finally
            {
                if (app != null && Marshal.IsComObject(app))
                {
                    Marshal.FinalReleaseComObject(app);
                }
            }

            Logger.EndMethod(result);
            return result;
        }

        /// <summary>
        /// CPU型式を変更する
        /// </summary>
        /// <param name="projectInfo">プロジェクトを指定する</param>
        /// <param name="plcType">作成するCPUを指定する</param>
        /// <param name="changePlcFlags">フラグ(0=同じCPU型式はエラー、1=同じCPU型式は無視)</param>
        /// <returns>成功したら、0</returns>
        internal int ChangePlcType(Gxw2Project projectInfo, string plcType, long changePlcFlags = ChangePlcTypeDefaultCheck)
        {
            // Has no Logger calls and no interface version check, unlike the public methods.
            // CreateNewProject calls it for an existing project whose CPU type differs.
            int result = ResultSuccess;
            EZDuoApplication app = null;
            try
            {
                app = new EZDuoApplication();
                using (EZDuoProjectController projController = new EZDuoProjectController(app))
                {
                    if (projectInfo == null || projectInfo.IsValid() == false)
                    {
                        result = ResultErrorParameter1Invalid;
                    }
                    else if (string.IsNullOrWhiteSpace(plcType))
                    {
                        result = ResultErrorParameter2Invalid;
                    }
                    else
                    {
                        GenericUtility gen = new GenericUtility();
                        List<PlcInfo> plcTypeList;
                        result = gen.GetPlcTypeList(out plcTypeList);
                        if (result == ResultSuccess)
                        {
                            // Matches plcType against display names ignoring case, then passes the
                            // internal name to GXW2; an unknown name returns
                            // ResultErrorPlcTypeInvalid.
                            int foundIdx = plcTypeList.FindIndex(x => x.Name.Equals(plcType, StringComparison.OrdinalIgnoreCase));
                            if (foundIdx == -1)
                            {
                                result = DuoReturnCodeBase.ResultErrorPlcTypeInvalid;
                            }
                            else
                            {
                                string plcInternalType = plcTypeList[foundIdx].InternalName;
                                bool isReadOnly = false;
                                bool saveNow = true;

                                byte[] contactInfo;
                                // saveNow receives ContactProject's last output. When it is true,
                                // the project is saved after a successful change and closed in the
                                // finally block; when it is false, it is neither saved nor closed.
                                result = projController.ContactProject(projectInfo, out contactInfo, out isReadOnly, out saveNow);
                                if (result == ResultSuccess)
                                {
                                    try
                                    {
                                        // Both success and the same-CPU code share the case body
                                        // below. Any other code leaves the switch unchanged and is
                                        // returned as it is, after the optional close.
                                        result = projController.ChangePlcType(contactInfo, plcInternalType);
                                        switch (result)
                                        {
                                            // 正常終了
                                            case ResultSuccess:

                                                // 同じCPU型式の場合
                                            case DuoReturnCodeBase.ResultErrorPlcTypeChangeSamePlc:

                                                // For the same-CPU code, bit ChangePlcSameTypeIgnore
                                                // of the flags decides the result. With flags 1, 1 &
                                                // 1 = 1 > 0 gives success; with the default 0 the
                                                // error is returned. Either way nothing is saved.
                                                if (result == DuoReturnCodeBase.ResultErrorPlcTypeChangeSamePlc)
                                                {
                                                    if ((changePlcFlags & ChangePlcSameTypeIgnore) > 0)
                                                    {
                                                        result = ResultSuccess;
                                                    }
                                                    break;
                                                }

                                                // 自分だけがオープンしていたら、保存する
                                                if (saveNow)
                                                {
                                                    result = projController.SaveProject(contactInfo);
                                                }
                                                break;
                                        }
                                    }
                                    finally
                                    {
                                        // The close mirrors the save condition, and its error
                                        // replaces only a success.
                                        if (saveNow)
                                        {
                                            int ret = projController.CloseProject(contactInfo, EZDuoProjectController.GXW2CloseOption.OnlyHidden);
                                            if (result == ResultSuccess && ret != ResultSuccess)
                                                result = ret;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                result = ResultErrorUnexpected;
            }
            finally
            {
                if (app != null && Marshal.IsComObject(app))
                {
                    Marshal.FinalReleaseComObject(app);
                }
            }

            return result;
        }

        /// <summary>
        /// ワークスペースを複製する
        /// </summary>
        /// <param name="workspaceInfoSrc">コピー元</param>
        /// <param name="workspaceInfoDest">コピー先</param>
        /// <returns>成功したら0</returns>
        internal int CopyWorkspace(Gxw2Workspace workspaceInfoSrc, Gxw2Workspace workspaceInfoDest)
        {
            int result = ResultSuccess;
            EZDuoApplication app = null;
            try
            {
                app = new EZDuoApplication();
                // Uses the same MSF controller setup as the other workspace operations.
                // Initialization is checked before the arguments, so a failed controller is
                // reported even for invalid arguments.
                using (EZDuoMSFController msfController = new EZDuoMSFController(app, 2304u, true))
                {
                    if (!msfController.IsInitialized)
                    {
                        result = msfController.InitializeResult;
                    }
                    else if (workspaceInfoSrc == null || workspaceInfoSrc.IsValid() == false)
                    {
                        result = ResultErrorParameter1Invalid;
                    }
                    else if (workspaceInfoDest == null || workspaceInfoDest.IsValid() == false)
                    {
                        result = ResultErrorParameter2Invalid;
                    }
                    else if (string.Compare(workspaceInfoSrc.GetPath(), workspaceInfoDest.GetPath(), StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        result = ResultErrorPathInvalid;
                    }
                    else
                    {
                        STOBJID wsId;
                        result = msfController.OpenWorkspace(workspaceInfoSrc, out wsId, true);
                        if (result == ResultSuccess)
                        {
                            try
                            {
                                ST_MSF_SERVICEMGR_PROJECTINFO[] projInfo;
                                // Lists the GXW200-class projects of the source workspace to
                                // decide which ones are carried into the copy.
                                result = msfController.GetProjectListByID(wsId, Interface.DUO_SERVICE_GXW200CLASS, out projInfo);
                                if (result == ResultSuccess)
                                {
                                    List<ST_MSF_SERVICEMGR_PROJECT_STATUS> copyInfo = new List<ST_MSF_SERVICEMGR_PROJECT_STATUS>();
                                    if (projInfo != null && projInfo.Length > 0)
                                    {
                                        GenericUtility gen = new GenericUtility();
                                        List<PlcInfo> plcList;
                                        result = gen.GetPlcTypeList(out plcList);
                                        if (result == ResultSuccess)
                                        {
                                            // Keeps only projects whose CPUTypeName matches a
                                            // known PLC internal name exactly, with case counted,
                                            // unlike the case-insensitive matches elsewhere.
                                            // Projects with an unknown CPU type are left out of
                                            // the copy.
                                            for (int j = 0; j < projInfo.Length; j++)
                                            {
                                                string plcName = projInfo[j].CPUTypeName;
                                                int foundIdx = plcList.FindIndex(x => x.InternalName.Equals(plcName, StringComparison.Ordinal));
                                                if (foundIdx >= 0)
                                                {
                                                    // Copies only package type, id and name into the
                                                    // status entry that SaveAsWorkspace receives; all
                                                    // other fields keep their default values.
                                                    ST_MSF_SERVICEMGR_PROJECT_STATUS projStats = default(ST_MSF_SERVICEMGR_PROJECT_STATUS);
                                                    projStats.PackageType = projInfo[j].PackageType;
                                                    projStats.ProjectID = projInfo[j].ProjectID;
                                                    projStats.ProjectName = projInfo[j].ProjectName;
                                                    copyInfo.Add(projStats);
                                                }
                                            }
                                        }
                                    }

                                    if (result == ResultSuccess)
                                    {
                                        // Runs even when the source has no projects, in which case
                                        // an empty list is passed. A failure to read the PLC type
                                        // list skips the save.
                                        result = msfController.SaveAsWorkspace(wsId, workspaceInfoDest, copyInfo);
                                    }
                                }
                            }
                            finally
                            {
                                // The source workspace is closed in every case once it was opened,
                                // and its close error replaces only a success.
                                int ret = msfController.CloseWorkspace(wsId);
                                if (result == ResultSuccess && ret != ResultSuccess)
                                {
                                    result = ret;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                result = ResultErrorUnexpected;
            }
            finally
            {
                if (app != null && Marshal.IsComObject(app))
                {
                    Marshal.FinalReleaseComObject(app);
                }
            }

            return result;
        }

        /// <summary>
        /// プロジェクトを削除する
        /// </summary>
        /// <param name="projectInfo">プロジェクト情報</param>
        /// <returns>成功したら、0</returns>
        internal int DeleteProject(Gxw2Project projectInfo)
        {
            // Fixes the MSF function version argument at 2304u, the value every other method in
            // this class passes to the MSF controllers.
            return DeleteProject_Common(projectInfo, 2304u);
        }

        /// <summary>
        /// プロジェクトを削除する
        /// </summary>
        /// <param name="projectInfo">プロジェクト情報</param>
        /// <param name="msfFuncitonVer">MSF関数バージョン</param>
        /// <returns>成功したら、0</returns>
        internal int DeleteProject_Common(Gxw2Project projectInfo, uint msfFuncitonVer)
        {
            int result = ResultSuccess;
            EZDuoApplication app = null;
            try
            {
                app = new EZDuoApplication();
                using (EZDuoMSFController msfController = new EZDuoMSFController(app, msfFuncitonVer, true))
                {
                    if (!msfController.IsInitialized)
                    {
                        result = msfController.InitializeResult;
                    }
                    else if (projectInfo == null || projectInfo.IsValid() == false)
                    {
                        result = ResultErrorParameter1Invalid;
                    }
                    else
                    {
                        STOBJID wsId;
                        // Opens the project's workspace, looks up the project id by name, and
                        // deletes the project. The workspace is saved only when the deletion
                        // succeeded, so a failed lookup or delete leaves it unchanged. Not-found
                        // codes come back to the caller, and ConfigureProject tolerates them.
                        result = msfController.OpenWorkspace(projectInfo, out wsId, true);
                        if (result == ResultSuccess)
                        {
                            try
                            {
                                STOBJID projId;
                                result = msfController.GetProjectIDByName(wsId, projectInfo.ProjectName, out projId);
                                if (result == ResultSuccess)
                                {
                                    result = msfController.DeleteProject(wsId, projId);
                                }

                                if (result == ResultSuccess)
                                {
                                    result = msfController.SaveWorkspace(wsId);
                                }
                            }
                            finally
                            {
                                // Closing the workspace runs after the save or after the first
                                // failure, and cannot hide an earlier error code.
                                int ret = msfController.CloseWorkspace(wsId);
                                if (result == ResultSuccess && ret != ResultSuccess)
                                {
                                    result = ret;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                result = ResultErrorUnexpected;
            }
            finally
            {
                if (app != null && Marshal.IsComObject(app))
                {
                    Marshal.FinalReleaseComObject(app);
                }
            }

            return result;
        }

        /// <summary>
        /// ワークスペースを削除する
        /// </summary>
        /// <param name="workspaceInfo">ワークスペースの情報</param>
        /// <returns>成功したら、0</returns>
        internal int DeleteWorkspace(Gxw2Workspace workspaceInfo)
        {
            int result = ResultSuccess;
            EZDuoApplication app = null;
            try
            {
                app = new EZDuoApplication();
                using (EZDuoMSFController msfController = new EZDuoMSFController(app, 2304u, true))
                {
                    if (!msfController.IsInitialized)
                    {
                        result = msfController.InitializeResult;
                    }
                    else if (workspaceInfo == null || workspaceInfo.IsValid() == false)
                    {
                        result = ResultErrorParameter1Invalid;
                    }
                    else
                    {
                        // All workspace deletion is left to the controller; this method adds only
                        // the initialization and argument checks.
                        result = msfController.DeleteWorkspace(workspaceInfo);
                    }
                }
            }
            catch (Exception)
            {
                result = ResultErrorUnexpected;
            }
            finally
            {
                if (app != null && Marshal.IsComObject(app))
                {
                    Marshal.FinalReleaseComObject(app);
                }
            }

            return result;
        }

        /// <summary>
        /// プロジェクト名を変更する
        /// </summary>
        /// <param name="projectInfo">プロジェクトを指定する</param>
        /// <param name="newName">新しいプロジェクト名</param>
        /// <returns>成功したら、0</returns>
        internal int RenameProject(Gxw2Project projectInfo, string newName)
        {
            int result = ResultSuccess;
            EZDuoApplication app = null;
            try
            {
                app = new EZDuoApplication();
                using (EZDuoMSFController msfController = new EZDuoMSFController(app, 2304u, true))
                {
                    if (!msfController.IsInitialized)
                    {
                        result = msfController.InitializeResult;
                    }
                    else if (projectInfo == null || projectInfo.IsValid() == false)
                    {
                        result = ResultErrorParameter1Invalid;
                    }
                    else if (string.IsNullOrWhiteSpace(newName))
                    {
                        result = ResultErrorParameter2Invalid;
                    }
                    else if (string.Compare(projectInfo.ProjectName, newName, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        result = ResultErrorPathInvalid;
                    }
                    else
                    {
                        STOBJID wsId;
                        result = msfController.OpenWorkspace(projectInfo, out wsId, true);
                        if (result == ResultSuccess)
                        {
                            try
                            {
                                STOBJID projId;
                                result = msfController.GetProjectIDByName(wsId, projectInfo.ProjectName, out projId);
                                if (result == ResultSuccess)
                                {
                                    // Renames inside the opened workspace and saves the workspace
                                    // only after a successful rename.
                                    result = msfController.RenameProject(wsId, projId, newName);
                                }

                                if (result == ResultSuccess)
                                {
                                    result = msfController.SaveWorkspace(wsId);
                                }
                            }
                            finally
                            {
                                int ret = msfController.CloseWorkspace(wsId);
                                if (result == ResultSuccess && ret != ResultSuccess)
                                {
                                    result = ret;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                result = ResultErrorUnexpected;
            }
            finally
            {
                if (app != null && Marshal.IsComObject(app))
                {
                    Marshal.FinalReleaseComObject(app);
                }
            }

            return result;
        }

        /// <summary>
        /// ワークスペースの名前を変更する
        /// </summary>
        /// <param name="workspaceInfo">ワークスペースの情報</param>
        /// <param name="newName">新しい名前</param>
        /// <returns>成功したなら0</returns>
        internal int RenameWorkspace(Gxw2Workspace workspaceInfo, string newName)
        {
            // Creates no application object of its own; CopyWorkspace and DeleteWorkspace each
            // create and release one. The catch covers only what happens in this method itself.
            int result = ResultSuccess;
            try
            {
                if (workspaceInfo == null || workspaceInfo.IsValid() == false)
                {
                    result = ResultErrorParameter1Invalid;
                }
                else if (string.IsNullOrWhiteSpace(newName))
                {
                    result = ResultErrorParameter2Invalid;
                }
                else if (string.Compare(workspaceInfo.WorkspaceName, newName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    result = ResultErrorPathInvalid;
                }
                else
                {
                    // The destination keeps the root path and changes only the workspace name, so
                    // the rename is a copy next to the original followed by deleting the original.
                    // If the delete fails after a successful copy, both workspaces remain and the
                    // delete code is returned. Projects that CopyWorkspace leaves out are not
                    // present in the renamed workspace.
                    Gxw2Workspace destInfo = new Gxw2Workspace();
                    destInfo.RootPath = workspaceInfo.RootPath;
                    destInfo.WorkspaceName = newName;

                    result = CopyWorkspace(workspaceInfo, destInfo);
                    if (result == ResultSuccess)
                    {
                        result = DeleteWorkspace(workspaceInfo);
                    }
                }
            }
            catch (Exception)
            {
                result = ResultErrorUnexpected;
            }

            return result;
        }

        /// <summary>
        ///  不要なプロジェクトラベルを削除する
        /// </summary>
        /// <param name="workspaceInfo">ワークスペースの情報</param>
        /// <returns>成功したら、0</returns>
        public int CleanupLabels(Gxw2Workspace workspaceInfo)
        {
            // Logs entry and the workspace argument; EndMethod logs the final code.
            Logger.StartMethod();
            Logger.OutputArguments("In", workspaceInfo);

            int result = ResultSuccess;
            EZDuoApplication app = null;
            try
            {
                app = new EZDuoApplication();
                using (EZDuoMSFController msfController = new EZDuoMSFController(app, 2304u, true))
                using (EZDuoMSFSystemLabelController msfLabelController = new EZDuoMSFSystemLabelController(app, 2304u))
                {
                    if (!msfController.IsInitialized || !msfLabelController.IsInitialized)
                    {
                        result = (!msfController.IsInitialized) ? msfController.InitializeResult : msfLabelController.InitializeResult;
                    }
                    else if (workspaceInfo == null || workspaceInfo.IsValid() == false)
                    {
                        result = ResultErrorParameter1Invalid;
                    }
                    else
                    {
                        STOBJID wsId;
                        // Opens the workspace, and the finally block at the end of this block
                        // closes it on every path.
                        result = msfController.OpenWorkspace(workspaceInfo, out wsId, true);
                        if (result == ResultSuccess)
                        {
                            try
                            {
                                ST_MSF_SERVICEMGR_PROJECTINFO[] prjList;
                                // Collects the projects of three service classes (GXW200, GXWW
                                // project and CPU project) into one list, treating a null array as
                                // none. A failure in any listing stops the method before the label
                                // file is opened.
                                result = msfController.GetProjectListByID(wsId, Interface.DUO_SERVICE_GXW200CLASS, out prjList);
                                if (result == ResultSuccess)
                                {
                                    var ProjList = new List<ST_MSF_SERVICEMGR_PROJECTINFO>();
                                    if (prjList != null)
                                    {
                                        ProjList.AddRange(prjList);
                                    }

                                    result = msfController.GetProjectListByID(wsId, Interface.DUO_SERVICE_GXWW_PROJECT_CLASS, out prjList);
                                    if (result == ResultSuccess)
                                    {
                                        if (prjList != null)
                                        {
                                            ProjList.AddRange(prjList);
                                        }

                                        result = msfController.GetProjectListByID(wsId, Interface.DUO_SERVICE_CPU_PROJECT_CLASS, out prjList);
                                    }

                                    if (result == ResultSuccess)
                                    {
                                        if (prjList != null)
                                        {
                                            ProjList.AddRange(prjList);
                                        }

                                        int mmsNum;
                                        // Opens the label file of the whole workspace; the finally
                                        // block further down closes it on every path.
                                        result = msfLabelController.OpenMMS(workspaceInfo, out mmsNum);
                                        if (result == ResultSuccess)
                                        {
                                            try
                                            {
                                                // ラベル管理ファイルのプロジェクト名リスト取得
                                                ST_MSF_SYSTEMLBL_PR_INFO[] msfPrjList;
                                                // Lists the projects registered in the label file.
                                                // Registered projects that no longer exist in the
                                                // workspace are then removed from it.
                                                result = msfLabelController.GetProjects(mmsNum, out msfPrjList);
                                                if (result == ResultSuccess)
                                                {
                                                    List<ST_MSF_SYSTEMLBL_PR_INFO> msfPrjInfo = new List<ST_MSF_SYSTEMLBL_PR_INFO>();
                                                    if (msfPrjList != null)
                                                    {
                                                        msfPrjInfo.AddRange(msfPrjList);
                                                    }

                                                    // ワークスペースに存在しないプロジェクトをラベル管理ファイルから削除する
                                                    foreach (var preProj in msfPrjInfo)
                                                    {
                                                        // Entries named "$_CPRJ_$" are skipped, as are
                                                        // entries whose AppType is not Assign. Only the
                                                        // remaining entries are compared with the workspace.
                                                        if (preProj.ProjectName != "$_CPRJ_$" && preProj.AppType == (int)EZDuoMSFSystemLabelController.AppType.Assign)
                                                        {
                                                            // The name comparison here counts case, so a label
                                                            // entry "Line1" is removed when the workspace only
                                                            // has "LINE1".
                                                            int pos = ProjList.FindIndex(x => (x.ProjectName == preProj.ProjectName));
                                                            if (pos < 0)
                                                            {
                                                                // Removes the stale project entry by its label-file
                                                                // id; the first failure stops the loop and becomes
                                                                // the result.
                                                                result = msfLabelController.DeleteProject(mmsNum, preProj.ProjectID);
                                                                if (result != ResultSuccess)
                                                                {
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }

                                                if (result == ResultSuccess)
                                                {
                                                    // デバイス情報をクリアする
                                                    ST_MSF_SYSTEMLBL_SL_INFO[] labelList;
                                                    // Each label returned has its device list cleared
                                                    // before the result is checked. The labels are
                                                    // cleared even when the call reported an error but
                                                    // still returned an array.
                                                    result = msfLabelController.GetAllSystemLabels(mmsNum, out labelList);
                                                    if (labelList != null)
                                                    {
                                                        foreach (var x in labelList)
                                                        {
                                                            x.ClearDeviceList();
                                                        }
                                                    }

                                                    if (result == ResultSuccess)
                                                    {
                                                        // ラベル名リストを取得
                                                        var allLabels = new List<ST_MSF_SYSTEMLBL_SL_INFO>();
                                                        if (labelList != null)
                                                        {
                                                            allLabels.AddRange(labelList);
                                                        }

                                                        // プロジェクトに未使用でSDコメントを持つラベルが存在していたら削除する
                                                        var unreferencedLabels = allLabels.FindAll(x => (x.ProjectID == 0 && TemplateProject.IsSDComment(x.Remark)));
                                                        if (unreferencedLabels.Count > 0)
                                                        {
                                                            // 未使用ラベルを削除する
                                                            result = msfLabelController.DeleteUnrefSystemLabels(mmsNum, unreferencedLabels.ToArray());
                                                        }
                                                    }
                                                }
                                            }
                                            finally
                                            {
                                                // Closes the label file with the same function
                                                // version it was opened with, keeping any earlier
                                                // error.
                                                int ret = msfLabelController.CloseMMS(mmsNum, 2304u);
                                                if (result == ResultSuccess && ret != ResultSuccess)
                                                {
                                                    result = ret;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            finally
                            {
                                int ret = msfController.CloseWorkspace(wsId);
                                if (result == ResultSuccess && ret != ResultSuccess)
                                {
                                    result = ret;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.OutputFailLog(ex);
                result = ResultErrorUnexpected;
            }
            finally
            {
                if (app != null && Marshal.IsComObject(app))
                {
                    Marshal.FinalReleaseComObject(app);
                }
            }

            Logger.EndMethod(result);
            return result;
        }

        /// <summary>
        /// XMLの内容を保存したプロジェクトを開く
        /// </summary>
        /// <param name="projectPath">プロジェクトのパスを指定する</param>
        /// <param name="xml">保存するXMLの内容を指定する</param>
        /// <returns>成功した時は0</returns>
        public int ConvertXmlToGxw2Project(string projectPath, string xml)
        {
            Logger.StartMethod();
            Logger.OutputArguments("In", projectPath, xml);

            int result = ResultSuccess;
            // Receives the result of each CloseProject call below. It is copied into result only
            // when result is still success.
            int ret = ResultSuccess;
            EZDuoApplication app = null;
            try
            {
                app = new EZDuoApplication();
                using (EZDuoProjectController projController = new EZDuoProjectController(app))
                {
                    int callIfVersion = 0;
                    result = projController.GetGXW2CallInterfaceVersion(out callIfVersion);
                    if (result != ResultSuccess)
                    {
                    }
                    else if (callIfVersion < SupportVersion)
                    {
                        result = ResultErrorGxw2IsOld;
                    }
                    else if (string.IsNullOrWhiteSpace(projectPath))
                    {
                        result = ResultErrorParameter1Invalid;
                    }
                    else
                    {
                        // Splits the path into directory and file name and uses an empty workspace
                        // name. A path that the Path methods reject is turned into
                        // ResultErrorParameter1Invalid by the catch.
                        Gxw2Project project = new Gxw2Project();
                        try
                        {
                            project.RootPath = Path.GetDirectoryName(projectPath);
                            project.WorkspaceName = "";
                            project.ProjectName = Path.GetFileName(projectPath);
                        }
                        catch
                        {
                            result = ResultErrorParameter1Invalid;
                        }
                        if (result == ResultSuccess)
                        {
                            // The extension check ignores case, so "a.GXW" is accepted and
                            // "a.gxw2" is not.
                            if (!project.IsValid(true))
                            {
                                result = ResultErrorParameter1Invalid;
                            }
                            else if (!Path.GetExtension(projectPath).Equals(".gxw", StringComparison.OrdinalIgnoreCase))
                            {
                                result = ResultErrorParameter1Invalid;
                            }
                            else if (string.IsNullOrWhiteSpace(xml))
                            {
                                result = ResultErrorParameter2Invalid;
                            }
                            else
                            {
                                int openCount;
                                // Refuses to overwrite a project that any GXW2 instance has open;
                                // a project that is not open counts as success here.
                                result = projController.IsProjectOpen(project, out openCount);
                                if ((result == ResultSuccess) || (result == ResultErrorProjectNotOpen))
                                {
                                    if (0 < openCount)
                                    {
                                        result = ResultErrorProjectAlreadyOpened;
                                    }
                                    else
                                    {
                                        bool isReadOnly = false;
                                        bool existProject = false;
                                        bool tempCreatedProject = false;
                                        // A missing file and a zero-length file are both treated
                                        // as having no PLC type, so the DefaultPlcType template is
                                        // used. Only a non-empty file is opened to read its PLC
                                        // type.
                                        existProject = File.Exists(projectPath);
                                        if (existProject && (0 < new System.IO.FileInfo(projectPath).Length))
                                        {
                                            tempCreatedProject = true;
                                        }

                                        var plcType = DefaultPlcType;
                                        if (existProject)
                                        {
                                            if (tempCreatedProject)
                                            {
                                                byte[] contactInfo;
                                                // Opens the existing project hidden only to read its
                                                // PLC type, then closes it. The type it returns
                                                // becomes the key for choosing the template file.
                                                result = projController.OpenProject(project, EZDuoProjectController.GXW2CallMode.Hide, out contactInfo, out isReadOnly);
                                                if (result == ResultSuccess)
                                                {
                                                    try
                                                    {
                                                        result = projController.GetPlcType(contactInfo, out plcType);
                                                    }
                                                    finally
                                                    {
                                                        ret = projController.CloseProject(contactInfo, EZDuoProjectController.GXW2CloseOption.OnlyHidden);
                                                        if (result == ResultSuccess && ret != ResultSuccess)
                                                        {
                                                            result = ret;
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        if (result == ResultSuccess)
                                        {
                                            List<PlcProjectInfo> plcProjList = null;
                                            if (!TryLoadTemplateProjPathList(out plcProjList))
                                            {
                                                result = ResultErrorNotFoundTemplateProject;
                                            }
                                            else
                                            {
                                                // The template entry is matched by PLC name ignoring
                                                // case; a missing entry or a blank path gives
                                                // ResultErrorNotFoundTemplateProject.
                                                int foundIdx = plcProjList.FindIndex(x => x.PlcName.Equals(plcType, StringComparison.OrdinalIgnoreCase));
                                                if (foundIdx < 0)
                                                {
                                                    result = ResultErrorNotFoundTemplateProject;
                                                }
                                                else
                                                {
                                                    string path = plcProjList[foundIdx].ProjectPath;
                                                    if (string.IsNullOrWhiteSpace(path))
                                                    {
                                                        result = ResultErrorNotFoundTemplateProject;
                                                    }
                                                    else
                                                    {
                                                        // Resolves a relative template path against the
                                                        // assembly directory and requires the file to exist
                                                        // before the existing project is touched.
                                                        if (!Path.IsPathRooted(path))
                                                        {
                                                            Uri uri = new Uri(Assembly.GetExecutingAssembly().CodeBase);
                                                            string fileDir = Path.GetDirectoryName(uri.LocalPath);
                                                            path = Path.Combine(fileDir, path);
                                                        }

                                                        if (!File.Exists(path))
                                                        {
                                                            result = ResultErrorNotFoundTemplateProject;
                                                        }
                                                        else
                                                        {
                                                            if (existProject)
                                                            {
                                                                // Deletes the existing file so the template can be
                                                                // copied in its place. A file that still exists
                                                                // afterwards stops the method with
                                                                // ResultErrorUnexpected.
                                                                File.Delete(projectPath);
                                                                if (File.Exists(projectPath))
                                                                {
                                                                    result = ResultErrorUnexpected;
                                                                }
                                                            }

                                                            if (result == ResultSuccess)
                                                            {
                                                                // The project file becomes a copy of the template.
                                                                // Later failures leave the copied template at
                                                                // projectPath, and the original content is not
                                                                // restored.
                                                                File.Copy(path, projectPath);
                                                                if (!File.Exists(projectPath))
                                                                {
                                                                    result = ResultErrorUnexpected;
                                                                }
                                                                else
                                                                {
                                                                    byte[] contactInfo1;
                                                                    // Opens the fresh copy hidden so the given XML can
                                                                    // be imported into it.
                                                                    result = projController.OpenProject(project, EZDuoProjectController.GXW2CallMode.Hide, out contactInfo1, out isReadOnly);
                                                                    if (result == ResultSuccess)
                                                                    {
                                                                        try
                                                                        {
                                                                            // Writes the XML to a temporary file named with the
                                                                            // first 16 hex digits of a new GUID. StreamWriter
                                                                            // writes it as UTF-8 by default.
                                                                            Guid g = Guid.NewGuid();
                                                                            string tempPath = Path.GetTempPath();
                                                                            string strGuid = g.ToString("N").Substring(0, 16);
                                                                            string outputFileName = Path.Combine(tempPath, strGuid);
                                                                            using (StreamWriter sw = new StreamWriter(outputFileName))
                                                                            {
                                                                                sw.Write(xml);
                                                                            }

                                                                            result = projController.ImportXml(contactInfo1, outputFileName);
                                                                            try { File.Delete(outputFileName); } catch { }
                                                                        }
                                                                        finally
                                                                        {
                                                                            // Chooses the close option from the import result:
                                                                            // on success the project is saved while closing, and
                                                                            // on failure the import is discarded.
                                                                            EZDuoProjectController.GXW2CloseOption closeOption = (result == ResultSuccess) ? EZDuoProjectController.GXW2CloseOption.HiddenOrSaveY : EZDuoProjectController.GXW2CloseOption.DoNotSaveAndHidden;
                                                                            ret = projController.CloseProject(contactInfo1, closeOption);
                                                                            if (result == ResultSuccess && ret != ResultSuccess)
                                                                            {
                                                                                result = ret;
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.OutputFailLog(ex);
                result = ResultErrorUnexpected;
            }
            finally
            {
                if (app != null && Marshal.IsComObject(app))
                {
                    Marshal.FinalReleaseComObject(app);
                }
            }

            Logger.EndMethod(result);
            return result;
        }

        /// <summary>
        /// プロジェクトをXMLに変換する
        /// </summary>
        /// <param name="projectPath">プロジェクトを指定する</param>
        /// <param name="xml">XMLを出力する</param>
        /// <returns>成功した場合は0</returns>
        public int ConvertGxw2ProjectToXml(string projectPath, out string xml)
        {
            Logger.StartMethod();
            Logger.OutputArguments("In", projectPath);

            int result = ResultSuccess;
            // xml starts empty and stays empty on every failure path, so callers get an empty
            // string rather than null.
            xml = "";
            EZDuoApplication app = null;
            try
            {
                app = new EZDuoApplication();
                using (EZDuoProjectController projController = new EZDuoProjectController(app))
                {
                    int callIfVersion = 0;
                    result = projController.GetGXW2CallInterfaceVersion(out callIfVersion);
                    if (result != ResultSuccess)
                    {
                    }
                    else if (callIfVersion < SupportVersion)
                    {
                        result = ResultErrorGxw2IsOld;
                    }
                    else if (string.IsNullOrWhiteSpace(projectPath))
                    {
                        result = ResultErrorParameter1Invalid;
                    }
                    else
                    {
                        Gxw2Project project = new Gxw2Project();
                        try
                        {
                            project.RootPath = Path.GetDirectoryName(projectPath);
                            project.WorkspaceName = "";
                            project.ProjectName = Path.GetFileName(projectPath);
                        }
                        catch
                        {
                            result = ResultErrorParameter1Invalid;
                        }
                        if (result == ResultSuccess)
                        {
                            if (!project.IsValid(true))
                            {
                                result = ResultErrorParameter1Invalid;
                            }
                            else if (!Path.GetExtension(projectPath).Equals(".gxw", StringComparison.OrdinalIgnoreCase))
                            {
                                result = ResultErrorParameter1Invalid;
                            }
                            else
                            {
                                bool isReadOnly = false;
                                bool openedExclusive = true;
                                byte[] contactInfo;
                                // Works on an already opened project as well. The project is
                                // closed at the end only when openedExclusive comes back true.
                                result = projController.ContactProject(project, out contactInfo, out isReadOnly, out openedExclusive);
                                if (result == ResultSuccess)
                                {
                                    try
                                    {
                                        // Builds the export file name the same way
                                        // ConvertXmlToGxw2Project builds its import file: 16 hex
                                        // digits of a new GUID in the temporary directory.
                                        Guid g = Guid.NewGuid();
                                        string tempPath = Path.GetTempPath();
                                        string strGuid = g.ToString("N").Substring(0, 16);
                                        string outputFileName = Path.Combine(tempPath, strGuid);

                                        result = projController.ExportXml(contactInfo, outputFileName);

                                        if (result == ResultSuccess)
                                        {
                                            // Reads the exported file as UTF-8 into xml and then
                                            // deletes it, ignoring a failed delete.
                                            using (StreamReader sr = new StreamReader(outputFileName, Encoding.GetEncoding("UTF-8")))
                                            {
                                                xml = sr.ReadToEnd();
                                            }

                                            try { File.Delete(outputFileName); } catch { }
                                        }
                                    }
                                    finally
                                    {
                                        if (openedExclusive)
                                        {
                                            int ret = projController.CloseProject(contactInfo, EZDuoProjectController.GXW2CloseOption.OnlyHidden);
                                            if (result == ResultSuccess && ret != ResultSuccess)
                                                result = ret;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.OutputFailLog(ex);
                result = ResultErrorUnexpected;
            }
            finally
            {
                if (app != null && Marshal.IsComObject(app))
                {
                    Marshal.FinalReleaseComObject(app);
                }
            }
            // Logs the output XML together with the path, so the whole exported document appears
            // in the log.
            Logger.OutputArguments("Out", projectPath, xml);
            Logger.EndMethod(result);
            return result;
        }

        /// <summary>
        /// One entry of plcProjPathList.xml. PlcName is an internal PLC name or one of the keys
        /// DefaultPlcType and EmptyXml. ProjectPath is absolute or relative to the assembly
        /// directory; every caller resolves it before use.
        /// </summary>
        public struct PlcProjectInfo
        {
            public string PlcName;
            public string ProjectPath;
        }

        /// <summary>
        /// plcProjPathList.xmlを読込む
        /// </summary>
        /// <param name="plcProjList">読み込んだプロジェクトのパスリスト</param>
        /// <returns>成功したら、true</returns>
        private bool TryLoadTemplateProjPathList(out List<PlcProjectInfo> plcProjList)
        {
            // Reads plcProjPathList.xml from the assembly's directory on each call; nothing is
            // cached. XmlSerializer expects the default root for List<PlcProjectInfo>, an
            // ArrayOfPlcProjectInfo element. A missing file, bad XML or an empty list all return
            // false with a null list, so callers need only check the bool.
            plcProjList = null;
            bool result = true;
            try
            {
                Uri uri = new Uri(Assembly.GetExecutingAssembly().CodeBase);
                string fileDir = Path.GetDirectoryName(uri.LocalPath);
                string plcProjPathList = Path.Combine(fileDir, "plcProjPathList.xml");

                XmlSerializer xmlReader = new XmlSerializer(typeof(List<PlcProjectInfo>));
                using (FileStream fs = new FileStream(plcProjPathList, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    plcProjList = (List<PlcProjectInfo>)xmlReader.Deserialize(fs);
                }

                if (plcProjList == null || plcProjList.Count <= 0)
                {
                    plcProjList = null;
                    result = false;
                }
            }
            catch
            {
                plcProjList = null;
                result = false;
            }
            return result;
        }

        /// <summary>
        /// 設備毎にテンプレートプロジェクトを生成する
        /// </summary>
        /// <param name="templateList">設備テンプレート情報</param>
        /// <param name="templateProjects">設備名とテンプレートプロジェクトのマップ</param>
        /// <returns>成功したら、true</returns>
        private bool TryCreateTemplateProjects(List<EquipmentTemplate> templateList, out Dictionary<string, TemplateProject> templateProjects)
        {
            // Creates one TemplateProject per equipment name, each loading its template XML
            // separately. Equipment that shares a template therefore gets independent copies that
            // ApplyEquipmentInfo can change without affecting the others.
            templateProjects = new Dictionary<string, TemplateProject>();
            bool result = true;
            try
            {
                foreach (EquipmentTemplate template in templateList)
                {
                    foreach (string equiName in template.EquipmentNameList)
                    {
                        TemplateProject templateProject = new TemplateProject();
                        templateProject.Name = template.Name;
                        templateProject.LoadXml(template.Xml);
                        // Sets the undefined array range only when MaxIndex is at least
                        // MinIndexOfConyArray. For example, MaxIndex 3 sets the range 1 to 3,
                        // while MaxIndex 0 leaves the template as loaded.
                        if (MinIndexOfConyArray <= template.MaxIndex)
                        {
                            templateProject.SetUndefinedArrayRange(MinIndexOfConyArray, template.MaxIndex);
                        }
                        // Dictionary.Add throws on a repeated equipment name. The catch turns
                        // that, or any XML load error, into false, and the dictionary keeps the
                        // entries added before the failure.
                        templateProjects.Add(equiName, templateProject);
                    }
                }
            }
            catch
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// プロジェクトに含まれているSDTに削除フラグを立てる
        /// </summary>
        /// <param name="StructData">プロジェクトに含まれるSDT</param>
        /// <param name="target">削除対象のSDT</param>
        /// <returns>成功したら、０</returns>
        private int SetDeleteFlgSDT(IEnumerable<XmlGxw2Struct> StructData, XmlGxw2Struct target)
        {
            // Looks only at the first structure in StructData with the target's DataName and
            // ignores all others. When no structure has that name, nothing is flagged and success
            // is returned.
            int result = ResultSuccess;
            foreach (var ExistSDT in StructData)
            {
                if (ExistSDT.DataName != target.DataName)
                    continue;

                // The layouts must match exactly: same member count, then the same name and data
                // type at each position. For example, existing (A:INT, B:BOOL) against target
                // (A:INT, B:WORD) fails at index 1 and returns ResultErrorSystemlabel.
                if (ExistSDT.Labels.Count() != target.Labels.Count())
                {
                    result = ResultErrorSystemlabel;
                    break;
                }

                var TargetMembers = target.Labels.ToList();

                int idx = 0;
                foreach (var member in ExistSDT.Labels)
                {
                    if (member.Name != TargetMembers[idx].Name)
                    {
                        result = ResultErrorSystemlabel;
                        break;
                    }
                    var checkType = member.DataType.Equals(TargetMembers[idx].DataType);
                    if (checkType == false)
                    {
                        result = ResultErrorSystemlabel;
                        break;
                    }
                    ++idx;
                }
                if (result != ResultSuccess)
                    break;

                // Only a fully matching structure is flagged; ExtractStructDelete in
                // ConfigureProject acts on this flag before the merged project is saved.
                ExistSDT.DeleteFlg = true;
                break;
            }
            return result;
        }

        /// <summary>
        /// Xmlの空プロジェクトを取得する（SD限定ファイル生成用）
        /// </summary>
        /// <param name="EmptyXmlString">空プロジェクトのXmlを出力する</param>
        /// <returns>成功したら、０</returns>
        private int GetXmlEmptyProject(out string EmptyXmlString)
        {
            // Follows the same steps as the template lookup in the other methods, but with the
            // fixed EmptyXml key. The file is read as UTF-8 text, not opened in GXW2. Each missing
            // piece returns ResultErrorNotFoundTemplateProject and leaves EmptyXmlString empty.
            int result = ResultSuccess;
            EmptyXmlString = string.Empty;

            List<PlcProjectInfo> plcProjList = null;
            if (! TryLoadTemplateProjPathList(out plcProjList))
                return ResultErrorNotFoundTemplateProject;

            int foundIdx = plcProjList.FindIndex(x => x.PlcName.Equals(EmptyXml, StringComparison.OrdinalIgnoreCase));
            if (foundIdx < 0)
                return ResultErrorNotFoundTemplateProject;

            string path = plcProjList[foundIdx].ProjectPath;
            if (string.IsNullOrWhiteSpace(path))
                return ResultErrorNotFoundTemplateProject;

            if (!Path.IsPathRooted(path))
            {
                Uri uri = new Uri(Assembly.GetExecutingAssembly().CodeBase);
                string fileDir = Path.GetDirectoryName(uri.LocalPath);
                path = Path.Combine(fileDir, path);
            }

            // Checks that the file exists before reading it, so a listed but absent file gives the
            // not-found code instead of an exception.
            if (! File.Exists(path))
                return ResultErrorNotFoundTemplateProject;
 
            using (StreamReader sr = new StreamReader(path, Encoding.GetEncoding("UTF-8")))
            {
                EmptyXmlString = sr.ReadToEnd();
            }

            return result;
        }
    }
}
