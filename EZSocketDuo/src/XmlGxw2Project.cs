/*
 * Loads a GXW2 project description into an XmlSerializer object graph, either from an XML string
 * checked against an XSD next to the assembly or from a file. The graph is then split into global
 * label lists, programs, functions, function blocks, structures and user libraries. LoadXml and
 * Load both deserialize first and then run LoadProjectConfig, which extracts each group and links
 * derived label types to structure definitions by name; that linking needs the function, function
 * block and structure lists already filled. The project object and the extracted lists are shared
 * state that GetXmlString, Save, ClearAddress and ExtractStructDelete work on afterwards. IsLoaded
 * becomes true only after a load finishes.
 */
namespace EZSocketDuo
{
    using Gxw2XmlParser;
    using System.Linq;
    using System.Xml;
    using System.Xml.Linq;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using System.Collections.Generic;
    using System;
    using System.IO;
    using System.Text;
    using System.Reflection;

    /// <summary>
    /// GXW2 XMLData操作クラス(クラス階層中最上位)
    /// </summary>
    internal class XmlGxw2Project
    {
        #region メンバー変数

        /// <summary>
        /// GetProgramSetting returns an empty list while this is false. Save, GetXmlString,
        /// ClearAddress and ExtractStructDelete expect a completed load before they are called.
        /// </summary>
        protected bool isLoaded = false;

        /// <summary>
        /// Deserialized project graph. Save and GetXmlString serialize it back, and
        /// ExtractStructDelete rewrites its dataTypes array in place.
        /// </summary>
        protected project gxw2Project;

        /// <summary>
        /// Holds the list built by ExtractGlobalLabelList, with one entry per distinct globalVars
        /// name across all configurations.
        /// </summary>
        protected IEnumerable<XmlGxw2GlobalLabelList> globalLabel;

        protected IEnumerable<XmlGxw2Pou> programs;

        protected IEnumerable<XmlGxw2Pou> functions;

        protected IEnumerable<XmlGxw2Pou> functionBlocks;

        /// <summary>
        /// Structure definitions in the same order as the struct entries in types.dataTypes;
        /// ExtractStructDelete relies on that order to pair the two by index.
        /// </summary>
        protected IEnumerable<XmlGxw2Struct> structData;

        protected IEnumerable<XmlGxw2UserLibrary> userLibraries;

        #endregion メンバー変数

        #region プロパティ

        /// <summary>
        /// The properties hand out the lists built during loading; they are null until Load or
        /// LoadXml has run.
        /// </summary>
        public IEnumerable<XmlGxw2GlobalLabelList> GlobalLabel
        {
            get { return this.globalLabel; }
        }

        public IEnumerable<XmlGxw2Pou> Programs
        {
            get { return this.programs; }
        }

        public IEnumerable<XmlGxw2Pou> Functions
        {
            get { return this.functions; }
        }

        public IEnumerable<XmlGxw2Pou> FunctionBlocks
        {
            get { return this.functionBlocks; }
        }

        public IEnumerable<XmlGxw2Struct> StructData
        {
            get { return this.structData; }
        }

        public IEnumerable<XmlGxw2UserLibrary> UserLibraries
        {
            get { return this.userLibraries; }
        }

        public bool IsLoaded
        {
            get { return this.isLoaded; }
        }

        #endregion プロパティ

        /// <summary>
        /// GXW2 XMLDataコンストラクタ
        /// </summary>
        public XmlGxw2Project()
        { }

