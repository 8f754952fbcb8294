/*
 * Stand-in for the engineering tool's COM automation server off Windows: the workspace service
 * (IEZDuoMSF_ServiceManager). A workspace is the folder <home>/<name> with a workspace.xml
 * marker; its projects are the GXW2 project folders and GXW3 .gx3 files in it, listed under the
 * package type their project file carries. Vendor status 0 is success.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;

namespace EZSocketDuo
{
    internal partial class EZDuoApplication
    {
        /// <summary>
        /// OpenWorkspaceEX3 gives a folder that holds the marker file an id from a process-wide
        /// counter, and the other calls find that folder by the id's MainID. Project ids are made
        /// on demand. A project's SubID0 is one more than its place in the workspace's name list,
        /// so an id stays fixed while the workspace is open but is not kept across opens. Projects
        /// are rescanned from disk on each call, so files added or removed outside these calls show
        /// up at once.
        /// </summary>
        private const int MsfOk = 0;
        private const int MsfNotFoundWorkspace = unchecked((int)0xF2010002);
        private const int MsfNotFoundProject = unchecked((int)0xF2010003);
        private const int MsfNotFoundFile = unchecked((int)0xF201000B);
        private const int MsfAlreadyExist = unchecked((int)0xF2010013);
        private const int MsfAlreadyOpened = unchecked((int)0xF2010015);
        private const int MsfNotFoundWorkspaceHome = unchecked((int)0xF2010104);
        private const int MsfDecompressFailed = unchecked((int)0xF201011E);
        private const int MsfClosed = unchecked((int)0xF2010313);
        private const string WorkspaceMarker = "workspace.xml";
        private const ushort Gxw2PackageType = 0xA000;

        private static long lastWorkspaceID;

        // Open workspaces of this object: id -> folder, and the project names given ids in it.
        private readonly Dictionary<ulong, string> workspaces = new Dictionary<ulong, string>();
        private readonly Dictionary<ulong, List<string>> projectIDs = new Dictionary<ulong, List<string>>();

        private static bool IsWorkspace(string folder)
        {
            return File.Exists(Path.Combine(folder, WorkspaceMarker));
        }

        // The project files of a workspace by project name.
        private static Dictionary<string, string> ProjectFiles(string folder)
        {
            var files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string directory in Directory.GetDirectories(folder).Where(d => File.Exists(Path.Combine(d, Gxw2ProjectFile))))
            {
                files[Path.GetFileName(directory)] = Path.Combine(directory, Gxw2ProjectFile);
            }
            foreach (string file in Directory.GetFiles(folder, "*" + Gxw3Extension))
            {
                files[Path.GetFileNameWithoutExtension(file)] = file;
            }
            return files;
        }

        private STOBJID ProjectID(STOBJID workspaceID, string projectName)
        {
            List<string> names = projectIDs[workspaceID.MainID];
            int index = names.FindIndex(n => n.Equals(projectName, StringComparison.OrdinalIgnoreCase));
            if (index < 0)
            {
                names.Add(projectName);
                index = names.Count - 1;
            }
            return new STOBJID { MainID = workspaceID.MainID, SubID0 = (uint)index + 1 };
        }

        // The project file behind an id, or null.
        private string ProjectFile(STOBJID workspaceID, STOBJID projectID, out int returnCode)
        {
            string folder;
            if (!workspaces.TryGetValue(workspaceID.MainID, out folder))
            {
                returnCode = MsfClosed;
                return null;
            }
            List<string> names = projectIDs[workspaceID.MainID];
            string file = null;
            if (projectID.MainID == workspaceID.MainID && 0 < projectID.SubID0 && projectID.SubID0 <= names.Count)
            {
                ProjectFiles(folder).TryGetValue(names[(int)projectID.SubID0 - 1], out file);
            }
            returnCode = file == null ? MsfNotFoundProject : MsfOk;
            return file;
        }

        public int InitializeEX2(uint codePage, uint appType, string processName, uint loadNavi, uint appVersion, string minorVersion, uint mSFFunctionVersion, out int returnCode)
        {
            returnCode = MsfOk;
            return S_OK;
        }

        public int TerminateEX()
        {
            workspaces.Clear();
            return S_OK;
        }

        public int InitializeXNavi(uint loadNavi, out int returnCode)
        {
            returnCode = MsfOk;
            return S_OK;
        }

        public int DecompressZIP(string filePath, string fileName, string workspaceHome, string workspaceName, out int returnCode)
        {
            string zip = Path.Combine(filePath, fileName);
            string target = Path.Combine(workspaceHome, workspaceName);
            if (!Directory.Exists(workspaceHome))
            {
                returnCode = MsfNotFoundWorkspaceHome;
            }
            else if (Directory.Exists(target))
            {
                returnCode = MsfAlreadyExist;
            }
            else if (!File.Exists(zip))
            {
                returnCode = MsfNotFoundFile;
            }
            else
            {
                try
                {
                    ZipFile.ExtractToDirectory(zip, target);
                    returnCode = MsfOk;
                }
                catch (InvalidDataException)
                {
                    returnCode = MsfDecompressFailed;
                }
            }
            return S_OK;
        }

        public int OpenWorkspaceEX3(string workspaceHome, string workspaceName, ushort openType, int workspaceLabelID, out STOBJID workspaceID, out uint securityMode, out bool resultFlg, out int returnCode)
        {
            workspaceID = new STOBJID();
            securityMode = 0;
            resultFlg = false;
            string folder = Path.Combine(workspaceHome, workspaceName);
            if (!Directory.Exists(workspaceHome))
            {
                returnCode = MsfNotFoundWorkspaceHome;
            }
            else if (!IsWorkspace(folder))
            {
                returnCode = MsfNotFoundWorkspace;
            }
            else
            {
                workspaceID.MainID = (ulong)System.Threading.Interlocked.Increment(ref lastWorkspaceID);
                workspaces[workspaceID.MainID] = folder;
                projectIDs[workspaceID.MainID] = new List<string>();
                returnCode = MsfOk;
            }
            return S_OK;
        }

        public int GetProjectIDByName(STOBJID workspaceID, string projectName, out STOBJID projectID, out int returnCode)
        {
            projectID = new STOBJID();
            string folder;
            if (!workspaces.TryGetValue(workspaceID.MainID, out folder))
            {
                returnCode = MsfClosed;
            }
            else if (!ProjectFiles(folder).ContainsKey(projectName))
            {
                returnCode = MsfNotFoundProject;
            }
            else
            {
                projectID = ProjectID(workspaceID, projectName);
                returnCode = MsfOk;
            }
            return S_OK;
        }

        public int GetProjectListByIDEX2(STOBJID workspaceID, ushort packageType, bool projectListFlag, out int arrayCount, out ST_MSF_SERVICEMGR_PROJECTINFO[] ppstProjectArray, out int returnCode)
        {
            var list = new List<ST_MSF_SERVICEMGR_PROJECTINFO>();
            string folder;
            if (!workspaces.TryGetValue(workspaceID.MainID, out folder))
            {
                returnCode = MsfClosed;
            }
            else
            {
                foreach (KeyValuePair<string, string> project in ProjectFiles(folder))
                {
                    XElement root = XDocument.Load(project.Value).Root;
                    if ((ushort?)(int?)root.Attribute("packageType") == packageType)
                    {
                        list.Add(new ST_MSF_SERVICEMGR_PROJECTINFO
                        {
                            ProjectID = ProjectID(workspaceID, project.Key),
                            ProjectName = project.Key,
                            ObjectName = project.Key,
                            CPUTypeName = (string)root.Attribute("plcType"),
                            PackageType = packageType,
                            ProjectTitle = (string)root.Attribute("title") ?? string.Empty,
                            OtherInfo1 = string.Empty,
                            OtherInfo2 = string.Empty,
                            OtherInfo3 = string.Empty,
                        });
                    }
                }
                returnCode = MsfOk;
            }
            arrayCount = list.Count;
            ppstProjectArray = list.ToArray();
            return S_OK;
        }

        public int GetOperationMode(STOBJID stWorkspaceID, STOBJID stProjectID, out uint operationMode, out int returnCode)
        {
            string file = ProjectFile(stWorkspaceID, stProjectID, out returnCode);
            operationMode = file == null ? 0 : (uint?)XDocument.Load(file).Root.Attribute("operationMode") ?? 0;
            return S_OK;
        }

        public int DeleteProjectEX2(STOBJID stWorkspaceID, STOBJID stProjectID, out int returnCode)
        {
            string file = ProjectFile(stWorkspaceID, stProjectID, out returnCode);
            if (file != null)
            {
                bool folderProject = Path.GetFileName(file) == Gxw2ProjectFile;
                string key = folderProject ? Path.GetDirectoryName(file) : file;
                if (OpenCount(key) > 0)
                {
                    returnCode = MsfAlreadyOpened;
                }
                else if (folderProject)
                {
                    Directory.Delete(key, true);
                }
                else
                {
                    File.Delete(file);
                }
            }
            return S_OK;
        }

        // Workspace changes are made on disk at once, so there is nothing left to save.
        public int SaveWorkspaceEX2(STOBJID workspaceID, out int returnCode)
        {
            returnCode = workspaces.ContainsKey(workspaceID.MainID) ? MsfOk : MsfClosed;
            return S_OK;
        }

        public int CloseWorkspaceEX2(STOBJID workspaceID, out int returnCode)
        {
            returnCode = workspaces.Remove(workspaceID.MainID) ? MsfOk : MsfClosed;
            projectIDs.Remove(workspaceID.MainID);
            return S_OK;
        }

        public int SaveAsWorkspaceEX3(string workspaceHome, string workspaceName, string workspaceTitle, STOBJID workspaceID, int copyAryCount, ST_MSF_SERVICEMGR_PROJECT_STATUS[] copytProjectAry, out int failAryCount, out ST_MSF_SERVICEMGR_PROJECTNAME[] failProjectAry, out int returnCode)
        {
            // In this stub, this call and the three after it return E_NOTIMPL and change nothing,
            // while the real server performs them.
            failAryCount = 0;
            failProjectAry = null;
            returnCode = 0;
            return E_NOTIMPL;
        }

        public int DeleteWorkspaceEX2(string workspaceHome, string workspaceName, out string projectName, out int returnCode)
        {
            projectName = null;
            returnCode = 0;
            return E_NOTIMPL;
        }

        public int RenameProjectEX2(STOBJID workspaceID, STOBJID projectID, string projectName, out int returnCode)
        {
            returnCode = 0;
            return E_NOTIMPL;
        }

        public int ExportProjectEX2(STOBJID workspaceID, STOBJID projectID, string workspaceHome, string workspaceName, string projectName, string title, int succession, out int returnCode)
        {
            returnCode = 0;
            return E_NOTIMPL;
        }
    }
}
