/*
 * Keeps a named group of global labels in two parallel forms: label wrappers in labels, and raw
 * varList entries in varListArray that get written into a project's configuration data.
 * AddVariableList feeds both forms. It wraps each variable as a label and merges the variables
 * into the last varList when name, constant and retain match. Marge copies in the labels that are
 * missing from another list and rebuilds the configuration's globalVars. It zeroes line numbers
 * first and renumbers them from 1 in varListArray order at the end. The comment is cut to 5120
 * characters and copied into every varList's documentation element.
 */
using System.Collections.Generic;
using System.Linq;
using Gxw3XmlParser;

namespace EZSocketDuo
{
    internal class XmlGxw3GlobalLabelList : IXmlLabelListGxw3<XmlGxw3GlobalLabel>
    {
        /// <summary>
        /// Longest comment kept; for example, a 6000-character comment keeps only its first 5120
        /// characters.
        /// </summary>
        private const int MaxLengthComment = 5120;
        private string dataName = string.Empty;
        private string title = string.Empty;
        private string comment = string.Empty;
        /// <summary>
        /// Raw varList entries in insertion order; one entry can hold variables from several
        /// AddVariableList calls.
        /// </summary>
        private List<varList> varListArray = new List<varList>();
        /// <summary>
        /// Replaced with a new list on every change rather than edited in place, so an enumerable
        /// taken from Labels earlier keeps its old contents.
        /// </summary>
        private IEnumerable<XmlGxw3GlobalLabel> labels;

        #region Pablic メンバ

        /// <summary>
        /// 設定値リストの名称を取得もしくは設定します。
        /// </summary>
        public string DataName
        {
            get
            {
                return this.dataName;
            }

            set
            {
                this.dataName = value;
            }
        }

        /// <summary>
        /// タイトルを取得もしくは設定します。
        /// </summary>
        public string Title
        {
            get
            {
                return this.title;
            }

            set
            {
                this.title = value;
            }
        }

        /// <summary>
        /// コメントを取得もしくは設定します。
        /// </summary>
        public string Comment
        {
            get
            {
                return this.comment;
            }

            set
            {
                // The comment is truncated first, and the truncated text is what reaches the XML.
                this.SetCommentField(value);

                if (this.varListArray != null)
                {
                    this.ApplyCommentToXmlData();
                }
            }
        }