        /// <summary>
        /// 指定されたXmlDataがXSDと整合するか判定する
        /// </summary>
        /// <param name="xml">判定するXmlData</param>
        /// <returns>true:XMLスキーマと一致する/false:XMLスキーマと一致しない</returns>
        public static bool IsCorrectXmlFormat(string xml)
        {
            bool result = true;

            try
            {
                // XMLスキーマをロードする。
                XmlSchemaSet schemaSet = new XmlSchemaSet();

                // The schema path is resolved against the executing assembly's CodeBase URI, so
                // GXW2_xml.xsd must sit in the same folder as the assembly file.
                Uri fileUri = new Uri(new Uri(Assembly.GetExecutingAssembly().CodeBase), "./GXW2_xml.xsd");
                string schemaFile = fileUri.LocalPath;

                schemaSet.Add(null, schemaFile);

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.Schemas = schemaSet;
                settings.ValidationType = ValidationType.Schema;

                List<XmlSchemaException> errorList = new List<XmlSchemaException>();

                // With a ValidationEventHandler attached, schema violations are collected here
                // instead of being thrown. Every violation in the document is therefore seen
                // before the result is decided.
                settings.ValidationEventHandler += (sender, args) =>
                    {
                        errorList.Add(args.Exception);
                    };

                // The string is encoded as UTF-8 bytes and validated while XDocument.Load reads
                // it; the loaded document itself is discarded.
                using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
                {
                    XDocument.Load(XmlReader.Create(stream, settings));
                }

                if (errorList.Count > 0)
                {
                    result = false;
                }
            }
            catch (Exception)
            {
                // Any exception, such as a missing or unreadable schema file or XML that is not
                // well formed, is reported as false rather than thrown.
                result = false;
            }

            return result;
        }

        /// <summary>
        /// XmlStringをメンバにロードする
        /// </summary>
        /// <param name="xml">ロード対象XmlString</param>
        /// <exception cref="Exception">Xmlフォーマット異常時に発生</exception>
        public void LoadXml(string xml)
        {
            project xmlInstance = null;

            // Validation runs first, so a string that fails the schema throws a plain Exception
            // before any member is changed.
            if(!IsCorrectXmlFormat(xml))
            {
                throw new Exception();
            }

            // GXW2プロジェクト構成XmlStringをProjectInstanceに変換する
            this.LoadProjectInstanceXml(xml, out xmlInstance);

            // ProjectInstance構成から各種構成情報を抽出する
            this.LoadProjectConfig(xmlInstance);

            // The project object and the flag are assigned last, after the extracted lists, so
            // IsLoaded turns true only when every extraction step has returned.
            this.gxw2Project = xmlInstance;
            this.isLoaded = true;
        }

        /// <summary>
        /// 指定されたファイルをメンバにロードする
        /// </summary>
        /// <param name="filename">ロード対象ファイル</param>
        /// <exception cref="Exception">ロードに失敗した場合に発生</exception>
        public void Load(string filename)
        {
            // Unlike LoadXml, the file path skips the XSD check and relies on XmlSerializer alone,
            // so a file only needs to deserialize into project.
            project xmlInstance = null;

            // GXW2プロジェクト構成XMLファイルをProjectInstanceに変換する
            this.LoadProjectInstance(filename, out xmlInstance);

            // ProjectInstance構成から各種構成情報を抽出する
            this.LoadProjectConfig(xmlInstance);

            this.gxw2Project = xmlInstance;
            this.isLoaded = true;
        }

        /// <summary>
        /// メンバの内容を指定されたFileにセーブする
        /// </summary>
        /// <param name="filename">出力先</param>
        public void Save(string filename)
        {
            this.SaveProjectInstance(filename, this.gxw2Project);
        }

        /// <summary>
        /// メンバの内容をXmlStringに変換する
        /// </summary>
        /// <returns>変換後XmlString</returns>
        public string GetXmlString()
        {
            string result;

            // Serialization of the current project graph is delegated to
            // XmlGxw2Utility.ConvertToText, which hands the text back through its out parameter.
            XmlGxw2Utility.ConvertToText<project>(this.gxw2Project, out result);

            return result;
        }

