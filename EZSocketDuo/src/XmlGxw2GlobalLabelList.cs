/*
 * Keeps one block of global labels in two linked forms: labels, the wrapper objects, and
 * varListArray, the raw varList XML blocks they came from. AddVariableList feeds both, merging
 * into the last block when the name and the constant and retain flags match, and DeleteLabel
 * removes from both. Marge copies labels not yet present here into this block and rewrites the
 * configuration's globalVars. It clears line numbers first and renumbers them from 1 afterwards.
 * The comment is capped at MaxLengthComment characters and, when set through Comment, written into
 * the documentation of every block.
 */
using System.Collections.Generic;
using System.Linq;
namespace EZSocketDuo
{
    /// <summary>
    /// XMLデータのグローバルラベルを保持するクラス。
    /// </summary>
    internal class XmlGxw2GlobalLabelList : IXmlLabelList<XmlGxw2GlobalLabel>
    {
        #region メンバ(非公開)

        /// <summary>
        /// XML上の配列名。以下の通り。
        /// GX Works2以前：グローバルラベル",localLabels
        /// GX Works3：グローバル",glbl
        /// </summary>
        private string dataName = string.Empty;

        /// <summary>
        /// XML上の配列たイトル
        /// </summary>
        private string title = string.Empty;

        /// <summary>
        /// XML上の配列コメント
        /// </summary>
        private string comment = string.Empty;

        /// <summary>
        /// XML上の配列配列
        /// </summary>
        private List<Gxw2XmlParser.varList> varListArray = new List<Gxw2XmlParser.varList>();
        #endregion //　メンバ（非公開）
        #region コンストラクタ
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="name">XMLデータ名</param>
        /// <param name="title">XMLデータタイトル</param>
        /// <param name="comment">XMLデータコメント</param>
        public XmlGxw2GlobalLabelList(string name, string title, string comment)
        {
            // 初期化
            Initialize();

            // データ名
            this.dataName = name;

            // タイトル
            this.title = title;

            // コメント
            this.SetCommentField(comment);
        }

        #endregion //コンストラクタ

        #region プロパティ

        /// <summary>
        /// XML上の配列名を設定する
        /// </summary>
        public string DataName
        {
            get { return this.dataName; }
            set { this.dataName = value; }
        }

        /// <summary>
        /// XML上の配列タイトルを設定する
        /// </summary>
        public string Title
        {
            get { return this.title; }
            set { this.title = value; }
        }

        /// <summary>
        /// XML上の配列コメントを設定する。
        /// 最大5k文字まで。設定文字列が5kを超えた場合は5k分に切り落とされる。
        /// </summary>
        public string Comment
        {
            get { return this.comment; }

            set
            {
                // Note:GX Works2の制限文字数は5k文字
                this.SetCommentField(value);

                // After truncation the comment is written into all raw blocks, so the XML
                // documentation and the Comment property stay in step.
                if (null != this.varListArray)
                {
                    this.ApplyCommentToXmlData();
                }
            }
        }

        /// <summary>
        /// 編集対象のデータ配列
        /// </summary>
        private System.Collections.Generic.IEnumerable<XmlGxw2GlobalLabel> labels;

        /// <summary>
        /// 編集対象のデータ配列
        /// </summary>
        public System.Collections.Generic.IEnumerable<XmlGxw2GlobalLabel> Labels
        {
            // Every change replaces labels with a new list, so a sequence obtained earlier keeps
            // enumerating the old contents.
            get { return this.labels; }
        }

        #endregion //プロパティ

        #region メソッド（公開）

