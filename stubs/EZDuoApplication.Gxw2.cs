/*
 * Stand-in for the engineering tool's COM automation server off Windows: the GXW2 project and
 * object calls (IEZDuoProject, IEZDuoObject). A GXW2 project is a single file, or in a workspace
 * the folder <workspace>/<project> holding project.gxw. Vendor status -100 is success.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace EZSocketDuo
{
    internal partial class EZDuoApplication
    {
        private const int Gxw2Ok = -100;
        private const int Gxw2PathInvalid = -113;
        private const int Gxw2CallIdInvalid = -115;
        private const int Gxw2OpenFailed = -1004;
        private const int Gxw2DoesNotExist = -1005;
        private const int Gxw2SaveFailed = -1007;
        private const int Gxw2SaveAsExists = -1010;
        private const int Gxw2CloseNotHidden = -1022;
        private const int Gxw2PlcTypeInvalid = -1025;
        private const int Gxw2PlcTypeSame = -1028;
        private const int Gxw2ObjectNotFound = -3000;
        private const int Gxw2XmlExportFailed = -5001;
        private const int Gxw2XmlImportFailed = -5003;
        private const int Gxw2XmlFileCorrupt = -5004;
        private const string Gxw2ProjectFile = "project.gxw";
        private const int CallInterfaceVersion = 6;
        private const int HiddenMode = 2;
        private const int CloseSave = 1;
        private const int CloseOnlyHidden = 4;

        public int GetGXW2CallInterfaceVersion(out int openIFVersion, out int ret)
        {
            openIFVersion = CallInterfaceVersion;
            ret = Gxw2Ok;
            return S_OK;
        }

        public int ProjectShow(byte[] processID, int show, out int ret)
        {
            ret = 0;
            return E_NOTIMPL;
        }

        public int ProjectOpen(string projectPath, ushort timeOut, int userInterfaceMode, byte[] processID, out bool isReadOnly, out int ret)
        {
            isReadOnly = false;
            string file = Directory.Exists(projectPath) ? Path.Combine(projectPath, Gxw2ProjectFile) : projectPath;
            if (!File.Exists(file))
            {
                ret = Gxw2DoesNotExist;
            }
            else
            {
                ret = OpenSession(projectPath, file, userInterfaceMode, processID, out isReadOnly) == null ? Gxw2OpenFailed : Gxw2Ok;
            }
            return S_OK;
        }

        public int ProjectIsOpen(string projectPath, out int instanceCount, out int ret)
        {
            instanceCount = OpenCount(projectPath);
            ret = Gxw2Ok;
            return S_OK;
        }

        public int ProjectAttach(string projectPath, byte[] processID, out bool isReadOnly, out int ret)
        {
            isReadOnly = false;
            ret = 0;
            return E_NOTIMPL;
        }

        // Close option bit 1 saves a changed project before closing; bit 4 closes only a hidden
        // session.
        public int ProjectClose(byte[] processID, int closeOptions, out int ret)
        {
            Session session = FindSession(processID);
            if (session == null)
            {
                ret = Gxw2CallIdInvalid;
            }
            else if ((closeOptions & CloseOnlyHidden) != 0 && session.Mode != HiddenMode)
            {
                ret = Gxw2CloseNotHidden;
            }
            else
            {
                ret = (closeOptions & CloseSave) != 0 && session.Dirty ? Save(session, Gxw2Ok, Gxw2SaveFailed, Gxw2SaveFailed) : Gxw2Ok;
                CloseSession(processID);
            }
            return S_OK;
        }

        public int ProjectSave(byte[] processID, out int ret)
        {
            Session session = FindSession(processID);
            ret = session == null ? Gxw2CallIdInvalid : Save(session, Gxw2Ok, Gxw2SaveFailed, Gxw2SaveFailed);
            return S_OK;
        }

        // Save type 0 saves into a workspace: newProjectPath is the project folder, whose parent
        // must be a workspace. Any other type saves to the file newProjectPath.
        public int ProjectSaveAs(byte[] processID, string newProjectPath, string newTitle, int saveType, int inheritanceRights, out int ret)
        {
            Session session = FindSession(processID);
            string file = saveType == 0 ? Path.Combine(newProjectPath, Gxw2ProjectFile) : newProjectPath;
            if (session == null)
            {
                ret = Gxw2CallIdInvalid;
            }
            else if (saveType == 0 && !IsWorkspace(Path.GetDirectoryName(KeyOf(newProjectPath))))
            {
                ret = Gxw2PathInvalid;
            }
            else if (File.Exists(file))
            {
                ret = Gxw2SaveAsExists;
            }
            else
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                session.File.Root.SetAttributeValue("title", newTitle);
                if (saveType == 0)
                {
                    session.File.Root.SetAttributeValue("packageType", Gxw2PackageType);
                }
                session.Key = KeyOf(newProjectPath);
                session.FilePath = file;
                session.ReadOnly = false;
                ret = Save(session, Gxw2Ok, Gxw2SaveFailed, Gxw2SaveFailed);
            }
            return S_OK;
        }

        public int ProjectGetPlcType(byte[] processID, out string plcType, out int ret)
        {
            Session session = FindSession(processID);
            plcType = session == null ? null : (string)session.File.Root.Attribute("plcType");
            ret = session == null ? Gxw2CallIdInvalid : Gxw2Ok;
            return S_OK;
        }

        public int ProjectChangePlcType(byte[] processID, string newPlcType, out int ret)
        {
            Session session = FindSession(processID);
            if (session == null)
            {
                ret = Gxw2CallIdInvalid;
            }
            else if (string.IsNullOrWhiteSpace(newPlcType))
            {
                ret = Gxw2PlcTypeInvalid;
            }
            else if (string.Equals(newPlcType, (string)session.File.Root.Attribute("plcType"), StringComparison.OrdinalIgnoreCase))
            {
                ret = Gxw2PlcTypeSame;
            }
            else
            {
                session.File.Root.SetAttributeValue("plcType", newPlcType);
                session.Dirty = true;
                ret = Gxw2Ok;
            }
            return S_OK;
        }

        public int ProjectXmlImport(byte[] processID, string xmlPath, out int errors, out int ret)
        {
            errors = 0;
            Session session = FindSession(processID);
            XElement imported = File.Exists(xmlPath) ? ReadProjectXml(xmlPath) : null;
            if (session == null)
            {
                ret = Gxw2CallIdInvalid;
            }
            else if (!File.Exists(xmlPath))
            {
                ret = Gxw2XmlImportFailed;
            }
            else if (imported == null)
            {
                errors = 1;
                ret = Gxw2XmlFileCorrupt;
            }
            else
            {
                MergeProject(session.File, imported);
                session.Dirty = true;
                ret = Gxw2Ok;
            }
            return S_OK;
        }

        public int ProjectXmlExport(byte[] processID, string xmlPath, out int ret)
        {
            Session session = FindSession(processID);
            XElement project = session == null ? null : ProjectXml(session.File);
            if (session == null)
            {
                ret = Gxw2CallIdInvalid;
            }
            else if (project == null)
            {
                ret = Gxw2XmlExportFailed;
            }
            else
            {
                WriteProjectXml(project, xmlPath, new UTF8Encoding(false));
                ret = Gxw2Ok;
            }
            return S_OK;
        }

        public int ObjDeleteResource(byte[] processID, string resourceName, out int ret)
        {
            return DeleteObjects(processID, p => Children(p, "instances", "configurations", "configuration", "resource").Where(e => NameOf(e) == resourceName), out ret);
        }

        public int ObjDeleteTask(byte[] processID, int target, string resourceName, string taskName, string pOUName, out int ret)
        {
            return DeleteObjects(processID, p => Children(p, "instances", "configurations", "configuration", "resource").Where(e => NameOf(e) == resourceName)
                .Elements().Where(e => e.Name.LocalName == "task" && NameOf(e) == taskName), out ret);
        }

        public int ObjDeletePOU(byte[] processID, string pOUName, string userLibraryName, out int ret)
        {
            return DeleteObjects(processID, p => Children(p, "types", "pous", "pou").Where(e => NameOf(e) == pOUName), out ret);
        }

        public int ObjDeleteGV(byte[] processID, int target, string gVLName, string globalVariableName, string userLibraryName, out int ret)
        {
            return DeleteObjects(processID, p => Children(p, "instances", "configurations", "configuration", "globalVars").Where(e => NameOf(e) == gVLName), out ret);
        }

        public int ObjDeleteSDT(byte[] processID, int target, string sDTName, string elementName, string userLibraryName, out int ret)
        {
            return DeleteObjects(processID, p => Children(p, "types", "dataTypes", "dataType").Where(e => NameOf(e) == sDTName), out ret);
        }

        public int LibUserUninstall(byte[] processID, string libraryName, out int ret)
        {
            return DeleteObjects(processID, p => Children(p, "addData", "data").Where(e => DataKey(e) == "USERLIB/" + libraryName), out ret);
        }

        private static int DeleteObjects(byte[] processID, Func<XElement, IEnumerable<XElement>> find, out int ret)
        {
            Session session = FindSession(processID);
            XElement project = session == null ? null : ProjectXml(session.File);
            if (session == null)
            {
                ret = Gxw2CallIdInvalid;
            }
            else if (project == null || !Remove(find(project)))
            {
                ret = Gxw2ObjectNotFound;
            }
            else
            {
                session.Dirty = true;
                ret = Gxw2Ok;
            }
            return S_OK;
        }

        public int ObjShowTask(byte[] processID, string resourceName, string taskName, out int ret)
        {
            ret = 0;
            return E_NOTIMPL;
        }

        public int ObjShowPOU(byte[] processID, string pouName, string fbInstance, int targetLocation, string userLibraryName, out int ret)
        {
            ret = 0;
            return E_NOTIMPL;
        }

        public int ObjShowPOUHeader(byte[] processID, string pouName, string variableName, string userLibraryName, out int ret)
        {
            ret = 0;
            return E_NOTIMPL;
        }

        public int ObjShowGVL(byte[] processID, string gvlName, string variableName, string userLibraryName, out int ret)
        {
            ret = 0;
            return E_NOTIMPL;
        }

        public int ObjShowSDT(byte[] processID, string sdtName, string memberName, string userLibraryName, out int ret)
        {
            ret = 0;
            return E_NOTIMPL;
        }
    }
}