        /// <summary>
        /// プログラムファイル構成を取得する
        /// </summary>
        /// <returns>取得した構成</returns>
        public List<ProgramFile> GetProgramSetting()
        {
            List<ProgramFile> programFileList = new List<ProgramFile>();

            // Only the first configuration's resources are read. When nothing is loaded or there
            // are no configurations, the list comes back empty.
            if (this.isLoaded &&
                this.gxw2Project.instances.configurations != null &&
                this.gxw2Project.instances.configurations.Length > 0)
            {
                // プロジェクトに定義されているリソース構成を取得する
                projectInstancesConfigurationResource[] resources = this.gxw2Project.instances.configurations[0].resource;
                if (resources != null)
                {
                    // リソースに定義されているプログラムを取得
                    foreach (projectInstancesConfigurationResource resource in resources)
                    {
                        // Each resource yields one ProgramFile holding every task of that
                        // resource. A task's comment is its documentation inner text, or an empty
                        // string when it has none.
                        List<Task> taskList = new List<Task>();

                        // プログラムに定義されているタスクを取得
                        if (resource.task != null)
                        {
                            foreach (projectInstancesConfigurationResourceTask task in resource.task)
                            {
                                // 名前
                                string name = task.name;

                                // コメント
                                string comment = string.Empty;
                                if (task.documentation != null)
                                {
                                    comment = task.documentation.InnerText;
                                }

                                taskList.Add(new Task(name, comment));
                            }
                        }

                        // 名前
                        string programName = resource.name;

                        // コメント
                        string programComment = string.Empty;
                        if (resource.documentation != null)
                        {
                            programComment = resource.documentation.InnerText;
                        }

                        programFileList.Add(new ProgramFile(programName, programComment, taskList));
                    }
                }
            }

            return programFileList;
        }

        /// <summary>
        /// 指定されたXmlStringを構成情報に変換する
        /// </summary>
        private void LoadProjectInstanceXml(string xml, out project xmlInstance)
        {
            XmlGxw2Utility.ConvertToObject<project>(xml, out xmlInstance);
        }

        /// <summary>
        /// 指定されたファイルを構成情報にロードする
        /// </summary>
        private void LoadProjectInstance(string filename, out project xmlInstance)
        {
            xmlInstance = null;
            try
            {
                var serializer = new XmlSerializer(typeof(project));
                using( var reader = new System.IO.StreamReader(filename , Encoding.UTF8))
                {
                    XmlReaderSettings readerSettings = new XmlReaderSettings();
                    // DTD processing is prohibited and no resolver is set, so a file containing a
                    // DOCTYPE raises an XmlException instead of loading, and no external entities
                    // are fetched.
                    readerSettings.DtdProcessing = DtdProcessing.Prohibit;
                    readerSettings.XmlResolver = null;
                    using (XmlReader xmlReader = XmlReader.Create(reader, readerSettings))
                    {
                        xmlInstance = (project)serializer.Deserialize(xmlReader);
                    }
                }
            }
            catch {
                // The catch only rethrows the original exception unchanged, so failures reach the
                // caller of Load as they were raised.
                throw;
            }
        }

        /// <summary>
        /// 取得したXmlData解析結果に基づいて、各構成情報の切り分けを行う
        /// </summary>
        private void LoadProjectConfig(project xmlInstance)
        {
            // Extraction order matters: the struct linking step below needs globalLabel, the POU
            // lists and structData already filled. User libraries are independent of the others,
            // so they come last.
            this.globalLabel = this.ExtractGlobalLabelList(xmlInstance);

            List<XmlGxw2Pou> tmpPrograms;
            List<XmlGxw2Pou> tmpFunctions;
            List<XmlGxw2Pou> tmpFunctionBlocks;
            this.ExtractPous(xmlInstance, out tmpPrograms, out tmpFunctions, out tmpFunctionBlocks);
            this.programs = tmpPrograms;
            this.functions = tmpFunctions;
            this.functionBlocks = tmpFunctionBlocks;

            this.structData = this.ExtractStruct(xmlInstance);

            // ロードしたStructDataを各PouのLabelDataTypeクラスに適用させる。(ラベル定義で定義された場合はグローバルの方、POUで定義された場合はPOU単位構成内に)
            this.ApplyStructToDataType(this.globalLabel, this.structData, this.functions, this.functionBlocks);
            // Structure links are applied to global labels and to program local labels; local
            // labels of functions and function blocks are not passed to the linking step here.
            this.ApplyStructToDataType(this.programs, this.structData, this.functions, this.functionBlocks);
            
            this.userLibraries = this.ExtractUserLibraries(xmlInstance);
        }