        /// <summary>
        /// XMLデータにラベル情報列を追加する
        /// </summary>
        /// <param name="variableList">ラベル情報列追加</param>
        public void AddVariableList(Gxw2XmlParser.varList variableList)
        {
            // New labels are appended after the existing ones in XML order. Variables for which
            // CreateInstance returns null are still kept in the raw block below but get no wrapper
            // in labels.
            List<XmlGxw2GlobalLabel> list = new List<XmlGxw2GlobalLabel>(this.labels);

            if (null != variableList.variable)
            {
                // Constant and retain flags belong to the block, so every label created from it
                // inherits the same two flags.
                var isConstantLabel = variableList.constant;
                var isRetainLabel = variableList.retain;

                foreach (var xmlLabelData in variableList.variable)
                {
                    // XMLよりインスタンス作成
                    var userLabel = XmlGxw2GlobalLabel.CreateInstance(isConstantLabel, isRetainLabel, xmlLabelData);
                    if (null != userLabel)
                    {
                        // リストに追加
                        list.Add(userLabel);
                    }
                }
            }

            this.labels = list;

            // -------------------------
            // varListArrayの更新
            // -------------------------
            // 保持対象とタイトルと定数設定、保持エリア設定が同じ場合
            if (null != variableList.variable && 0 < this.varListArray.Count &&
                this.varListArray[this.varListArray.Count - 1].name == variableList.name &&
                this.varListArray[this.varListArray.Count - 1].constant == variableList.constant &&
                this.varListArray[this.varListArray.Count - 1].retain == variableList.retain)
            {
                // 変数を結合する
                List<Gxw2XmlParser.varListPlainVariable> varListPlainVariables =
                    new List<Gxw2XmlParser.varListPlainVariable>();

                // Only the last block is a merge candidate, and only when the incoming block has
                // variables. For example, adding a block G with 2 variables and then another G
                // with the same flags and 3 variables leaves one G block holding all 5, while a
                // different block in between keeps them separate.
                if (null != this.varListArray[this.varListArray.Count - 1].variable)
                {
                    varListPlainVariables.AddRange(this.varListArray[this.varListArray.Count - 1].variable);
                }
                varListPlainVariables.AddRange(variableList.variable);

                // The combined array is written into the existing block object and the incoming
                // block itself is not stored. Any array that already references the old block,
                // such as a configuration's globalVars, sees the combined variables.
                this.varListArray[this.varListArray.Count - 1].variable = varListPlainVariables.ToArray();
            }
            else // それ以外の場合
            {
                // 新規追加
                this.varListArray.Add(variableList);
            }
        }

        /// <summary>
        /// 追加・削除・編集したラベルを統合してconfigurationを編集する。
        /// </summary>
        /// <param name="config">gxw2対象項目</param>
        /// <param name="margeList">マージ対象のラベルリスト</param>
        /// <remarks>新規に追加したラベルのみを対象にする。</remarks>
        public void Marge(Gxw2XmlParser.projectInstancesConfiguration config,
                          XmlGxw2GlobalLabelList margeList)
        {
            // 行番号をクリア
            // ※ 追加した行番号が飛び飛びになるため
            this.ClearLineNumber();
            // margeList's line numbers are cleared and its labels' XML text refreshed too, so both
            // sides are in the same state before they are compared with Equals and copied.
            margeList.ClearLineNumber();

            // 対象のリストを作成
            List<XmlGxw2GlobalLabel> mergeTarget = new List<XmlGxw2GlobalLabel>();
            foreach (var label in margeList.Labels)
            {
                // A label counts as new only if no existing label Equals it. For example,
                // margeList labels A, B and C against existing A give B and C.
                var result = this.labels.FirstOrDefault(x => x.Equals(label));
                if (null == result)
                {
                    mergeTarget.Add(label);
                }
            }

            // マージ対象のみをマージ対象のvarlistに追加する
            foreach (var label in mergeTarget)
            {
                // Each new label is wrapped in a one-variable block with this list's name and
                // title, its own constant flag and two false flags. AddVariableList then folds it
                // into the preceding block when the name and flags match, which includes the block
                // made for the previous new label.
                Gxw2XmlParser.varList varList =
                        XmlGxw2Utility.NewVarList(this.dataName, label.IsConstantLabel, false, false, this.title);
                varList.variable = new Gxw2XmlParser.varListPlainVariable[1];
                varList.variable[0] = label.GetXmlInstance();
                this.AddVariableList(varList);
            }

            // マージ対象がある場合は、Configurationを更新する。
            if (mergeTarget.Count > 0)
            {
                // A null globalVars is treated as empty. Blocks named like margeList are removed
                // and all of this list's blocks, old and new, are appended at the end of
                // globalVars.
                var tempGlobalVal = new List<Gxw2XmlParser.varList>(config.globalVars ?? new Gxw2XmlParser.varList[0]);

                // 要素を削除
                tempGlobalVal.RemoveAll(x => x.name == margeList.dataName);
                // 要素を追加
                tempGlobalVal.AddRange(this.varListArray);

                // 書き換え
                config.globalVars = tempGlobalVal.ToArray();
            }

            // 行番号を採番
            this.NumberingLineNumber();
        }

