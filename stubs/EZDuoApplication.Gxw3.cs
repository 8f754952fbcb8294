/*
 * Stand-in for the engineering tool's COM automation server off Windows: the GXW3 application
 * calls (IEZDuoGXW3Application). A GXW3 project is one .gx3 file, in a workspace
 * <workspace>/<project>.gx3; it keeps the CPU type name and codes and the operation mode beside
 * the project XML. Vendor status 0 is success.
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
        private const int Gxw3Ok = 0;
        private const int Gxw3BadArgument = 0x1001;
        private const int Gxw3InvalidPlcSeries = 0x100F;
        private const int Gxw3InvalidPlcType = 0x1010;
        private const int Gxw3SaveAsExists = 0x1101;
        private const int Gxw3OpenFailed = 0x1200;
        private const int Gxw3DoesNotExist = 0x1202;
        private const int Gxw3AccessDenied = 0x1204;
        private const int Gxw3SaveFailed = 0x1600;
        private const int Gxw3InvalidXmlFile = 0x1905;
        private const int Gxw3DeleteFailed = 0x4000;
        private const string Gxw3Extension = ".gx3";
        private const ushort Gxw3PackageType = 0xA005;
        private const int OpenIFVersion = 2;

        // CPU type codes the stand-in knows, by name; FX5U is of series 11, the others of 10.
        private static readonly Dictionary<uint, string> gxw3Cpus = new Dictionary<uint, string>
        {
            { 0x1001, "R04" }, { 0x1002, "R08" }, { 0x1003, "R16" }, { 0x1004, "R32" }, { 0x1005, "R120" },
            { 0x1008, "R04EN" }, { 0x1009, "R08EN" }, { 0x100A, "R16EN" }, { 0x100B, "R32EN" }, { 0x100C, "R120EN" },
            { 0x1102, "R08P" }, { 0x1103, "R16P" }, { 0x1104, "R32P" }, { 0x1105, "R120P" },
            { 0x1122, "R08SF" }, { 0x1123, "R16SF" }, { 0x1124, "R32SF" }, { 0x1125, "R120SF" },
            { 0x210, "FX5U" },
        };

        // Object types DeleteProjectViewObject takes, with the path of the objects they name.
        private static readonly Dictionary<int, string[]> gxw3ObjectPaths = new Dictionary<int, string[]>
        {
            { 1, new[] { "types", "pous", "pou" } },
            { 32, new[] { "types", "pous", "pou" } },
            { 256, new[] { "types", "pous", "pou" } },
            { 2048, new[] { "instances", "configurations", "configuration", "globalVars" } },
            { 4096, new[] { "types", "dataTypes", "dataType" } },
            { 8192, new[] { "instances", "configurations", "configuration", "resource" } },
        };

        public int InitializeEX(string cultureName, out int ret)
        {
            ret = Gxw3Ok;
            return S_OK;
        }

        public int GetOpenIFVersion(out int openIFVersion, out int ret)
        {
            openIFVersion = OpenIFVersion;
            ret = Gxw3Ok;
            return S_OK;
        }

        public int IsProjectOpened(string projectPath, out int openCount, out int ret)
        {
            openCount = OpenCount(projectPath);
            ret = Gxw3Ok;
            return S_OK;
        }

        public int OpenProject(string projectPath, ushort timeOut, int userInterfaceMode, byte[] processID, out bool isReadOnly, out int ret)
        {
            isReadOnly = false;
            if (!File.Exists(projectPath))
            {
                ret = Gxw3DoesNotExist;
            }
            else
            {
                ret = OpenSession(projectPath, projectPath, userInterfaceMode, processID, out isReadOnly) == null ? Gxw3OpenFailed : Gxw3Ok;
            }
            return S_OK;
        }

        public int CloseProject(byte[] processID, int closeOptions, out int ret)
        {
            Session session = FindSession(processID);
            if (session == null)
            {
                ret = Gxw3BadArgument;
                return S_OK;
            }
            ret = (closeOptions & CloseSave) != 0 && session.Dirty ? Save(session, Gxw3Ok, Gxw3AccessDenied, Gxw3SaveFailed) : Gxw3Ok;
            CloseSession(processID);
            return S_OK;
        }

        public int SaveProject(byte[] processID, out int ret)
        {
            Session session = FindSession(processID);
            ret = session == null ? Gxw3BadArgument : Save(session, Gxw3Ok, Gxw3AccessDenied, Gxw3SaveFailed);
            return S_OK;
        }

        public int SaveAsProject(byte[] processID, string newProjectPath, string newTitle, int saveType, int inheritanceRights, out int ret)
        {
            Session session = FindSession(processID);
            if (session == null)
            {
                ret = Gxw3BadArgument;
            }
            else if (File.Exists(newProjectPath))
            {
                ret = Gxw3SaveAsExists;
            }
            else if (!Directory.Exists(Path.GetDirectoryName(newProjectPath)))
            {
                ret = Gxw3SaveFailed;
            }
            else
            {
                session.File.Root.SetAttributeValue("title", newTitle);
                session.File.Root.SetAttributeValue("packageType", Gxw3PackageType);
                session.Key = KeyOf(newProjectPath);
                session.FilePath = newProjectPath;
                session.ReadOnly = false;
                ret = Save(session, Gxw3Ok, Gxw3AccessDenied, Gxw3SaveFailed);
            }
            return S_OK;
        }

        public int ChangePlcType(byte[] processID, uint plcSeries, uint plcType, string userName, string password, string newProjectPath, bool bOverwrite, out int ret)
        {
            return ChangePlcTypeExt(processID, plcSeries, plcType, 0, userName, password, newProjectPath, bOverwrite, out ret);
        }

        public int ChangePlcTypeExt(byte[] processID, uint plcSeries, uint plcType, uint operationMode, string userName, string password, string newProjectPath, bool bOverwrite, out int ret)
        {
            Session session = FindSession(processID);
            string name;
            if (session == null)
            {
                ret = Gxw3BadArgument;
            }
            else if (plcSeries != 10 && plcSeries != 11)
            {
                ret = Gxw3InvalidPlcSeries;
            }
            else if (!gxw3Cpus.TryGetValue(plcType, out name) || (plcType == 0x210) != (plcSeries == 11))
            {
                ret = Gxw3InvalidPlcType;
            }
            else
            {
                XElement root = session.File.Root;
                root.SetAttributeValue("plcType", name);
                root.SetAttributeValue("plcSeries", plcSeries);
                root.SetAttributeValue("plcTypeCode", plcType);
                root.SetAttributeValue("operationMode", operationMode);
                session.Dirty = true;
                ret = Gxw3Ok;
            }
            return S_OK;
        }

        public int ImportProjectXml(byte[] processID, string xmlPath, int importFlags, int importMode, string reserve, out int errors, out int ret)
        {
            errors = 0;
            Session session = FindSession(processID);
            XElement imported = File.Exists(xmlPath) ? ReadProjectXml(xmlPath) : null;
            if (session == null)
            {
                ret = Gxw3BadArgument;
            }
            else if (imported == null)
            {
                errors = 1;
                ret = Gxw3InvalidXmlFile;
            }
            else
            {
                MergeProject(session.File, imported);
                session.Dirty = true;
                ret = Gxw3Ok;
            }
            return S_OK;
        }

        // Writes the project XML as UTF-16 with a byte order mark.
        public int ExportProjectXml(byte[] processID, string xmlPath, bool blFormat, out int errors, out int ret)
        {
            errors = 0;
            Session session = FindSession(processID);
            XElement project = session == null ? null : ProjectXml(session.File);
            if (session == null)
            {
                ret = Gxw3BadArgument;
            }
            else if (project == null)
            {
                ret = Gxw3SaveFailed;
            }
            else
            {
                WriteProjectXml(project, xmlPath, new UnicodeEncoding(false, true));
                ret = Gxw3Ok;
            }
            return S_OK;
        }

        public int DeleteProjectViewObject(byte[] processID, string objectName, int objectType, out int ret)
        {
            Session session = FindSession(processID);
            XElement project = session == null ? null : ProjectXml(session.File);
            string[] path;
            if (session == null || !gxw3ObjectPaths.TryGetValue(objectType, out path))
            {
                ret = Gxw3BadArgument;
            }
            else if (project == null || !Remove(Children(project, path).Where(e => NameOf(e) == objectName)))
            {
                ret = Gxw3DeleteFailed;
            }
            else
            {
                session.Dirty = true;
                ret = Gxw3Ok;
            }
            return S_OK;
        }

        // The stand-in checks no user name or password.
        public int OpenProjectWithPassword(string projectPath, ushort timeOut, int userInterfaceMode, string userName, string password, byte[] processID, out bool isReadOnly, out int ret)
        {
            return OpenProject(projectPath, timeOut, userInterfaceMode, processID, out isReadOnly, out ret);
        }

        public int GetPlcType(byte[] processID, out uint plcType, out uint plcSeries, out int ret)
        {
            plcType = 0;
            plcSeries = 0;
            ret = 0;
            return E_NOTIMPL;
        }

        public int AttachProject(string projectPath, byte[] processID, out bool isReadOnly, out int ret)
        {
            isReadOnly = false;
            ret = 0;
            return E_NOTIMPL;
        }

        public int CreateNewProject(string projectPath, string title, int saveType, int plcSeries, int plcType, int languageType, ushort timeOut, int userInterfaceMode, byte[] processID, out int ret)
        {
            ret = 0;
            return E_NOTIMPL;
        }
    }
}