        /// <summary>
        /// 取得したXmlData解析結果からグローバルラベル構造定義を抜き出す
        /// </summary>
        /// <remarks>
        /// 同名グローバルラベル構造定義が存在した場合は定義変数リストをまとめたグローバルラベル構造定義にする。
        /// </remarks>
        private List<XmlGxw2GlobalLabelList> ExtractGlobalLabelList(project xmlInstance)
        {
            // 戻り値
            List<XmlGxw2GlobalLabelList> labelList = new List<XmlGxw2GlobalLabelList>();

            // Global variable lists with the same name in different configurations are merged into
            // one entry. Title and comment come from the first occurrence, and later lists only
            // add their variables. For example, two configurations each defining a list named G
            // give a single G entry holding both variable lists.
            if (xmlInstance.instances != null &&
                xmlInstance.instances.configurations != null)
            {
                // 要求元プロジェクトに定義されている構成取得ループ
                foreach (projectInstancesConfiguration configuration in xmlInstance.instances.configurations)
                {
                    // グローバルラベルが定義されているか
                    if (configuration.globalVars != null)
                    {
                        //グローバルラベルが定義されている場合の分岐

                        //ラベル構成を処理する

                        XmlGxw2GlobalLabelList gxw2LabelList;
                        int index;

                        // グローバルラベル定義分ループ (globalVars で定義できるラベル定義は1つだけだが)
                        // 定義されている非OverlapModeのラベル分ループ
                        foreach (varList variableList in configuration.globalVars)
                        {
                            // labelList中の名前と一致したラベル構成のラベルリストホルダを取得する
                            index = labelList.FindIndex(x => x.DataName == variableList.name);

                            if (index >= 0)
                            {
                                // 取得したラベル構成を取得して、Gxw2変数定義リスト追加処理対象とする
                                gxw2LabelList = labelList[index];
                            }
                            else
                            {
                                // ラベル構成を初回ロードで追加する
                                // ロードに必要な情報
                                string name = variableList.name;
                                string title = XmlGxw2GlobalLabelList.ExtractTitle(variableList);
                                string comment = XmlGxw2GlobalLabelList.ExtractComment(variableList);

                                gxw2LabelList = new XmlGxw2GlobalLabelList(name, title, comment);

                                labelList.Add(gxw2LabelList);
                            }

                            // ラベルリストホルダに変数ラベルのリストを追加
                            gxw2LabelList.AddVariableList(variableList);
                        }
                    }
                }
            }

            return labelList;
        }

