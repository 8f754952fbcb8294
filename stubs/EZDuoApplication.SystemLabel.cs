/*
 * Stand-in for the engineering tool's COM automation server off Windows: the system-label store
 * (IEZDuoMSF_SystemLabel). Each workspace keeps one store file, MMS.xml, of projects, structures
 * and labels with their devices. Saving a workspace project registers the global labels it
 * discloses, with the device addresses its XML gives or the next free D (word) and M (bit)
 * devices. Vendor status 0xF3010001 is success.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace EZSocketDuo
{
    internal partial class EZDuoApplication
    {
        /// <summary>
        /// OpenMMS loads a workspace's store file into memory under a fresh instance id. The calls
        /// that take that id read or edit the in-memory XML through WithStore and set Dirty, and
        /// CloseMMS writes a dirty store back and drops the id, so edits not followed by a close
        /// are lost when Terminate clears the table. SyncSystemLabels works apart from that table.
        /// It loads the store file itself, updates it under the shared lock and saves it at once,
        /// but only when the file exists and already names the project. Project, label and
        /// structure ids and the next free M and D devices come from counters kept as attributes on
        /// the store's root element.
        /// </summary>
        private const int LabelOk = unchecked((int)0xF3010001);
        private const int LabelGeneral = unchecked((int)0xF3010005);
        private const int LabelExists = unchecked((int)0xF3010006);
        private const int LabelNotFound = unchecked((int)0xF3010008);
        private const int LabelInvalidMMS = unchecked((int)0xF3010016);
        private const string StoreFile = "MMS.xml";
        private const int FirstStructID = 2000;

        // Type codes of the store for the elementary types; a structure's code is its id.
        private static readonly Dictionary<string, int> typeCodes = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            { "BOOL", 10 }, { "INT", 20 }, { "DINT", 30 }, { "WORD", 40 }, { "DWORD", 50 }, { "REAL", 60 },
            { "LREAL", 70 }, { "string", 80 }, { "TIME", 90 }, { "TIMER", 100 }, { "COUNTER", 110 },
            { "RETENTIVETIMER", 120 }, { "POINTER", 130 },
        };

        // Words a device of each code takes; bits (code 10) are counted apart.
        private static readonly Dictionary<int, int> wordSizes = new Dictionary<int, int>
        {
            { 30, 2 }, { 50, 2 }, { 60, 2 }, { 70, 4 }, { 80, 16 }, { 90, 2 },
        };

        private static int lastInstanceID;

        private class Store
        {
            public string Folder;
            public bool Dirty;
            public XElement Xml;

            public IEnumerable<XElement> Projects { get { return Xml.Elements("project"); } }
            public IEnumerable<XElement> Structs { get { return Xml.Elements("struct"); } }
            public IEnumerable<XElement> Labels { get { return Xml.Elements("label"); } }

            public int NextID(string counter, int first)
            {
                int id = (int?)Xml.Attribute(counter) ?? first;
                Xml.SetAttributeValue(counter, id + 1);
                return id;
            }

            public static Store Load(string folder)
            {
                string path = Path.Combine(folder, StoreFile);
                return new Store { Folder = folder, Xml = File.Exists(path) ? XElement.Load(path) : new XElement("mms") };
            }

            public void Save()
            {
                Xml.Save(Path.Combine(Folder, StoreFile));
                Dirty = false;
            }
        }

        // Open stores of this object by instance id.
        private readonly Dictionary<int, Store> stores = new Dictionary<int, Store>();

        private static int Id(XElement element)
        {
            return (int)element.Attribute("id");
        }

        public int InitializeEX(uint mSFFunctionVersion, out int returnCode)
        {
            returnCode = LabelOk;
            return S_OK;
        }

        public int Terminate(out int returnCode)
        {
            stores.Clear();
            returnCode = LabelOk;
            return S_OK;
        }

        public int OpenMMS(string workSpacePath, string projName, int appType, ref ST_MSF_SYSTEMLBL_SP_VER version, out int instanceID, out int projID, out int returnCode)
        {
            instanceID = 0;
            projID = 0;
            if (!IsWorkspace(workSpacePath))
            {
                returnCode = LabelInvalidMMS;
                return S_OK;
            }
            Store store = Store.Load(workSpacePath);
            XElement project = store.Projects.FirstOrDefault(p => NameOf(p).Equals(projName, StringComparison.OrdinalIgnoreCase));
            projID = project == null ? 0 : Id(project);
            instanceID = System.Threading.Interlocked.Increment(ref lastInstanceID);
            stores[instanceID] = store;
            returnCode = LabelOk;
            return S_OK;
        }

        public int CloseMMS(int instanceID, out int returnCode)
        {
            Store store;
            if (!stores.TryGetValue(instanceID, out store))
            {
                returnCode = LabelGeneral;
                return S_OK;
            }
            if (store.Dirty)
            {
                store.Save();
            }
            stores.Remove(instanceID);
            returnCode = LabelOk;
            return S_OK;
        }

        // Runs action on the open store, or answers that the instance is unknown.
        private int WithStore(int instanceID, out int returnCode, Func<Store, int> action)
        {
            Store store;
            returnCode = stores.TryGetValue(instanceID, out store) ? action(store) : LabelGeneral;
            return S_OK;
        }

        public int AddProject(int instanceID, ref ST_MSF_SYSTEMLBL_PR_INFO project, out int returnCode)
        {
            ST_MSF_SYSTEMLBL_PR_INFO info = project;
            int result = WithStore(instanceID, out returnCode, store =>
            {
                if (store.Projects.Any(p => NameOf(p).Equals(info.ProjectName, StringComparison.OrdinalIgnoreCase)))
                {
                    return LabelExists;
                }
                info.ProjectID = store.NextID("nextProjectID", 1);
                store.Xml.Add(new XElement("project", new XAttribute("id", info.ProjectID), new XAttribute("name", info.ProjectName), new XAttribute("appType", info.AppType)));
                store.Dirty = true;
                return LabelOk;
            });
            project = info;
            return result;
        }

        // A deleted project's labels keep no defining project and lose it as a reference.
        public int DeleteProject(int instanceID, int projID, out int returnCode)
        {
            return WithStore(instanceID, out returnCode, store =>
            {
                if (!Remove(store.Projects.Where(p => Id(p) == projID)))
                {
                    return LabelNotFound;
                }
                foreach (XElement label in store.Labels.Where(l => (int)l.Attribute("projectID") == projID))
                {
                    label.SetAttributeValue("projectID", 0);
                }
                Remove(store.Labels.Elements("ref").Where(r => Id(r) == projID));
                store.Dirty = true;
                return LabelOk;
            });
        }

        public int DeleteSystemLabels(int instanceID, int systemLabelIDCount, int[] systemLabelID, out int returnCode)
        {
            return WithStore(instanceID, out returnCode, store =>
            {
                Remove(store.Labels.Where(l => systemLabelID.Take(systemLabelIDCount).Contains(Id(l))));
                store.Dirty = true;
                return LabelOk;
            });
        }

        /// <summary>
        /// In this stub the call returns E_NOTIMPL and leaves the store untouched, while the real
        /// server carries it out.
        /// </summary>
        public int DeleteSystemStructures(int instanceID, int systemStructIDCount, int[] systemStructID, out int returnCode)
        {
            returnCode = 0;
            return E_NOTIMPL;
        }

        public int GetProjects(int instanceID, out int projectStartNo, out int projectCount, out ST_MSF_SYSTEMLBL_PR_INFO[] project, out int returnCode)
        {
            ST_MSF_SYSTEMLBL_PR_INFO[] found = new ST_MSF_SYSTEMLBL_PR_INFO[0];
            int result = WithStore(instanceID, out returnCode, store =>
            {
                found = store.Projects.Select(p => new ST_MSF_SYSTEMLBL_PR_INFO { ProjectID = Id(p), ProjectName = NameOf(p), AppType = (int)p.Attribute("appType") }).ToArray();
                return LabelOk;
            });
            projectStartNo = 0;
            projectCount = found.Length;
            project = found;
            return result;
        }

        public int GetAllSystemLabels(int instanceID, out int systemLabelStartNo, out int systemLabelCount, out ST_MSF_SYSTEMLBL_SL_INFO[] systemLabel, out int returnCode)
        {
            return GetDirectSystemLabels(instanceID, -1, out systemLabelStartNo, out systemLabelCount, out systemLabel, out returnCode);
        }

        // The labels a project defines; projID -1 gives every label.
        public int GetDirectSystemLabels(int instanceID, int projID, out int systemLabelStartNo, out int systemLabelCount, out ST_MSF_SYSTEMLBL_SL_INFO[] systemLabel, out int returnCode)
        {
            ST_MSF_SYSTEMLBL_SL_INFO[] found = new ST_MSF_SYSTEMLBL_SL_INFO[0];
            int result = WithStore(instanceID, out returnCode, store =>
            {
                found = store.Labels.Where(l => projID == -1 || (int)l.Attribute("projectID") == projID).Select(LabelInfo).ToArray();
                return LabelOk;
            });
            systemLabelStartNo = 0;
            systemLabelCount = found.Length;
            systemLabel = found;
            return result;
        }

        public int GetAllSystemStructures(int instanceID, out int systemStructStartNo, out int systemStructCount, out ST_MSF_SYSTEMLBL_ST_INFO[] systemStruct, out int returnCode)
        {
            ST_MSF_SYSTEMLBL_ST_INFO[] found = new ST_MSF_SYSTEMLBL_ST_INFO[0];
            int result = WithStore(instanceID, out returnCode, store =>
            {
                found = store.Structs.Select(s =>
                {
                    ST_MSF_SYSTEMLBL_ST_ELEM[] elems = s.Elements("elem").Select((e, i) => new ST_MSF_SYSTEMLBL_ST_ELEM { SystemStructElemName = NameOf(e), DataType = (int)e.Attribute("dataType"), Position = i }).ToArray();
                    return new ST_MSF_SYSTEMLBL_ST_INFO { SystemStructID = Id(s), Elems = elems };
                }).ToArray();
                return LabelOk;
            });
            systemStructStartNo = 0;
            systemStructCount = found.Length;
            systemStruct = found;
            return result;
        }

        public int GetReferenceProjects(int instanceID, int systemLabelID, out int defProjID, out int refProjIDStartNo, out int refProjIDCount, out int[] refProjID, out int returnCode)
        {
            int definedBy = 0;
            int[] found = new int[0];
            int result = WithStore(instanceID, out returnCode, store =>
            {
                XElement label = store.Labels.FirstOrDefault(l => Id(l) == systemLabelID);
                if (label == null)
                {
                    return LabelNotFound;
                }
                definedBy = (int)label.Attribute("projectID");
                found = label.Elements("ref").Select(Id).ToArray();
                return LabelOk;
            });
            defProjID = definedBy;
            refProjIDStartNo = 0;
            refProjIDCount = found.Length;
            refProjID = found;
            return result;
        }

        // Every device of a structure-array label: array element first, then member.
        public int GetStructureArrayDeviceList(ref ST_MSF_SYSTEMLBL_SL_INFO systemLabel, ref ST_MSF_SYSTEMLBL_ST_INFO systemLabelID, out int deviceCount, out ST_MSF_SYSTEMLBL_SL_DEVICE[] device, out int returnCode)
        {
            int id = systemLabel.SystemLabelID;
            XElement label = stores.Values.SelectMany(s => s.Labels).FirstOrDefault(l => Id(l) == id);
            device = label == null ? new ST_MSF_SYSTEMLBL_SL_DEVICE[0] : Devices(label);
            deviceCount = device.Length;
            returnCode = label == null ? LabelNotFound : LabelOk;
            return S_OK;
        }

        private static ST_MSF_SYSTEMLBL_SL_INFO LabelInfo(XElement label)
        {
            return new ST_MSF_SYSTEMLBL_SL_INFO
            {
                SystemLabelID = Id(label),
                LabelName = NameOf(label),
                DataType = (int)label.Attribute("dataType"),
                ProjectID = (int)label.Attribute("projectID"),
                Remark = (string)label.Attribute("remark") ?? string.Empty,
                Devices = Devices(label),
            };
        }

        // A label's devices; in an array of n elements each element takes an equal share, and a
        // device's position is its place within the element.
        private static ST_MSF_SYSTEMLBL_SL_DEVICE[] Devices(XElement label)
        {
            List<string> names = label.Elements("device").Select(NameOf).ToList();
            int elements = Math.Max(1, (int?)label.Attribute("arrayCount") ?? 0);
            int share = Math.Max(1, names.Count / elements);
            return names.Select((name, i) => new ST_MSF_SYSTEMLBL_SL_DEVICE { Device = name, Index = new[] { i / share, 0, 0 }, Position = i % share }).ToArray();
        }

        // Registers the global labels a saved workspace project discloses. Labels the project no
        // longer discloses keep no defining project; the labels it browses list it as a reference.
        private static void SyncSystemLabels(string projectFile, XElement project)
        {
            bool folderProject = Path.GetFileName(projectFile) == Gxw2ProjectFile;
            string projectName = folderProject ? Path.GetFileName(Path.GetDirectoryName(projectFile)) : Path.GetFileNameWithoutExtension(projectFile);
            string workspace = Path.GetDirectoryName(folderProject ? Path.GetDirectoryName(projectFile) : projectFile);
            if (project == null || !IsWorkspace(workspace) || !File.Exists(Path.Combine(workspace, StoreFile)))
            {
                return;
            }
            lock (sync)
            {
                Store store = Store.Load(workspace);
                XElement registered = store.Projects.FirstOrDefault(p => NameOf(p).Equals(projectName, StringComparison.OrdinalIgnoreCase));
                if (registered == null)
                {
                    return;
                }
                int projID = Id(registered);
                var disclosed = new List<XElement>();
                Remove(store.Labels.Elements("ref").Where(r => Id(r) == projID));
                foreach (XElement variable in Children(project, "instances", "configurations", "configuration", "globalVars", "variable"))
                {
                    XElement sysLabel = variable.Descendants().FirstOrDefault(e => e.Name.LocalName == "sysLabel" || e.Name.LocalName == "systemLabel");
                    string relation = sysLabel == null ? string.Empty : (string)sysLabel.Attribute("relation") ?? string.Empty;
                    string name = sysLabel == null || string.IsNullOrEmpty((string)sysLabel.Attribute("name")) ? NameOf(variable) : (string)sysLabel.Attribute("name");
                    XElement label = store.Labels.FirstOrDefault(l => NameOf(l).Equals(name, StringComparison.OrdinalIgnoreCase));
                    if (relation.StartsWith("disclose", StringComparison.OrdinalIgnoreCase))
                    {
                        disclosed.Add(RegisterLabel(store, project, variable, label, name, projID));
                    }
                    else if (label != null && (relation.Equals("browse", StringComparison.OrdinalIgnoreCase) || relation.Equals("reference", StringComparison.OrdinalIgnoreCase)))
                    {
                        label.Add(new XElement("ref", new XAttribute("id", projID)));
                    }
                }
                foreach (XElement label in store.Labels.Where(l => (int)l.Attribute("projectID") == projID && !disclosed.Contains(l)))
                {
                    label.SetAttributeValue("projectID", 0);
                }
                store.Save();
            }
        }

        private static XElement RegisterLabel(Store store, XElement project, XElement variable, XElement label, string name, int projID)
        {
            XElement type = variable.Elements().FirstOrDefault(e => e.Name.LocalName == "type");
            XElement array = type == null ? null : type.Elements().FirstOrDefault(e => e.Name.LocalName == "array");
            int arrayCount = 0;
            if (array != null)
            {
                XElement dimension = array.Elements().First(e => e.Name.LocalName == "dimension");
                arrayCount = (int)dimension.Attribute("upper") - (int)dimension.Attribute("lower") + 1;
                type = array.Elements().First(e => e.Name.LocalName == "baseType");
            }
            int dataType = TypeCode(store, project, type);
            XElement structure = store.Structs.FirstOrDefault(s => Id(s) == dataType);
            List<int> memberTypes = structure == null ? new List<int> { dataType } : structure.Elements("elem").Select(e => (int)e.Attribute("dataType")).ToList();

            if (label == null)
            {
                label = new XElement("label", new XAttribute("id", store.NextID("nextLabelID", 1)), new XAttribute("name", name));
                store.Xml.Add(label);
            }
            bool sameType = (int?)label.Attribute("dataType") == dataType && ((int?)label.Attribute("arrayCount") ?? 0) == arrayCount;
            label.SetAttributeValue("dataType", dataType);
            label.SetAttributeValue("arrayCount", arrayCount);
            label.SetAttributeValue("projectID", projID);
            XElement remark = variable.Descendants().FirstOrDefault(e => e.Name.LocalName == "remark" || (string)e.Attribute("name") == "xhtmlLabel");
            label.SetAttributeValue("remark", remark == null ? string.Empty : remark.Value);

            List<string> devices = ExplicitDevices(variable, structure, memberTypes, Math.Max(1, arrayCount));
            if (devices == null && sameType && label.Elements("device").Any())
            {
                return label;
            }
            if (devices == null)
            {
                devices = new List<string>();
                for (int i = 0; i < Math.Max(1, arrayCount); i++)
                {
                    devices.AddRange(memberTypes.Select(code => NextDevice(store, code)));
                }
            }
            label.Elements("device").Remove();
            label.Add(devices.Select(d => new XElement("device", new XAttribute("name", d))));
            return label;
        }

        // The addresses the XML gives: the label's own for an elementary type (an array counts up
        // from it), one per member for a structure (GXW2 structMemberAddress, GXW3 member); null
        // when it gives none.
        private static List<string> ExplicitDevices(XElement variable, XElement structure, List<int> memberTypes, int elements)
        {
            if (structure == null)
            {
                string address = (string)variable.Attribute("address");
                if (string.IsNullOrEmpty(address))
                {
                    return null;
                }
                int step = memberTypes[0] == 10 ? 1 : WordSize(memberTypes[0]);
                return Enumerable.Range(0, elements).Select(i => Offset(address, i * step)).ToList();
            }
            Dictionary<string, string> members = variable.Descendants().Where(e => e.Name.LocalName == "structMemberAddress" || e.Name.LocalName == "member")
                .ToDictionary(e => NameOf(e), e => (string)e.Attribute("address"), StringComparer.OrdinalIgnoreCase);
            List<string> devices = structure.Elements("elem").Select(e => members.TryGetValue(NameOf(e), out string address) ? address : null).ToList();
            return elements == 1 && devices.All(d => !string.IsNullOrEmpty(d)) ? devices : null;
        }

        private static int WordSize(int code)
        {
            return wordSizes.TryGetValue(code, out int size) ? size : 1;
        }

        private static string Offset(string device, int offset)
        {
            Match match = Regex.Match(device, @"^(\D+)(\d+)$");
            return match.Success ? match.Groups[1].Value + (int.Parse(match.Groups[2].Value) + offset) : device;
        }

        private static string NextDevice(Store store, int code)
        {
            if (code == 10)
            {
                return "M" + store.NextID("nextBit", 0);
            }
            int word = (int?)store.Xml.Attribute("nextWord") ?? 0;
            store.Xml.SetAttributeValue("nextWord", word + WordSize(code));
            return "D" + word;
        }

        // The store's code for a type element: elementary, timer-like or a structure, which is
        // added to the store with its members when it is new.
        private static int TypeCode(Store store, XElement project, XElement type)
        {
            XElement item = type == null ? null : type.Elements().FirstOrDefault();
            if (item == null)
            {
                return 0;
            }
            string name = item.Name.LocalName == "derived" ? NameOf(item) : item.Name.LocalName;
            if (typeCodes.TryGetValue(name, out int code))
            {
                return code;
            }
            XElement definition = Children(project, "types", "dataTypes", "dataType").FirstOrDefault(d => NameOf(d) == name);
            if (item.Name.LocalName != "derived" || definition == null)
            {
                return 0;
            }
            var elems = definition.Descendants().Where(e => e.Name.LocalName == "variable")
                .Select(v => new XElement("elem", new XAttribute("name", NameOf(v)), new XAttribute("dataType", TypeCode(store, project, v.Elements().FirstOrDefault(e => e.Name.LocalName == "type"))))).ToList();
            XElement structure = store.Structs.FirstOrDefault(s => NameOf(s) == name);
            if (structure == null)
            {
                structure = new XElement("struct", new XAttribute("id", store.NextID("nextStructID", FirstStructID)), new XAttribute("name", name));
                store.Xml.Add(structure);
            }
            structure.Elements("elem").Remove();
            structure.Add(elems);
            return Id(structure);
        }
    }
}