        /// <summary>
        /// XMLデータのグローバルラベルページ行番号をクリアする
        /// </summary>
        public void ClearLineNumber()
        {
            if (null != this.varListArray)
            {
                // 行番号をクリア
                foreach (var varList in this.varListArray)
                {
                    if (null != varList.variable)
                    {
                        foreach (var variable in varList.variable)
                        {
                            // Missing addData, data and lineNumber nodes are created along the
                            // way, so after this call every variable carries a line number. A
                            // newly created data node gets handleUnknown set to "implementation".
                            if (null == variable.addData)
                            {
                                variable.addData = new Gxw2XmlParser.addVariableData();
                            }
                            if (null == variable.addData.data)
                            {
                                variable.addData.data = new Gxw2XmlParser.addVariableDataData();
                                variable.addData.data.handleUnknown = "implementation";
                            }
                            if (null == variable.addData.data.lineNumber)
                            {
                                variable.addData.data.lineNumber = new Gxw2XmlParser.addVariableDataDataLineNumber();
                            }
                            variable.addData.data.lineNumber.value = 0.ToString();
                        }
                    }
                }

                // ラベルのXMLテキストを更新
                foreach (var label in this.Labels)
                {
                    // Refreshing each wrapper afterwards keeps its XML text in line with the
                    // changed line numbers.
                    label.UpdateXmlText();
                }
            }
        }

        /// <summary>
        /// XMLデータのグローバルラベルページ行番号を設定する
        /// </summary>
        public void NumberingLineNumber()
        {
            if (null != this.varListArray)
            {
                // Numbering runs across all blocks in order without restarting per block. For
                // example, blocks with 2 and 3 variables get 1, 2 and 3, 4, 5.
                int line = 1;
                // 行番号を設定
                foreach (var varList in this.varListArray)
                {
                    if (null != varList.variable)
                    {
                        foreach (var variable in varList.variable)
                        {
                            if (null == variable.addData)
                            {
                                variable.addData = new Gxw2XmlParser.addVariableData();
                            }
                            if (null == variable.addData.data)
                            {
                                variable.addData.data = new Gxw2XmlParser.addVariableDataData();
                                variable.addData.data.handleUnknown = "implementation";
                            }
                            if (null == variable.addData.data.lineNumber)
                            {
                                variable.addData.data.lineNumber = new Gxw2XmlParser.addVariableDataDataLineNumber();
                            }
                            variable.addData.data.lineNumber.value = line.ToString();

                            ++line;
                        }
                    }
                }

                // ラベルのXMLテキストを更新
                foreach (var label in this.Labels)
                {
                    label.UpdateXmlText();
                }
            }
        }

        /// <summary>
        /// XML変数情報リストからタイトルを抽出する。
        /// </summary>
        /// <param name="globalVars">タイトルを抽出するXMLの変数情報</param>
        /// <returns>抽出したタイトル情報</returns>
        public static string ExtractTitle(Gxw2XmlParser.varList globalVars)
        {
            // Stays null when addData, its data or the title node is missing, so no title can be
            // told apart from an empty one.
            string sourceTitle = null;
            if (null != globalVars.addData && null != globalVars.addData.data &&
                null != globalVars.addData.data.title)
            {
                sourceTitle = globalVars.addData.data.title.name;
            }

            return sourceTitle;
        }

        /// <summary>
        /// XML変数情報リストからコメントを抽出する
        /// </summary>
        /// <param name="globalVars">コメントを抽出するXMLの変数情報</param>
        /// <returns>抽出したコメント情報</returns>
        public static string ExtractComment(Gxw2XmlParser.varList globalVars)
        {
            string sourceComment = null;
            if (null != globalVars.documentation)
            {
                // This is the documentation node's InnerText; a block without a documentation node
                // yields null.
                sourceComment = globalVars.documentation.InnerText;
            }

            return sourceComment;
        }

        /// <summary>
        /// プロジェクトファイルにラベル情報が追加されたXMLデータを挿入する
        /// </summary>
        /// <param name="targetProject">ラベル情報を挿入するプロジェクトファイルのXMLデータ</param>
        /// <param name="AddList">追加するラベルのリスト</param>
        public static void AddXmlGlobalLabelData(Gxw2XmlParser.project targetProject, XmlGxw2GlobalLabelList AddList)
        {
            List<Gxw2XmlParser.varList> varLists = new List<Gxw2XmlParser.varList>();

            // Only the first configuration is changed. The added blocks are appended after the
            // existing globalVars without checking for blocks of the same name.
            if (null != targetProject.instances.configurations[0].globalVars)
            {
                varLists = new List<Gxw2XmlParser.varList>(targetProject.instances.configurations[0].globalVars);
            }

            // Being a static method of the same class, this can read AddList's private
            // varListArray.
            varLists.AddRange(AddList.varListArray);

            targetProject.instances.configurations[0].globalVars = varLists.ToArray();
        }