        /// <summary>
        /// 取得したXmlData解析結果からPOU定義を抜き出す
        /// </summary>
        /// <param name="xmlInstance">構成の取り出し元</param>
        /// <param name="programs">プログラム処理結果格納先</param>
        /// <param name="functions">ファンクション処理結果格納先</param>
        /// <param name="functionBlocks">ファンクションブロック処理結果格納先</param>
        private void ExtractPous(project xmlInstance, out List<XmlGxw2Pou> programs, out List<XmlGxw2Pou> functions, out List<XmlGxw2Pou> functionBlocks)
        {
            // 戻り値初期化
            programs = new List<XmlGxw2Pou>();
            functions = new List<XmlGxw2Pou>();
            functionBlocks = new List<XmlGxw2Pou>();

            if (xmlInstance.types != null &&
                xmlInstance.types.pous != null)
            {
                // POU定義ループ
                XmlGxw2Pou pou;
                foreach (projectTypesPou info in xmlInstance.types.pous)
                {
                    // POUの格納先を仕分ける
                    pou = XmlGxw2Pou.CreateInstance(info);

                    // POUs of any other type are created but dropped, so they appear in none of
                    // the three lists.
                    switch (pou.Type)
                    {
                        case pouType.program:
                            programs.Add(pou);
                            break;

                        case pouType.function:
                            functions.Add(pou);
                            break;

                        case pouType.functionBlock:
                            functionBlocks.Add(pou);
                            break;

                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// 取得したXmlData解析結果から構造体情報を抜き出す
        /// </summary>
        private List<XmlGxw2Struct> ExtractStruct(project xmlInstance)
        {
            // 2010/06/28 仕様変更：構造体定義はデータ型に一元管理する

            // 戻り値
            List<XmlGxw2Struct> structData = new List<XmlGxw2Struct>();

            if (xmlInstance.types != null &&
                xmlInstance.types.dataTypes != null)
            {
                // データ型定義ループ
                string name;
                string title;
                string comment;
                XmlGxw2Struct structInfo;

                foreach (projectTypesDataType info in xmlInstance.types.dataTypes)
                {
                    // Only data types that IsStructData accepts become XmlGxw2Struct entries, kept
                    // in the same order as they appear in dataTypes.
                    if (XmlGxw2Struct.IsStructData(info))
                    {
                        name = info.name;
                        title = XmlGxw2Struct.ExtractTitle(info);
                        comment = XmlGxw2Struct.ExtractComment(info);
                        structInfo = new XmlGxw2Struct(name, title, comment);
                        structInfo.SetVariableList(info);

                        structData.Add(structInfo);
                    }
                }
            }

            return structData;
        }

        /// <summary>
        /// 取得したXmlData解析結果からユーザライブラリ定義を抜き出す
        /// </summary>
        private List<XmlGxw2UserLibrary> ExtractUserLibraries(project xmlInstance)
        {
            // 戻り値
            List<XmlGxw2UserLibrary> userLibraryData = new List<XmlGxw2UserLibrary>();

            addProjectDataData[] addData = xmlInstance.addData;
            if (addData != null)
            {
                // 拡張データ定義ループ
                XmlGxw2UserLibrary userLibrary;
                foreach (addProjectDataData info in addData)
                {
                    // ユーザライブラリ情報のみを抜き出す
                    if (info.name == addProjectDataDataName.USERLIB)
                    {
                        userLibrary = new XmlGxw2UserLibrary(info);
                        userLibraryData.Add(userLibrary);
                    }
                }
            }

            return userLibraryData;
        }

        /// <summary>
        /// ロードしたStructDataをグローバルラベルのLabelDataTypeクラスに適用させる。対象範囲は同一プロジェクト内のPoU定義のみ
        /// LabelDataTypeの派生クラスであるStructLabelDataTypeのStructDataに対象のStructDataを適用する
        /// </summary>
        /// <param name="lists">適用先のラベルリスト</param>
        /// <param name="structData">適用対象のStructDataリスト</param>
        private void ApplyStructToDataType(IEnumerable<XmlGxw2GlobalLabelList> lists, IEnumerable<XmlGxw2Struct> structData, IEnumerable<XmlGxw2Pou> functionNameList, IEnumerable<XmlGxw2Pou> functionBlockNameList)
        {
            // ラベルリストのチェック
            if (lists == null || lists.Count() <= 0)
            {
                return;
            }

            // Each global label whose type reports IsDerived is passed to the single-type
            // overload, which does the actual name matching.
            foreach (XmlGxw2GlobalLabelList l in lists)
            {
                if (l != null)
                {
                    foreach (XmlGxw2GlobalLabel gl in l.Labels)
                    {
                        // ラベル単位の処理が可能か
                        if (gl.DataType.IsDerived)
                        {
                            this.ApplyStructToDataType(gl.DataType, structData, functionNameList, functionBlockNameList);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ロードしたStructDataを各PouのLabelDataTypeクラスに適用させる。対象範囲は同一プロジェクト内のPoU定義のみ
        /// LabelDataTypeの派生クラスであるStructLabelDataTypeのStructDataに対象のStructDataを適用する
        /// </summary>
        /// <param name="lists">適用先のPOUリスト</param>
        /// <param name="structData">適用対象のStructDataリスト</param>
        private void ApplyStructToDataType(IEnumerable<XmlGxw2Pou> lists, IEnumerable<XmlGxw2Struct> structData, IEnumerable<XmlGxw2Pou> functionNameList, IEnumerable<XmlGxw2Pou> functionBlockNameList)
        {
            // ラベルリストのチェック
            if (lists == null || lists.Count() <= 0)
            {
                return;
            }

            foreach (XmlGxw2Pou l in lists)
            {
                // Labels come from each POU's LocalLabelList, and a POU without one is skipped.
                if (l != null &&
                    l.LocalLabelList != null)
                {
                    foreach (XmlGxw2LocalLabel ll in l.LocalLabelList.Labels)
                    {
                        // ラベル単位の処理が可能か
                        if (ll.DataType.IsDerived)
                        {
                            this.ApplyStructToDataType(ll.DataType, structData, functionNameList, functionBlockNameList);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ロードしたStructDataを各PouのLabelDataTypeクラスに適用させる。対象範囲は同一プロジェクト内のPoU定義のみ
        /// LabelDataTypeの派生クラスであるStructLabelDataTypeのStructDataに対象のStructDataを適用する
        /// </summary>
        /// <param name="targetDataType">適用先のLabelDataTypeパラメータ</param>
        /// <param name="structData">適用対象のStructDataリスト</param>
        private void ApplyStructToDataType(XmlGxw2Label.LabelDataType targetDataType, IEnumerable<XmlGxw2Struct> structData, IEnumerable<XmlGxw2Pou> functionNameList, IEnumerable<XmlGxw2Pou> functionBlockNameList)
        {
            // Arrays are unwrapped to their element type through recursion, so an array of arrays
            // of a structure still reaches the structure type.
            if (targetDataType is XmlGxw2Label.ArrayLabelDataType)
            {
                // 配列の場合は、BaseLabelDataTypeパラメータに適用する
                this.ApplyStructToDataType(((XmlGxw2Label.ArrayLabelDataType)targetDataType).BaseLabelDataType, structData, functionNameList, functionBlockNameList);
                return;
            }

            // 派生データの判定
            XmlGxw2Label.DerivedLabelDataType structType = null;
            if (targetDataType is XmlGxw2Label.DerivedLabelDataType)
            {
                structType = (targetDataType as XmlGxw2Label.DerivedLabelDataType);
            }

            // Types that are neither arrays nor DerivedLabelDataType are left unchanged.
            if (structType == null)
            {
                return;
            }

            // ファンクション名リスト内に該当名称を持つ構成層数とダブる名称を持つ構造体定義があるかを判定する
            XmlGxw2Pou duplicatedFunctionDefinition = functionNameList.FirstOrDefault(x => x.Name == structType.Name);

            // Name matches against functions, and then against function blocks, take precedence
            // over structures. Such a label keeps whatever StructData it already had.
            if (duplicatedFunctionDefinition != null)
            {
                // ファンクション構成の定義名と重複する場合は、データの種別をファンクションデータタイプであることを明確にすべきかもしれないが
                // 現状ロードした段階ではファンクションに関連づいているかどうか判断出来ないので、とりあえず、構造体に関連づける処理をハネておこう
                return;
            }

            // ファンクションブロック名リスト内に該当名称を持つ構成層数とダブる名称を持つ構造体定義があるかを判定する
            XmlGxw2Pou duplicatedFunctionBlockDefinition = functionBlockNameList.FirstOrDefault(x => x.Name == structType.Name);

            if (duplicatedFunctionBlockDefinition != null)
            {
                // ファンクションブロック構成の定義名と重複する場合は、データの種別をファンクションブロックデータタイプであることを明確にすべきかもしれないが
                // 現状ロードした段階ではファンクションブロックに関連づいているかどうか判断出来ないので、とりあえず、構造体に関連づける処理をハネておこう
                return;
            }

            // 対象ラベルの定義名と一致するStructData情報を取得
            XmlGxw2Struct returnTargetStruct = structData.FirstOrDefault(x => x.DataName == structType.Name);
            // StructData becomes the first structure whose DataName equals the type name, or null
            // when none matches, so an unknown name clears any earlier link.
            structType.StructData = returnTargetStruct;
        }

        /// <summary>
        /// メンバの内容を指定されたFileにセーブする
        /// </summary>
        /// <param name="filename">出力先</param>
        private void SaveProjectInstance(string filename, project xmlInstance)
        {
            try
            {
                var serializer = new XmlSerializer(typeof(project));
                // The StreamWriter is opened with append set to false, so an existing file is
                // overwritten, and the text is written as UTF-8.
                using (var writer = new System.IO.StreamWriter(filename, false, Encoding.UTF8))
                {
                    serializer.Serialize(writer, xmlInstance);
                }

            }
            catch
            {
                throw;
            }
        }


        #region 外部設定コピー専用API

        /// <summary>
        /// 現在保有しているGRX1XMLデータから、アドレス情報を削除する
        /// </summary>
        /// <remarks>
        /// 対象構成層は、メンバの定義種別が「BOOL/BYTE/WORD/DWORD」の構成層についてはStringをNullにして
        /// 定義種別が「BOOL/BYTE/WORD/DWORD」以外の構成層についてはMemberAddressesを削除する。
        /// </remarks>
        public void ClearAddress()
        {
            // Only global labels are visited, so POU local labels keep their addresses. Constant
            // labels are skipped. Single-address types, as decided by IsSingleAddressType, get an
            // empty Address string; every other label keeps its structure and only has its member
            // addresses cleared.
            foreach (XmlGxw2GlobalLabelList globalLabel in this.globalLabel)
            {
                foreach (XmlGxw2GlobalLabel label in globalLabel.Labels)
                {
                    // 定数ラベルは対象外で
                    if (!label.IsConstantLabel)
                    {
                        //定義種別が「BOOL/BYTE/WORD/DWORD」の構成層かどうかの判定
                        if (XmlGxw2Label.IsSingleAddressType(label.DataType))
                        {
                            // 「BOOL/BYTE/WORD/DWORD」数値が割り当たる種別の場合はアドレスはStringをNullに
                            label.Address = string.Empty;
                        }
                        else
                        {
                            // 「BOOL/BYTE/WORD/DWORD」以外の場合はそのまま構成を維持して
                            // 各メンバのアドレスを削除
                            label.ClearMemberAddress();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 現在保有している構造体構成をユーザタブの削除予定構成からはじき出す
        /// </summary>
        public void ExtractStructDelete()
        {
            // Works on a copy of dataTypes and writes the copy back at the end. structTypes lists
            // the struct entries in dataTypes order, which matches StructData as built by
            // ExtractStruct, so index i pairs each XmlGxw2Struct with its source entry.
            List<projectTypesDataType> deleteStructInfo = gxw2Project.types.dataTypes.ToList();
            List<projectTypesDataType> structTypes = deleteStructInfo.FindAll(x => XmlGxw2Struct.IsStructData(x));
            int i = 0;
            foreach (XmlGxw2Struct structInfo in StructData)
            {
                if (structInfo.DeleteFlg == true)
                {
                    // Removes the paired entry from the copy. For example, with StructData S0, S1
                    // and S2 and only S1 flagged, the entry at structTypes[1] is removed and the
                    // others stay in their original order.
                    deleteStructInfo.Remove(structTypes[i]);
                }
                i++;
            }

            // Assigning the array back changes the project object, so a later Save or GetXmlString
            // omits the deleted structures; StructData itself is not rebuilt.
            gxw2Project.types.dataTypes = deleteStructInfo.ToArray();
        }
        #endregion 外部設定コピー専用API

        #region サブクラス

        /// <summary>
        /// プログラムファイル定義
        /// </summary>
        public class ProgramFile
        {
            /// <summary>
            /// Holds one resource's name, its documentation text and its tasks, as built by
            /// GetProgramSetting; the values are fixed once constructed.
            /// </summary>
            public string Name { get; private set; }

            public string Comment { get; private set; }

            public IEnumerable<Task> Tasks { get; private set; }

            public ProgramFile(string name, string comment, IEnumerable<Task> tasks)
            {
                this.Name = name;
                this.Comment = comment;
                this.Tasks = tasks;
            }
        }

        /// <summary>
        /// タスク定義
        /// </summary>
        public class Task
        {
            /// <summary>
            /// Name and documentation text of one task inside a resource, set only by the
            /// constructor.
            /// </summary>
            public string Name { get; private set; }

            public string Comment { get; private set; }

            public Task(string name, string comment)
            {
                this.Name = name;
                this.Comment = comment;
            }
        }

        #endregion サブクラス
    }
}
