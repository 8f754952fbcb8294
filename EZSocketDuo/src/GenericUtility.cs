/*
 * Exposes integer-coded API calls for a label-editing workflow on project XML. Each label method
 * parses the input string into a TemplateProject or TemplateProjectGxw3 and runs extraction or
 * update on it. Failures map to the public Result constants: whitespace input gives 4, a parse
 * failure gives 23, and anything else gives -1. PLC type lists are read from an XML file beside
 * the assembly through TryLoadPlcInfoList, and only the first variant falls back to the built-in
 * defaultPlcList. The two GetLabelOpcPath overloads build a dotted path from a project, a unit and
 * an index bound, returning an empty string on any failure. Every public method brackets its work
 * with Logger.StartMethod and Logger.EndMethod.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace EZSocketDuo
{
    /// <summary>
    /// Generic Utilityの機能APIを提供する
    /// </summary>
    public class GenericUtility : EZSocketDuoBase
    {
        #region 公開フィールド

        /// <summary>
        /// API正常終了
        /// </summary>
        public const int ResultSuccess = 0;

        /// <summary>
        /// パラメータ1が不正な場合
        /// </summary>
        public const int ResultErrorParameter1Invalid = 4;

        /// <summary>
        /// XML解析エラー 
        /// </summary>
        public const int ResultErrorSyntaxXml = 23;

        /// <summary>
        /// 予期しないエラー
        /// </summary>
        public const int ResultErrorUnexpected = -1;

        /// <summary>
        /// PLC情報が取得できない場合
        /// </summary>
        public const int ResultErrorNotFoundPlcList = 55;

        #endregion

        /// <summary>
        /// デフォルトで対応しているPLCの型リスト
        /// </summary>
        /// <remarks>
        /// plcInfoList.xmlがない場合に参照
        /// </remarks>
        private static readonly List<PlcInfo> defaultPlcList = new List<PlcInfo>
            {
                new PlcInfo {Series = "QCPU (Q Mode)", Name = "Q00J", InternalName = "Q00J"},
                new PlcInfo {Series = "QCPU (Q Mode)", Name = "Q00UJ", InternalName = "Q00UJ"},
                new PlcInfo {Series = "QCPU (Q Mode)", Name = "Q00", InternalName = "Q00"},
                new PlcInfo {Series = "QCPU (Q Mode)", Name = "Q00U", InternalName = "Q00U"},
                new PlcInfo {Series = "QCPU (Q Mode)", Name = "Q01", InternalName = "Q01"},
                new PlcInfo {Series = "QCPU (Q Mode)", Name = "Q01U", InternalName = "Q01U"},
                new PlcInfo {Series = "QCPU (Q Mode)", Name = "Q02/Q02H", InternalName = "Q02/Q02H"},
                new PlcInfo {Series = "QCPU (Q Mode)", Name = "Q02U", InternalName = "Q02U"},
                new PlcInfo {Series = "QCPU (Q Mode)", Name = "Q03UD", InternalName = "Q03UD"},
                new PlcInfo {Series = "QCPU (Q Mode)", Name = "Q03UDE", InternalName = "Q03UDE"},
                new PlcInfo {Series = "QCPU (Q Mode)", Name = "Q04UDH", InternalName = "Q04UDH"},
                new PlcInfo {Series = "QCPU (Q Mode)", Name = "Q04UDEH", InternalName = "Q04UDEH"},
                new PlcInfo {Series = "QCPU (Q Mode)", Name = "Q06H", InternalName = "Q06H"},
                new PlcInfo {Series = "QCPU (Q Mode)", Name = "Q06UDH", InternalName = "Q06UDH"},
                new PlcInfo {Series = "QCPU (Q Mode)", Name = "Q06UDEH", InternalName = "Q06UDEH"},
                new PlcInfo {Series = "QCPU (Q Mode)", Name = "Q10UDH", InternalName = "Q10UDH"},
                new PlcInfo {Series = "QCPU (Q Mode)", Name = "Q10UDEH", InternalName = "Q10UDEH"},
                new PlcInfo {Series = "QCPU (Q Mode)", Name = "Q12H", InternalName = "Q12H"},
                new PlcInfo {Series = "QCPU (Q Mode)", Name = "Q13UDH", InternalName = "Q13UDH"},
                new PlcInfo {Series = "QCPU (Q Mode)", Name = "Q13UDEH", InternalName = "Q13UDEH"},
                new PlcInfo {Series = "QCPU (Q Mode)", Name = "Q20UDH", InternalName = "Q20UDH"},
                new PlcInfo {Series = "QCPU (Q Mode)", Name = "Q20UDEH", InternalName = "Q20UDEH"},
                new PlcInfo {Series = "QCPU (Q Mode)", Name = "Q25H", InternalName = "Q25H"},
                new PlcInfo {Series = "QCPU (Q Mode)", Name = "Q26UDH", InternalName = "Q26UDH"},
                new PlcInfo {Series = "QCPU (Q Mode)", Name = "Q26UDEH", InternalName = "Q26UDEH"},
                new PlcInfo {Series = "QCPU (Q Mode)", Name = "Q50UDEH", InternalName = "Q50UDEH"},
                new PlcInfo {Series = "QCPU (Q Mode)", Name = "Q100UDEH", InternalName = "Q100UDEH"},
                new PlcInfo {Series = "LCPU", Name = "L02/L02-P", InternalName = "L02"},
                new PlcInfo {Series = "LCPU", Name = "L26-BT/L26-PBT", InternalName = "L26-BT"}
            };
        #region API

        /// <summary>
        /// 型リストを取得する
        /// </summary>
        /// <param name="plcInfoList">型リスト</param>
        /// <returns>実行結果</returns>
        public int GetPlcTypeList(out List<PlcInfo> plcInfoList)
        {
            // The result here is always ResultSuccess. A missing, unreadable or empty
            // plcInfoList.xml is not reported as an error but switches to the built-in list.
            Logger.StartMethod();
            int result = ResultSuccess;
            if (!TryLoadPlcInfoList("plcInfoList.xml", out plcInfoList))
            {
                // A new list is built from defaultPlcList, so a caller that adds or removes
                // entries in the returned list leaves the static default unchanged for later
                // calls.
                plcInfoList = new List<PlcInfo>(defaultPlcList);
            }

            Logger.OutputArguments("Out", plcInfoList);

            Logger.EndMethod(result);
            return result;
        }

        /// <summary>
        /// gxw2プロジェクトファイルからラベル情報を抜き出す
        /// </summary>
        /// <param name="xmlSetting">gxw2プロジェクトファイルの内容</param>
        /// <param name="interfaceList">抽出したデバイス情報リスト</param>
        /// <param name="parameterList">抽出したパラメータ情報リスト</param>
        /// <returns>実行結果</returns>
        public int ExtractLabel(string xmlSetting, out List<InterfaceLabel> interfaceList,
                                out List<ParameterLabel> parameterList)
        {
            Logger.StartMethod();
            Logger.OutputArguments("In", xmlSetting);
            int result = ResultSuccess;

            // Both out lists stay null unless the XML parses, so a caller can tell an argument or
            // parse failure (null) from a valid project with no labels (empty lists).
            interfaceList = null;
            parameterList = null;

            try
            {
                // 引数チェック
                if (string.IsNullOrWhiteSpace(xmlSetting))
                {
                    // 引数が空
                    result = ResultErrorParameter1Invalid;
                }
                else
                {
                    TemplateProject template = new TemplateProject();

                    // Only exceptions from LoadXml are mapped to ResultErrorSyntaxXml. An
                    // exception thrown later during extraction falls to the outer catch and yields
                    // ResultErrorUnexpected instead.
                    try
                    {
                        // XML解析たのむ
                        template.LoadXml(xmlSetting);
                    }
                    catch (Exception)
                    {
                        // 解析できませんでした
                        result = ResultErrorSyntaxXml;
                    }

                    if (ResultSuccess == result)
                    {
                        // The lists are created before extraction, so if extraction throws, the
                        // caller receives partly filled lists together with ResultErrorUnexpected.
                        interfaceList = new List<InterfaceLabel>();
                        parameterList = new List<ParameterLabel>();

                        List<InterfaceLabel> interfaceListTmp = null;
                        List<ParameterLabel> parameterListTmp;

                        // Global labels supply both interface and parameter entries, while local
                        // labels only add parameters appended afterwards, so parameterList holds
                        // globals first and then locals.
                        template.ExtractLabelsFromGlobalList(out interfaceListTmp, out parameterListTmp);
                        interfaceList.AddRange(interfaceListTmp);
                        parameterList.AddRange(parameterListTmp);

                        template.ExtractLabelsFromLocalList(out parameterListTmp);

                        parameterList.AddRange(parameterListTmp);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.OutputFailLog(e);

                result = ResultErrorUnexpected;
            }

            Logger.OutputArguments("Out", xmlSetting, interfaceList, parameterList);

            Logger.EndMethod(result);

            return result;
        }

        /// <summary>
        /// 編集したXMLを更新する
        /// </summary>
        /// <param name="xmlSetting">編集前のXML。ラベル情報以外の情報を参照しする</param>
        /// <param name="interfaceList">デバイス情報</param>
        /// <param name="parameterList">パラメータ情報</param>
        /// <param name="updateXml">編集中のXML</param>
        /// <returns>実行結果</returns>
        public int UpdateXml(string xmlSetting, List<InterfaceLabel> interfaceList, List<ParameterLabel> parameterList,
                             out string updateXml)
        {
            Logger.StartMethod();
            Logger.OutputArguments("In", xmlSetting, interfaceList, parameterList);

            int result = ResultSuccess;

            // updateXml stays empty on every failure path, because it is assigned only by the
            // final serialisation step after parsing and both label updates have succeeded.
            updateXml = string.Empty;

            try
            {
                // 引数チェック
                if (string.IsNullOrWhiteSpace(xmlSetting))
                {
                    // 引数が空
                    result = ResultErrorParameter1Invalid;
                }
                else
                {
                    TemplateProject template = new TemplateProject();

                    try
                    {
                        // XML解析たのむ
                        template.LoadXml(xmlSetting);
                    }
                    catch (Exception)
                    {
                        // 解析できませんでした
                        result = ResultErrorSyntaxXml;
                    }

                    if (ResultSuccess == result)
                    {
                        // Interface labels are applied before parameter labels, and ClearAddress
                        // runs only after both. GetXmlString then serialises the template with all
                        // three changes.
                        template.UpdateLabel(interfaceList);
                        template.UpdateLabel(parameterList);

                        template.ClearAddress();

                        updateXml = template.GetXmlString();
                    }
                }
            }
            catch (Exception e)
            {
                Logger.OutputFailLog(e);

                // 予期しないエラーが発生
                result = ResultErrorUnexpected;
            }

            Logger.OutputArguments("Out", xmlSetting, interfaceList, parameterList, updateXml);

            Logger.EndMethod(result);
            return result;
        }

        /// <summary>
        /// プロジェクトファイル情報、ユニット情報、プロジェクトファイル中のユニットのデバイスの終端の添字より、コモンダイアログのOPCパスを算出する。
        /// </summary>
        /// <param name="projectInfo">プロジェクトファイル情報</param>
        /// <param name="unit">ユニットエレメント</param>
        /// <param name="maxIndex">終端の添字</param>
        /// <returns>OPCパス</returns>
        public string GetLabelOpcPath(Gxw2Project projectInfo, Unit unit, int maxIndex)
        {
            Logger.StartMethod();
            Logger.OutputArguments("In", projectInfo, unit, maxIndex);

            try
            {
                // Names come only from the unit's first equipment and that equipment's first
                // interface. An empty EquipmentList or InterfaceList throws here, and the catch
                // below turns that into an empty result.
                string prjName = projectInfo.ProjectName;
                string unitName = unit.Name;
                string equipName = unit.EquipmentList[0].Name;
                string ifName = unit.EquipmentList[0].InterfaceList[0].Name;
                int index = unit.EquipmentList[0].Index;

                // The project must pass IsValid(false) before its path is used to build the file
                // name.
                if (null == projectInfo || !projectInfo.IsValid(false))
                {
                    throw new Exception();
                }
                // The checked name is the project path plus ".gx3" and must not exceed
                // MaxProjectPath. For example, if GetPath returns 250 characters, the length
                // compared is 254.
                string path = projectInfo.GetPath();
                path += ".gx3";

                bool isInvalidFilePath = path.Length > projectInfo.MaxProjectPath;
                if (isInvalidFilePath)
                {
                    throw new Exception();
                }

                // 機器名
                if (string.IsNullOrEmpty(equipName))
                {
                    throw new Exception();
                }

                if (string.IsNullOrEmpty(ifName))
                {
                    throw new Exception();
                }

                // index
                if ((maxIndex < index) || (maxIndex < 0) || (index < 0))
                {
                    // Reached when maxIndex or index is negative or index exceeds maxIndex, so
                    // only 0 <= index <= maxIndex passes. For example, index 12 with maxIndex 9 is
                    // rejected.
                    throw new Exception();
                }

                string opcPath = string.Empty;
                InterfaceLabel targetIfLable = unit.EquipmentList[0].InterfaceList[0];
                // Array-template interfaces get a zero-padded index segment. Other interfaces use
                // index and maxIndex only for the range check above.
                if (targetIfLable.IsArrayTemplate)
                {
                    // The padding width is the digit count of maxIndex, so all indices up to
                    // maxIndex share one width. maxIndex 150 gives 3 digits and index 7 becomes
                    // "007", while maxIndex 9 gives 1 digit and no padding.
                    int digit = maxIndex.ToString().Length;
                    // The cast chain requires the array's base type to be a structure; any other
                    // data type throws InvalidCastException, which the catch turns into an empty
                    // string. Only the first member of the structure is used.
                    string memberName = ((StructureType)((ArrayType)targetIfLable.DataType).BaseType).LabelList[0].Name;

                    if (!string.IsNullOrWhiteSpace(memberName))
                    {
                        // 添字付き配列の場合、strintを利用して0パディングで添字（000 ～ 999）を付与する。
                        string format = "{0}.{1}.{2}._{3:D" + digit + "}.{4}";
                        // Example: project "P", equipment "E", interface "I", index 7, maxIndex
                        // 150 and member "m" give "P.E.I._007.m".
                        opcPath = string.Format(format, prjName, equipName, ifName, index, memberName);
                    }
                    else
                    {
                        // 添字付き配列の場合、strintを利用して0パディングで添字（000 ～ 999）を付与する。
                        string format = "{0}.{1}.{2}._{3:D" + digit + "}";
                        // With a blank first member name the path ends at the index segment, for
                        // example "P.E.I._007".
                        opcPath = string.Format(format, prjName, equipName, ifName, index);
                    }
                }
                else
                {
                    if (targetIfLable.DataType is StructureType)
                    {
                        // ユーザ定義ラベルの場合
                        string memberName = ((StructureType)targetIfLable.DataType).LabelList[0].Name;
                        // Unlike the array branch, the equipment name is not a path segment here.
                        // For example, project "P", interface "I" and first member "m" give
                        // "P.I.m".
                        opcPath = string.Format("{0}.{1}.{2}", prjName, ifName, memberName);
                    }
                    else
                    {
                        // プライマリ型
                        opcPath = string.Format("{0}.{1}", prjName, ifName);
                    }
                    // The replacements run on the whole assembled path, so any "UUU" or "EEE" text
                    // in the project, interface or member name is replaced by the unit or
                    // equipment name. The array branch skips this step.
                    opcPath = opcPath.Replace("UUU", unitName);
                    opcPath = opcPath.Replace("EEE", equipName);
                }

                Logger.EndMethod(ResultSuccess);
                return opcPath;
            }
            catch (Exception e)
            {
                // Every validation failure above throws a plain exception so all failures share
                // this path: the failure is logged and an empty string, not an error code, is
                // returned.
                Logger.OutputFailLog(e);

                Logger.EndMethod(ResultErrorUnexpected);
                return string.Empty;
            }
        }

        #endregion

        #region API（Gxw3用）

        /// <summary>
        /// gxw3プロジェクトファイルのXMLからラベル情報を抜き出す
        /// </summary>
        /// <param name="xmlSetting">gxw3プロジェクトファイルの内容</param>
        /// <param name="interfaceList">抽出したデバイス情報リスト</param>
        /// <param name="parameterList">抽出したパラメータ情報リスト</param>
        /// <returns>実行結果</returns>
        public int ExtractLabelGxw3(string xmlSetting, out List<InterfaceLabel> interfaceList,
                                    out List<ParameterLabel> parameterList)
        {
            Logger.StartMethod();
            Logger.OutputArguments("In", xmlSetting);
            int result = ResultSuccess;

            interfaceList = null;
            parameterList = null;

            try
            {
                // 引数チェック
                if (string.IsNullOrWhiteSpace(xmlSetting))
                {
                    // 引数が空
                    result = ResultErrorParameter1Invalid;
                }
                else
                {
                    // Same flow and result codes as ExtractLabel, but parsing and extraction go
                    // through TemplateProjectGxw3.
                    TemplateProjectGxw3 template = new TemplateProjectGxw3();

                    try
                    {
                        // XML解析たのむ
                        template.LoadXml(xmlSetting);
                    }
                    catch (Exception)
                    {
                        // 解析できませんでした
                        result = ResultErrorSyntaxXml;
                    }

                    if (ResultSuccess == result)
                    {
                        interfaceList = new List<InterfaceLabel>();
                        parameterList = new List<ParameterLabel>();

                        List<InterfaceLabel> interfaceListTmp;
                        List<ParameterLabel> parameterListTmp;

                        template.ExtractLabelsFromGlobalList(out interfaceListTmp, out parameterListTmp);
                        interfaceList.AddRange(interfaceListTmp);
                        parameterList.AddRange(parameterListTmp);

                        template.ExtractLabelsFromLocalList(out parameterListTmp);

                        parameterList.AddRange(parameterListTmp);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.OutputFailLog(e);

                result = ResultErrorUnexpected;
            }

            Logger.OutputArguments("Out", xmlSetting, interfaceList, parameterList);

            Logger.EndMethod(result);

            return result;
        }

        /// <summary>
        /// 型リストを取得する
        /// </summary>
        /// <param name="plcInfoList">型リスト</param>
        /// <returns>実行結果</returns>
        /// <remarks>
        /// GX Works3は新しいPLCにも対応するので、既存のXMLから変更可能にしておき、
        /// 見つからない場合はエラーを返すだけにしておく。
        /// </remarks>
        public int GetPlcTypeListGxw3(out List<PlcInfo> plcInfoList)
        {
            Logger.StartMethod();
            int result = ResultSuccess;
            // Unlike GetPlcTypeList, there is no built-in fallback. If plcInfoListGXW3.xml is
            // missing, unreadable or lists no entries, plcInfoList stays null and
            // ResultErrorNotFoundPlcList (55) is returned.
            if (!TryLoadPlcInfoList("plcInfoListGXW3.xml", out plcInfoList))
            {
                result = ResultErrorNotFoundPlcList;
            }

            Logger.OutputArguments("Out", plcInfoList);

            Logger.EndMethod(result);
            return result;
        }

        /// <summary>
        /// 編集したXMLを更新する
        /// </summary>
        /// <param name="xmlSetting">編集前のXML。ラベル情報以外の情報を参照しする</param>
        /// <param name="interfaceList">デバイス情報</param>
        /// <param name="parameterList">パラメータ情報</param>
        /// <param name="updateXml">編集中のXML</param>
        /// <returns>実行結果</returns>
        public int UpdateXmlGxw3(string xmlSetting, List<InterfaceLabel> interfaceList,
                                 List<ParameterLabel> parameterList,
                                 out string updateXml)
        {
            Logger.StartMethod();
            Logger.OutputArguments("In", xmlSetting, interfaceList, parameterList);

            int result = ResultSuccess;

            updateXml = string.Empty;

            try
            {
                // 引数チェック
                if (string.IsNullOrWhiteSpace(xmlSetting))
                {
                    // 引数が空
                    result = ResultErrorParameter1Invalid;
                }
                else
                {
                    // Same steps and result codes as UpdateXml, using the TemplateProjectGxw3
                    // parser and serialiser.
                    TemplateProjectGxw3 template = new TemplateProjectGxw3();

                    try
                    {
                        // XML解析たのむ
                        template.LoadXml(xmlSetting);
                    }
                    catch (Exception)
                    {
                        // 解析できませんでした
                        result = ResultErrorSyntaxXml;
                    }

                    if (ResultSuccess == result)
                    {
                        template.UpdateLabel(interfaceList);
                        template.UpdateLabel(parameterList);

                        template.ClearAddress();

                        updateXml = template.GetXmlString();
                    }
                }
            }
            catch (Exception e)
            {
                Logger.OutputFailLog(e);

                // 予期しないエラーが発生
                result = ResultErrorUnexpected;
            }

            Logger.OutputArguments("Out", xmlSetting, interfaceList, parameterList, updateXml);

            Logger.EndMethod(result);
            return result;
        }

        /// <summary>
        /// プロジェクトファイル情報、ユニット情報、プロジェクトファイル中のユニットのデバイスの終端の添字より、コモンダイアログのOPCパスを算出する。
        /// </summary>
        /// <param name="projectInfo">プロジェクトファイル情報</param>
        /// <param name="unit">ユニットエレメント</param>
        /// <returns>OPCパス</returns>
        /// <param name="maxIndex">終端の添字</param>
        public string GetLabelOpcPath(IQwProject projectInfo, Unit unit, int maxIndex)
        {
            Logger.StartMethod();

            try
            {
                // The IQwProject is checked with its own IsValid before conversion, and the
                // delegated overload then validates the converted Gxw2Project again.
                if (null == projectInfo || !projectInfo.IsValid(false))
                {
                    throw new Exception();
                }

                string opcPath = string.Empty;

                // Only RootPath, ProjectName and WorkspaceName are carried over. The Gxw2Project's
                // other members keep what its parameterless constructor sets, and those values
                // then affect IsValid, GetPath and MaxProjectPath in the delegated call.
                Gxw2Project gxw2Project = new Gxw2Project();
                gxw2Project.RootPath = projectInfo.RootPath;
                gxw2Project.ProjectName = projectInfo.ProjectName;
                gxw2Project.WorkspaceName = projectInfo.WorkspaceName;

                // The delegated overload catches its own failures and returns an empty string,
                // which is passed through here unchanged.
                opcPath = GetLabelOpcPath(gxw2Project, unit, maxIndex);


                Logger.EndMethod(ResultSuccess);
                return opcPath;
            }
            catch (Exception e)
            {
                Logger.OutputFailLog(e);

                Logger.EndMethod(ResultErrorUnexpected);
                return string.Empty;
            }
        }

        #endregion

        #region PRIVATE

        /// <summary>
        /// 一時ファイルパスを取得する
        /// </summary>
        internal static string GetTmpFilePath()
        {
            string result;
            // A new GUID in "N" format (32 hex digits, no hyphens) under the system temp folder
            // gives a distinct name on each call. Nothing is created on disk here.
            Guid guid = Guid.NewGuid();

            string tmppath = Path.GetTempPath();
            result = Path.Combine(tmppath, guid.ToString("N"));
            return result;
        }

        /// <summary>
        /// 引数で受け取った文字列をダブルクオートで括る
        /// </summary>
        /// <param name="baseString">括る文字列</param>
        /// <returns>ダブルクオートで括られた文字列</returns>
        internal static string AppendDQ(string baseString)
        {
            // Example: a b becomes "a b" including the quotes. A null input gives just the two
            // quote characters, and quotes already inside baseString are left as they are.
            return string.Format("\"{0}\"", baseString);
        }

        /// <summary>
        /// PLCタイプ一覧を取得する
        /// </summary>
        /// <param name="fileName">XMLファイル名</param>
        /// <param name="plcInfoList">PLCタイプ情報リスト</param>
        /// <returns>読み込めた場合、True。失敗したときはFalse</returns>
        private bool TryLoadPlcInfoList(string fileName, out List<PlcInfo> plcInfoList)
        {
            plcInfoList = null;

            bool fileResult = true;
            try
            {
                // DLLの配置ディレクトリを取得する
                Uri uri = new Uri(Assembly.GetExecutingAssembly().CodeBase);
                // The file is looked up next to this assembly. CodeBase is a file URI, LocalPath
                // turns it into a file system path, and its directory is taken.
                string execPath = Path.GetDirectoryName(uri.LocalPath);

                // plcInfoList.xmlは、DLLと同じパスにあるとする。
                string filepath = Path.Combine(execPath, fileName);
                XmlSerializer serializer = new XmlSerializer(typeof(List<PlcInfo>));
                // The file is opened read-only with FileShare.Read, so other readers can open the
                // same file at the same time.
                using (FileStream fs = new FileStream(filepath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    plcInfoList = (List<PlcInfo>)serializer.Deserialize(fs);
                }

                // An empty list counts as a failure, so a file with no entries makes
                // GetPlcTypeList fall back to the defaults and makes GetPlcTypeListGxw3 report 55.
                if (null == plcInfoList || 0 >= plcInfoList.Count)
                {
                    plcInfoList = null;
                    fileResult = false;
                }
            }
            catch
            {
                // Any exception, such as a missing file or XML that does not deserialise into
                // List<PlcInfo>, gives false with a null list instead of propagating.
                plcInfoList = null;

                fileResult = false;
            }
            return fileResult;
        }
        #endregion
    }
}