        /// <summary>
        /// 指定したラベルをすべて削除する
        /// </summary>
        /// <param name="delName">削除対象ラベル名</param>
        public void DeleteLabelByName(string delName)
        {
            if (null != this.labels)
            {
                // 同じ名前の要素がすべて削除対象
                var tmpLabel = new List<XmlGxw2GlobalLabel>(this.labels);
                // Matching uses a case-insensitive ordinal comparison, so deleting "abc" also
                // removes "ABC". delLabels is a separate list, so DeleteLabel can replace labels
                // while this loop runs.
                var delLabels = tmpLabel.FindAll(x => x.Name.Equals(delName, System.StringComparison.OrdinalIgnoreCase));

                foreach (var delLabel in delLabels)
                {
                    this.DeleteLabel(delLabel);
                }
            }
        }

        /// <summary>
        /// 指定したラベルを削除する
        /// </summary>
        /// <param name="delLabel">削除対象ラベル</param>
        public void DeleteLabel(XmlGxw2GlobalLabel delLabel)
        {
            // XML要素を削除
            {
                // The raw variable is located through the label's own XML instance and removed
                // from every block holding it. A block's array is rebuilt only when something was
                // removed, and a block left empty is kept.
                var delVariable = delLabel.GetXmlInstance();

                // 削除対象が見つかった時点で削除するため、戻り値を確認しない
                // 変数エレメント配列の書き換え
                foreach (var varlist in this.varListArray)
                {
                    if (null != varlist.variable)
                    {
                        var tempXmlVariable
                            = new List<Gxw2XmlParser.varListPlainVariable>(varlist.variable);
                        if (0 < tempXmlVariable.RemoveAll(x => (x == delVariable)))
                        {
                            varlist.variable = tempXmlVariable.ToArray();
                        }
                    }
                }
            }

            // 元ラベルリスト要素を削除
            {
                // List.Remove drops only the first label that Equals delLabel.
                var list = new List<XmlGxw2GlobalLabel>(this.labels);
                list.Remove(delLabel);
                this.labels = list;
            }
        }

        #endregion //メソッド（公開）

        #region メソッド（非公開）

        /// <summary>
        /// 初期化する
        /// </summary>
        private void Initialize()
        {
            // XMLデータ名
            this.dataName = string.Empty;

            // タイトル
            this.title = string.Empty;

            // コメント
            this.SetCommentField(string.Empty);

            // 対象データ配列
            this.labels = new List<XmlGxw2GlobalLabel>();
        }

        /// <summary>
        /// コメントをセットする。
        /// </summary>
        /// <param name="newComment">設定するコメント</param>
        private void SetCommentField(string newComment)
        {
            // Null and empty values are stored as given, and longer text is cut to its first
            // MaxLengthComment characters, so 6000 characters become 5120. Only the field is set
            // here; the XML blocks are not touched.
            string next = newComment;
            if (!string.IsNullOrEmpty(next))
            {
                if (XmlGxw2GlobalLabelList.MaxLengthComment < next.Length)
                {
                    next = next.Remove(XmlGxw2GlobalLabelList.MaxLengthComment);
                }
            }

            this.comment = next;
        }

        /// <summary>
        /// コメント情報をXMLのデータに適用する。
        /// </summary>
        private void ApplyCommentToXmlData()
        {
            // Returns early when the comment is empty and no block has a documentation node, so no
            // empty documentation nodes are created. Once any block has one, an empty comment is
            // written to all blocks, clearing them.
            if (string.IsNullOrEmpty(this.comment) && this.varListArray.All(x => null == x.documentation))
            {
                return;
            }

            foreach (var targetVarList in this.varListArray)
            {
                if (null == targetVarList.documentation)
                {
                    targetVarList.documentation = XmlGxw2Utility.XmlComment.CreateInstance();
                }

                targetVarList.documentation.InnerText = this.comment;
            }
        }
        #endregion //メソッド（非公開）

        /// <summary>
        /// 編集可能なコメントの最大文字数
        /// </summary>
        private const int MaxLengthComment = 5 * 1024;
    }
}
