/*
 * Loads a project into the parser's project model, either from a UTF-16 file or from an XML string
 * that must first pass schema validation. It then exposes the project's global label lists, POUs
 * split by kind, struct types and project folders as wrapper objects. Both load paths share
 * LoadProjectConfig, which builds these collections and then links each derived label type to its
 * struct definition, leaving names that belong to functions or function blocks untouched. The raw
 * project object is kept in gxw3Project, and Save, GetXmlString and ExtractStructDelete work on
 * it. Load or LoadXml has to run before those members and ClearAddress, because only
 * GetProgramSetting checks IsLoaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Linq;
using System.Xml.Serialization;
using Gxw3XmlParser;

namespace EZSocketDuo
{
    internal class XmlGxw3Project
    {
        /// <summary>
        /// Set only at the end of a load that did not throw; GetProgramSetting returns an empty
        /// list while it is false.
        /// </summary>
        protected bool isLoaded = false;
        /// <summary>
        /// The deserialized project that Save, GetXmlString, GetProgramSetting and
        /// ExtractStructDelete read and modify.
        /// </summary>
        protected project gxw3Project;

        // 外部入力
        protected IEnumerable<XmlGxw3GlobalLabelList> globalLabel;

        public IEnumerable<XmlGxw3GlobalLabelList> GlobalLabel
        {
            get { return globalLabel; }
        }

        /// <summary>
        /// Assigned by LoadProjectConfig and null until a load runs; a second load replaces every
        /// collection.
        /// </summary>
        protected IEnumerable<XmlGxw3Pou> programs;
        protected IEnumerable<XmlGxw3Pou> functions;
        protected IEnumerable<XmlGxw3Pou> functionBlocks;
        protected IEnumerable<XmlGxw3Struct> structData;
        protected IEnumerable<XmlGxw3ProjectFolder> projectFolder;

        public IEnumerable<XmlGxw3Pou> Programs
        {
            get { return programs; }
        }

        public IEnumerable<XmlGxw3Pou> Functions
        {
            get { return functions; }
        }

        public IEnumerable<XmlGxw3Pou> FunctionBlocks
        {
            get { return functionBlocks; }
        }

        public IEnumerable<XmlGxw3Struct> StructData
        {
            get { return structData; }
        }

        public IEnumerable<XmlGxw3ProjectFolder> ProjectFolder
        {
            get { return projectFolder; }
        }

        public bool IsLoaded
        {
            get { return isLoaded; }
        }

        public XmlGxw3Project()
        {
        }

        /// <summary>
        /// Validates the XML against GXW3_PLCOpen.Combined.xsd, which is resolved next to the
        /// running assembly's file. It returns false on any validation error and on any exception,
        /// including a missing schema file or XML that is not well formed.
        /// </summary>
        public static bool IsCorrectXmlFormat(string xml)
        {
            bool result = true;
            try
            {
                var schemaSets = new XmlSchemaSet();
                var schemaFileUri = new Uri(new Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase), "./GXW3_PLCOpen.Combined.xsd");
                var schemaFilePath = schemaFileUri.LocalPath;
                schemaSets.Add(null, schemaFilePath);

                var readerSettings = new XmlReaderSettings();
                readerSettings.Schemas = schemaSets;
                readerSettings.ValidationType = ValidationType.Schema;

                List<XmlSchemaException> errorList = new List<XmlSchemaException>();
                // With a handler attached, schema violations are collected instead of thrown, so
                // every error is gathered and the count is judged after reading.
                readerSettings.ValidationEventHandler += new ValidationEventHandler(
                    (object sender, ValidationEventArgs args) =>
                    {
                        errorList.Add(args.Exception);
                    });

                // The string is turned into UTF-16 bytes for the reader; the loaded document is
                // discarded because only the validation outcome is needed.
                using (var memoryStream = new System.IO.MemoryStream(System.Text.Encoding.Unicode.GetBytes(xml)))
                {
                    XDocument document = XDocument.Load(XmlReader.Create(memoryStream, readerSettings));
                }

                if (errorList.Count > 0)
                {
                    result = false;
                }
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// A string that fails validation is rejected with a plain Exception before any field is
        /// touched, so the previous load stays intact.
        /// </summary>
        public void LoadXml(string xml)
        {
            project pro = null;

            if (!IsCorrectXmlFormat(xml))
            {
                throw new Exception();
            }

            LoadProjectInstanceXml(xml, out pro);
            LoadProjectConfig(pro);
            gxw3Project = pro;
            // Set last, so it becomes true only after both conversion and config extraction have
            // finished without an exception.
            isLoaded = true;
        }

        /// <summary>
        /// Unlike LoadXml, this path does no schema validation; the file is deserialized directly.
        /// </summary>
        public void Load(string filename)
        {
            project pro = null;

            LoadProjectInstance(filename, out pro);
            LoadProjectConfig(pro);
            gxw3Project = pro;
            isLoaded = true;
        }

        /// <summary>
        /// Writes gxw3Project as UTF-16 XML and overwrites any existing file.
        /// </summary>
        public void Save(string filename)
        {
            SaveProjectInstance(filename, gxw3Project);
        }

        public string GetXmlString()
        {
            string xml;
            XmlGxw3Utility.ConvertToText(gxw3Project, out xml);
            return xml;
        }

        /// <summary>
        /// Lists one entry per resource of the first configuration only. It returns an empty list
        /// when nothing is loaded or there are no configurations, and a resource without
        /// documentation gets an empty comment rather than null.
        /// </summary>
        public List<ProgramFile> GetProgramSetting()
        {
            List<ProgramFile> programFiles = new List<ProgramFile>();
            if (isLoaded)
            {
                if (gxw3Project.instances.configurations != null &&
                    gxw3Project.instances.configurations.Length > 0)
                {
                    var resource = gxw3Project.instances.configurations[0].resource;
                    if (resource != null)
                    {
                        foreach (var resourceItem in resource)
                        {
                            string name = resourceItem.name;

                            string comment = string.Empty;
                            if (resourceItem.documentation != null)
                            {
                                comment = resourceItem.documentation.InnerText;
                            }

                            programFiles.Add(
                                new ProgramFile(name, comment));
                        }
                    }
                }
            }

            return programFiles;
        }


        /// <summary>
        /// Clears the address of every non-constant global label: a single-address type gets an
        /// empty string, and any other type has its member addresses cleared through
        /// ClearMemberAddress. Constant labels keep their values.
        /// </summary>
        public void ClearAddress()
        {
            foreach (var dataList in globalLabel)
            {
                foreach (var labelItem in dataList.Labels)
                {
                    if (labelItem.IsConstantLabel == false)
                    {
                        if (XmlGxw3Label.IsSingleAddressType(labelItem.DataType))
                        {
                            labelItem.Address = string.Empty;
                        }
                        else
                        {
                            labelItem.ClearMemberAddress();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the struct data types whose wrapper has DeleteFlg set. Wrappers and struct
        /// entries are paired by position, which matches because ExtractStruct built StructData
        /// from the same array, in the same order, with the same IsStructData test. Example:
        /// structs S0, S1 and S2 with only S1 flagged removes the second struct type and keeps
        /// every non-struct type. The pairing holds only while StructData and types.dataTypes both
        /// come from the same load.
        /// </summary>
        public void ExtractStructDelete()
        {
            List<projectTypesDataType> dataTypes = new List<projectTypesDataType>();

            dataTypes = gxw3Project.types.dataTypes.ToList();
            List<projectTypesDataType> structTypes = dataTypes.FindAll(x => XmlGxw3Struct.IsStructData(x));
            int i = 0;
            foreach (var structDataBase in StructData) {
                if (structDataBase.DeleteFlg == true) {
                    dataTypes.Remove(structTypes[i]);
                }
                i++;
            }
            gxw3Project.types.dataTypes = dataTypes.ToArray();

        }


        private void LoadProjectInstanceXml(string xml, out project xmlInstance)
        {
            XmlGxw3Utility.ConvertToObject(xml, out xmlInstance);
        }

        /// <summary>
        /// DTD processing is prohibited and no resolver is set, so the file cannot pull in DTDs or
        /// external entities; the catch only rethrows, so failures reach the caller unchanged.
        /// </summary>
        private void LoadProjectInstance(string filename, out project xmlInstance)
        {
            xmlInstance = null;
            try
            {
                var serializer = new XmlSerializer(typeof(project));
                using (var sr = new StreamReader(filename, Encoding.Unicode))
                {
                    var readerSettings = new XmlReaderSettings();
                    readerSettings.DtdProcessing = DtdProcessing.Prohibit;
                    readerSettings.XmlResolver = null;
                    using (var reader = XmlReader.Create(sr, readerSettings))
                    {
                        xmlInstance = (project)serializer.Deserialize(reader);
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Labels, POUs and structs must all exist before the two ApplyStructToDataType passes,
        /// because those passes look up struct, function and function-block names; folders do not
        /// depend on the others and are read last.
        /// </summary>
        private void LoadProjectConfig(project xmlInstance)
        {
            globalLabel = ExtractGlobalLabelList(xmlInstance);

            List<XmlGxw3Pou> programs;
            List<XmlGxw3Pou> functions;
            List<XmlGxw3Pou> functionBlocks;
            ExtractPous(xmlInstance, out programs, out functions, out functionBlocks);
            this.programs = programs;
            this.functions = functions;
            this.functionBlocks = functionBlocks;

            this.structData = ExtractStruct(xmlInstance);

            ApplyStructToDataType(globalLabel, structData, functions, functionBlocks);
            ApplyStructToDataType(programs, structData, functions, functionBlocks);

            projectFolder = ExtractProjectFolder(xmlInstance);
        }

        /// <summary>
        /// Global var lists with the same name across configurations are merged into one
        /// XmlGxw3GlobalLabelList, and its title and comment come from the first list with that
        /// name. Example: two configurations that each hold a list "G" give one entry containing
        /// the variables of both.
        /// </summary>
        private List<XmlGxw3GlobalLabelList> ExtractGlobalLabelList(project xmlInstance)
        {
            List<XmlGxw3GlobalLabelList> globalLabelExtrat = new List<XmlGxw3GlobalLabelList>();

            if ((xmlInstance.instances != null) &&
                (xmlInstance.instances.configurations != null))
            {
                foreach (projectInstancesConfiguration xmlInstanceConfigurationItem in xmlInstance.instances.configurations)
                {
                    if (xmlInstanceConfigurationItem.globalVars != null)
                    {
                        foreach (varList variableList in xmlInstanceConfigurationItem.globalVars)
                        {
                            XmlGxw3GlobalLabelList labelList;
                            int index = globalLabelExtrat.FindIndex(x => (x.DataName == variableList.name));

                            if (index >= 0)
                            {
                                labelList = globalLabelExtrat[index];
                            }
                            else
                            {
                                string name = variableList.name;
                                string title = XmlGxw3GlobalLabelList.ExtractTitle(variableList);
                                string comment = XmlGxw3GlobalLabelList.ExtractComment(variableList);
                                labelList = new XmlGxw3GlobalLabelList(name, title, comment);
                                globalLabelExtrat.Add(labelList);
                            }
                            labelList.AddVariableList(variableList);
                        }
                    }
                }
            }

            return globalLabelExtrat;
        }

        /// <summary>
        /// POUs of any other kind are dropped; all three lists are empty rather than null when the
        /// project has no pous.
        /// </summary>
        private void ExtractPous(project xmlInstance,
            out List<XmlGxw3Pou> programs,
            out List<XmlGxw3Pou> functions,
            out List<XmlGxw3Pou> functionBlocks)
        {
            programs = new List<XmlGxw3Pou>();
            functions = new List<XmlGxw3Pou>();
            functionBlocks = new List<XmlGxw3Pou>();

            if ((xmlInstance.types != null) &&
                (xmlInstance.types.pous != null))
            {
                foreach (projectTypesPou pou in xmlInstance.types.pous)
                {
                    XmlGxw3Pou instance = XmlGxw3Pou.CreateInstance(pou);

                    switch (instance.Type)
                    {
                        case pouType.program:
                            programs.Add(instance);
                            break;
                        case pouType.function:
                            functions.Add(instance);
                            break;
                        case pouType.functionBlock:
                            functionBlocks.Add(instance);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps only data types that pass IsStructData, in array order; ExtractStructDelete
        /// depends on this order.
        /// </summary>
        private List<XmlGxw3Struct> ExtractStruct(project xmlInstance)
        {
            var structData = new List<XmlGxw3Struct>();
            if ((xmlInstance.types != null) &&
                (xmlInstance.types.dataTypes != null))
            {
                foreach (projectTypesDataType dataType in xmlInstance.types.dataTypes)
                {
                    if (XmlGxw3Struct.IsStructData(dataType))
                    {
                        string name = dataType.name;
                        string title = XmlGxw3Struct.ExtractTitle(dataType);
                        string comment = XmlGxw3Struct.ExtractComment(dataType);

                        XmlGxw3Struct addStruct = new XmlGxw3Struct(name, title, comment);
                        addStruct.SetVariableList(dataType);
                        structData.Add(addStruct);
                        
                    }
                }
            }
            return structData;
        }

        /// <summary>
        /// Visits only the derived-type labels of each global list; null lists are skipped and
        /// empty input returns at once.
        /// </summary>
        private void ApplyStructToDataType(
            IEnumerable<XmlGxw3GlobalLabelList> lists,
            IEnumerable<XmlGxw3Struct> structData,
            IEnumerable<XmlGxw3Pou> functionNameList,
            IEnumerable<XmlGxw3Pou> functionBlockNameList)
        {
            if (lists == null || lists.Count() <= 0)
            {
                return;
            }

            foreach (var globalLabelList in lists)
            {
                if (globalLabelList == null)
                {
                    continue;
                }
                foreach (var globalLabel in globalLabelList.Labels)
                {
                    if (globalLabel.DataType.IsDerived == false)
                    {
                        continue;
                    }

                    ApplyStructToDataType(
                        globalLabel.DataType,
                        structData,
                        functionNameList,
                        functionBlockNameList);
                }
            }
        }

        /// <summary>
        /// The same pass over POU local labels; POUs without a local label list, which are the
        /// non-program ones, are skipped.
        /// </summary>
        private void ApplyStructToDataType(
            IEnumerable<XmlGxw3Pou> lists,
            IEnumerable<XmlGxw3Struct> structData,
            IEnumerable<XmlGxw3Pou> functionNameList,
            IEnumerable<XmlGxw3Pou> functionBlockNameList)
        {
            if (lists == null || lists.Count() <= 0)
            {
                return;
            }
            foreach (var pou in lists)
            {
                if ((pou == null) ||
                    (pou.LocalLabelList == null))
                {
                    continue;
                }
                foreach (var label in pou.LocalLabelList.Labels)
                {
                    if (label.DataType.IsDerived == false)
                    {
                        continue;
                    }

                    ApplyStructToDataType(label.DataType,
                        structData,
                        functionNameList,
                        functionBlockNameList);
                }
            }
        }

        /// <summary>
        /// Resolves an array through its base type and stops at any type that is not derived. A
        /// name matching a function or function block is left untouched; otherwise StructData is
        /// set to the struct with that name, or to null when none matches, which replaces any
        /// earlier value. Example: type "Motor" with a struct "Motor" is linked to it, while a type
        /// named after a function block keeps its StructData.
        /// </summary>
        private void ApplyStructToDataType(
            XmlGxw3Label.LabelDataType targetDataType,
            IEnumerable<XmlGxw3Struct> structData,
            IEnumerable<XmlGxw3Pou> functionNameList,
            IEnumerable<XmlGxw3Pou> functionBlockNameList)
        {
            // 多重配列は非対応
            XmlGxw3Label.ArrayLabelDataType arrayLabelDataType =
                targetDataType as XmlGxw3Label.ArrayLabelDataType;
            if (arrayLabelDataType != null)
            {
                ApplyStructToDataType(
                       arrayLabelDataType.BaseLabelDataType,
                        structData,
                        functionNameList,
                        functionBlockNameList);
                return;
            }

            XmlGxw3Label.DerivedLabelDataType structType = null;
            if (targetDataType is XmlGxw3Label.DerivedLabelDataType)
            {
                structType = targetDataType as XmlGxw3Label.DerivedLabelDataType;
            }

            // 対象引数がnull → 終了
            if (structType == null)
            {
                return;
            }

            // 関数 → 終了
            if (functionNameList.FirstOrDefault(x => (x.Name == structType.Name)) != null)
            {
                return;
            }

            // 関数ブロック → 終了
            if (functionBlockNameList.FirstOrDefault(x => (x.Name == structType.Name)) != null)
            {
                return;
            }

            XmlGxw3Struct targetStruct = structData.FirstOrDefault(x => (x.DataName == structType.Name));
            structType.StructData = targetStruct;
        }

        /// <summary>
        /// Collects the folders of every addData item whose payload is a projectFolders element, in
        /// the order they appear; other item kinds are ignored.
        /// </summary>
        private List<XmlGxw3ProjectFolder> ExtractProjectFolder(project xmlInstance)
        {
            List<XmlGxw3ProjectFolder> projectFolders = new List<XmlGxw3ProjectFolder>();
            if (xmlInstance.addData != null)
            {
                foreach (projectInfoData projectInfoItem in xmlInstance.addData)
                {
                    if (projectInfoItem.Item is Gxw3XmlParser.projectFolders)
                    {
                        foreach (projectFoldersFolder folder in ((Gxw3XmlParser.projectFolders)projectInfoItem.Item).folder)
                        {
                            XmlGxw3ProjectFolder projectFolder = new XmlGxw3ProjectFolder(folder);
                            projectFolders.Add(projectFolder);
                        }
                    }
                }
            }

            return projectFolders;
        }

        /// <summary>
        /// The catch only rethrows, so any I/O or serialization exception reaches Save's caller
        /// unchanged.
        /// </summary>
        private void SaveProjectInstance(string filename, project xmlInstance)
        {
            try
            {
                var serializer = new XmlSerializer(typeof(project));
                using (var sw = new StreamWriter(filename, false, Encoding.Unicode))
                {
                    serializer.Serialize(sw, xmlInstance);
                }
            }
            catch
            {
                throw;
            }
        }

#region public class
        /// <summary>
        /// Name and comment of one program resource as returned by GetProgramSetting; the private
        /// setters make it read-only outside the class.
        /// </summary>
        public class ProgramFile
        {
            public string Name { get; private set; }
            public string Comment { get; private set; }

            public ProgramFile(string name, string comment)
            {
                this.Name = name;
                this.Comment = comment;
            }
        }
#endregion
    }
}