        /// <summary>
        /// 変数リストを取得します。
        /// </summary>
        public IEnumerable<XmlGxw3GlobalLabel> Labels
        {
            get
            {
                return this.labels;
            }
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// Initialize runs first so labels is an empty list; the comment is only truncated here and
        /// not written anywhere, since varListArray is still empty.
        /// </summary>
        public XmlGxw3GlobalLabelList(string name, string title, string comment)
        {
            this.Initialize();
            this.dataName = name;
            this.title = title;
            this.SetCommentField(comment);
        }

        #endregion

        /// <summary>
        /// 設定値をリストに追加します。
        /// </summary>
        /// <param name="variableList"></param>
        public void AddVariableList(varList variableList)
        {
            // Works on a copy of the current labels and swaps it in after the loop.
            List<XmlGxw3GlobalLabel> newList = new List<XmlGxw3GlobalLabel>(this.labels);

            if (variableList.variable != null)
            {
                bool isConstantLabel = variableList.constant;
                bool isRetainLabel = variableList.retain;

                foreach (varListPlainVariable variable in variableList.variable)
                {
                    // Each variable takes the group's constant and retain flags; a variable whose
                    // wrapper comes back null is left out of labels but still stays in the raw
                    // varList.
                    XmlGxw3GlobalLabel addLabel = XmlGxw3GlobalLabel.CreateInstance(isConstantLabel, isRetainLabel, variable);

                    if (addLabel != null)
                    {
                        newList.Add(addLabel);
                    }
                }
            }

            this.labels = newList;

            // varListArrayの生成
            if (variableList.variable != null && this.varListArray.Count > 0 &&
                this.varListArray[this.varListArray.Count - 1].name == variableList.name &&
                this.varListArray[this.varListArray.Count - 1].constant == variableList.constant &&
                this.varListArray[this.varListArray.Count - 1].retain == variableList.retain)
            {
                // Merge case: the group continues the last entry, so its variables are appended to
                // that entry's array. For example, two calls with name G, constant false and
                // retain false give one entry holding both calls' variables.
                List<varListPlainVariable> addTargetList = new List<varListPlainVariable>();

                if (this.varListArray[this.varListArray.Count - 1].variable != null)
                {
                    addTargetList.AddRange(this.varListArray[this.varListArray.Count - 1].variable);
                }

                addTargetList.AddRange(variableList.variable);

                this.varListArray[this.varListArray.Count - 1].variable = addTargetList.ToArray();
            }
            else
            {
                // A group whose variable array is null always lands here as an entry of its own.
                this.varListArray.Add(variableList);    // 種別が変わった場合は、新規要素を作成
            }
        }

        /// <summary>
        /// XmlGxw3GlobalLabelListをマージします。
        /// </summary>
        /// <param name="config"></param>
        /// <param name="margeList"></param>
        public void Marge(projectInstancesConfiguration config, XmlGxw3GlobalLabelList margeList)
        {
            // 行番号を0にリセット
            this.ClearLineNumber();
            margeList.ClearLineNumber();

            // 被マージラベルからマージ先に無い変数のみのリストを作成
            List<XmlGxw3GlobalLabel> addList = new List<XmlGxw3GlobalLabel>();
            foreach (XmlGxw3GlobalLabel label in margeList.Labels)
            {
                // A label is taken only when no label in this list is Equal to it, so labels
                // present in both lists are not added twice.
                XmlGxw3GlobalLabel findLabel = this.labels.FirstOrDefault(x => x.Equals(label));

                if (findLabel == null)
                {
                    addList.Add(label);
                }
            }

            // 変数リストに追加
            foreach (XmlGxw3GlobalLabel label in addList)
            {
                // Retain is read back from the class type. Each label gets a one-variable varList
                // under this list's dataName and title, so AddVariableList merges consecutive
                // labels with the same flags into one entry.
                bool isRetain = label.ClassType == XmlGxw3Label.LabelClassType.VarGlobalRetain;
                varList list = XmlGxw3Utility.NewVarList(
                    this.dataName, label.IsConstantLabel, isRetain, false, this.title);
                list.variable = new varListPlainVariable[1]; // NewVarList関数では生成されない
                list.variable[0] = label.GetXmlInstance();
                this.AddVariableList(list);
            }

            // プロジェクトデータに反映
            if (addList.Count > 0)
            {
                // globalVars is rebuilt only when something was added: entries with margeList's
                // name are dropped, then all of this list's entries are appended at the end. A
                // null globalVars counts as empty.
                List<varList> varListArray = new List<varList>(config.globalVars ?? new varList[0]);
                varListArray.RemoveAll(x => x.name == margeList.dataName);    // 該当アドレスリストの削除
                varListArray.AddRange(this.varListArray);
                config.globalVars = varListArray.ToArray();
            }

            // 行番号を再割り振り
            this.NumberingLineNumber();
        }

        /// <summary>
        /// 既存の行番号データを0にクリアします。
        /// </summary>
        public void ClearLineNumber()
        {
            // Gives every variable a line-number record set to 0, adding one where none exists;
            // entries whose variable array is null are skipped.
            if (this.varListArray == null) return;

            foreach (varList varList in this.varListArray)
            {
                if (varList.variable != null)
                {
                    foreach (varListPlainVariable variable in varList.variable)
                    {
                        bool updated = false;

                        // No extra data yet: a one-element array holding only the line-number
                        // record.
                        if (variable.addData == null)
                        {
                            variableInfoData variableInfo = new variableInfoData();
                            variableInfo.handleUnknown = variableInfoDataHandleUnknown.implementation;
                            variableInfo.name = variableInfoDataName.exclude;
                            variableInfo.Item = new variableLineNumber();
                            ((variableLineNumber)variableInfo.Item).number = 0;
                            variable.addData = new List<variableInfoData>() { variableInfo }.ToArray();
                            updated = true;
                        }
                        else
                        {
                            foreach (variableInfoData data in variable.addData)
                            {
                                // Only the first line-number record found is updated.
                                if (data.Item is variableLineNumber)
                                {
                                    ((variableLineNumber)data.Item).number = 0;
                                    updated = true;
                                    break;
                                }
                            }
                        }

                        // Extra data exists but holds no line-number record, so one is appended.
                        if (!updated)
                        {
                            variableInfoData variableInfo = new variableInfoData();
                            variableInfo.handleUnknown = variableInfoDataHandleUnknown.implementation;
                            variableInfo.name = variableInfoDataName.exclude;
                            variableInfo.Item = new variableLineNumber();
                            ((variableLineNumber)variableInfo.Item).number = 0;
                            List<variableInfoData> dataList = variable.addData.ToList();
                            dataList.Add(variableInfo);
                            variable.addData = dataList.ToArray();
                        }
                    }
                }
            }

            // Labels refresh their text after their XML data changed.
            foreach (XmlGxw3GlobalLabel label in this.Labels)
            {
                label.UpdateXmlText();
            }
        }

        /// <summary>
        /// 既存の行番号データを再割り当てします。
        /// </summary>
        public void NumberingLineNumber()
        {
            if (this.varListArray == null) return;

            // Numbers run from 1 through all entries in order without restarting per entry; for
            // example, entries with 2 and 3 variables get 1 and 2, then 3 to 5.
            int lineNumber = 1;
            foreach (varList varList in this.varListArray)
            {
                if (varList.variable != null)
                {
                    foreach (varListPlainVariable variable in varList.variable)
                    {
                        bool updated = false;

                        if (variable.addData == null)
                        {
                            variableInfoData variableInfo = new variableInfoData();
                            variableInfo.handleUnknown = variableInfoDataHandleUnknown.implementation;
                            variableInfo.name = variableInfoDataName.exclude;
                            variableInfo.Item = new variableLineNumber();
                            ((variableLineNumber)variableInfo.Item).number = lineNumber;
                            variable.addData = new List<variableInfoData>() { variableInfo }.ToArray();
                            updated = true;
                        }
                        else
                        {
                            foreach (variableInfoData data in variable.addData)
                            {
                                if (data.Item is variableLineNumber)
                                {
                                    ((variableLineNumber)data.Item).number = lineNumber;
                                    updated = true;
                                    break;
                                }
                            }
                        }

                        // Same three cases as in ClearLineNumber, with the running number instead
                        // of 0.
                        if (!updated)
                        {
                            variableInfoData variableInfo = new variableInfoData();
                            variableInfo.handleUnknown = variableInfoDataHandleUnknown.implementation;
                            variableInfo.name = variableInfoDataName.exclude;
                            variableInfo.Item = new variableLineNumber();
                            ((variableLineNumber)variableInfo.Item).number = lineNumber;
                            List<variableInfoData> dataList = variable.addData.ToList();
                            dataList.Add(variableInfo);
                            variable.addData = dataList.ToArray();
                        }

                        // Advances once per variable, whichever case applied.
                        lineNumber++;
                    }
                }
            }

            foreach (XmlGxw3GlobalLabel label in this.Labels)
            {
                label.UpdateXmlText();
            }
        }

        /// <summary>
        /// タイトルの取得を試みます。
        /// </summary>
        /// <param name="globalVars"></param>
        /// <returns></returns>
        public static string ExtractTitle(varList globalVars)
        {
            // Returns the title of the first extra-data record whose Item is set, or null when
            // there is none or addData is null; a null title in that record is returned as is.
            string title = null;

            if (globalVars.addData != null)
            {
                foreach (varListInfoData addData in globalVars.addData)
                {
                    if (addData.Item != null)
                    {
                        title = addData.Item.title;
                        break;
                    }
                }
            }

            return title;
        }

        /// <summary>
        /// グローバルラベルの説明の取得を試みます。
        /// </summary>
        /// <param name="globalVars"></param>
        /// <returns></returns>
        public static string ExtractComment(varList globalVars)
        {
            // Null when there is no documentation element, otherwise its inner text.
            string comment = null;

            if (globalVars.documentation != null)
            {
                comment = globalVars.documentation.InnerText;
            }

            return comment;
        }

        /// <summary>
        /// xmlデータにラベルデータのデータ要素をまとめて追加します。
        /// </summary>
        /// <param name="targetProject"> 追加対象の元になるデータ</param>
        /// <param name="AddList"> 追加対象データが格納されたxmlラベルリスト</param>
        public static void AddXmlGlobalLabelData(project targetProject, XmlGxw3GlobalLabelList AddList)
        {
            List<varList> varListArray;

            // Only the first configuration is used; its existing entries are kept and this list's
            // entries are appended after them.
            if (targetProject.instances.configurations[0].globalVars != null)
            {
                varListArray = new List<varList>(targetProject.instances.configurations[0].globalVars);
            }
            else
            {
                varListArray = new List<varList>();
            }
            varListArray.AddRange(AddList.varListArray);

            // varListArrayをデータに渡す
            targetProject.instances.configurations[0].globalVars = varListArray.ToArray();
        }

        /// <summary>
        /// 変数名を元に変数リストから変数を削除します。
        /// </summary>
        /// <param name="delName"></param>
        public void DeleteLabelByName(string delName)
        {
            if (this.labels != null)
            {
                // Matches are collected first and then removed one by one through DeleteLabel;
                // names are compared ignoring case, so every label whose name matches is removed.
                List<XmlGxw3GlobalLabel> labels = new List<XmlGxw3GlobalLabel>(this.labels);
                List<XmlGxw3GlobalLabel> delLabels =
                    labels.FindAll(x => x.Name.Equals(delName, System.StringComparison.OrdinalIgnoreCase));

                foreach (XmlGxw3GlobalLabel delLabel in delLabels)
                {
                    this.DeleteLabel(delLabel);
                }
            }
        }

        /// <summary>
        /// 変数リストから変数を削除します。
        /// </summary>
        /// <param name="delLabel"></param>
        public void DeleteLabel(XmlGxw3GlobalLabel delLabel)
        {
            // 自インスタンスのvarListArrayから変数を削除
            varListPlainVariable delVariable = delLabel.GetXmlInstance();
            // The variable object is removed by reference from each entry that holds it; an entry
            // stays in the list even if it is left with no variables.
            foreach (varList list in this.varListArray)
            {
                if (list.variable != null)
                {
                    List<varListPlainVariable> newVariables = new List<varListPlainVariable>(list.variable);
                    if (newVariables.RemoveAll(x => x == delVariable) > 0)
                    {
                        list.variable = newVariables.ToArray();
                    }
                }
            }

            // 自インスタンスのliblesから変数を削除
            List<XmlGxw3GlobalLabel> newLables = new List<XmlGxw3GlobalLabel>(this.labels);
            // Removes the first label that Equals delLabel.
            newLables.Remove(delLabel);
            this.labels = newLables;
        }

        /// <summary>
        /// メンバを初期化します。
        /// </summary>
        private void Initialize()
        {
            this.dataName = string.Empty;
            this.title = string.Empty;
            this.SetCommentField(string.Empty);
            // An empty list, so AddVariableList and Marge can copy and enumerate labels before
            // anything is added.
            this.labels = new List<XmlGxw3GlobalLabel>();
        }

        /// <summary>
        /// コメントフィールドに値を設定します。
        /// </summary>
        /// <param name="newComment"></param>
        private void SetCommentField(string newComment)
        {
            string tempComment = newComment;

            // Null and empty values pass through unchanged; only longer text is cut.
            if (!string.IsNullOrEmpty(tempComment) && tempComment.Length > MaxLengthComment)
            {
                tempComment = tempComment.Remove(MaxLengthComment);
            }

            this.comment = tempComment;
        }

        /// <summary>
        /// インスタンスにセットされたコメント値をxmlデータに反映させます。
        /// </summary>
        private void ApplyCommentToXmlData()
        {
            // Returns early when the comment is empty and no entry has documentation, so no empty
            // documentation elements are created. Otherwise every entry gets the comment, and the
            // element is created where it is missing. An empty comment therefore blanks existing
            // documentation and adds empty elements to the entries that lacked one.
            if (string.IsNullOrEmpty(this.comment) && this.varListArray.All(x => null == x.documentation)) return;

            foreach (varList varList in this.varListArray)
            {
                if (varList.documentation == null)
                {
                    varList.documentation = (XmlGxw3Utility.XmlComment.CreateInstance());
                }

                varList.documentation.InnerText = this.comment;
            }
        }
    }
}
