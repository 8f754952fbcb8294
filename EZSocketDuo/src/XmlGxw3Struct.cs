/*
 * Wraps one structure data type element of a parsed project XML document. Static helpers check
 * whether an element is a non-array structure, count and read its members, extract its title and
 * comment, and append a wrapper's element to a project's dataTypes array. A wrapper is built with
 * name, title and comment and then bound to its element by SetVariableList. That call builds
 * member wrappers sorted by line number and caches the element's XML text. Only after that does
 * setting Comment also write into the element's documentation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Gxw3Pb = Gxw3XmlParser;

namespace EZSocketDuo
{
    class XmlGxw3Struct : IXmlLabelListGxw3<XmlGxw3StructMember>
    {
        #region fieldsForLang

        /// <summary>
        /// コメントフィールドの最大文字数
        /// </summary>
        private const int MaxLengthComment = 5120;

        /// <summary> データ名 </summary>
        private string dataName = string.Empty;
        /// <summary> 使用名 </summary>
        private string title = string.Empty;
        /// <summary> コメント </summary>
        private string comment = string.Empty;
        /// <summary> ラベル一覧 </summary>
        private IEnumerable<XmlGxw3StructMember> labels = null;
        /// <summary> xml要素 </summary>
        private Gxw3XmlParser.projectTypesDataType xmlInstance = null;
        /// <summary> xml文字列 </summary>
        private string xmlText = null;
        /// <summary> 削除フラグ </summary>
        private bool deleteFlg = false;

        #endregion

        #region IXmlLabelListGxw3

        public string DataName
        {
            get { return dataName; }
            set { dataName = value; }
        }

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        /// <summary>
        /// The setter cuts the value to 5120 characters and updates the bound element if there is
        /// one. XmlText is not regenerated, so it keeps the text captured by SetVariableList.
        /// </summary>
        public string Comment
        {
            get
            {
                return comment;
            }
            set
            {
                // コメントフィールドの最大文字数を考慮した値を設定する
                SetCommentField(value);

                // 要素がnullでない場合、要素に値を設定する
                if (xmlInstance != null)
                {
                    ApplyCommentToXmlData();
                }
            }
        }

        public IEnumerable<XmlGxw3StructMember> Labels
        {
            get
            {
                return labels;
            }
        }

        public string XmlText
        {
            get
            {
                return xmlText;
            }
        }

        public bool DeleteFlg
        {
            get
            {
                return deleteFlg;
            }
            set
            {
                deleteFlg = value;
            }
        }
        #endregion

        #region ctor
        /// <summary>
        /// Initialize runs first and its defaults are then overwritten. The comment goes straight
        /// into the field here, so the length limit applies only through the Comment setter.
        /// </summary>
        public XmlGxw3Struct(string name, string title, string comment)
        {
            Initialize();

            dataName = name;
            this.title = title;
            this.comment = comment;
        }

        #endregion

        #region Static Method

        /// <summary>
        /// 構造体判定
        /// xml要素が構造体のインスタンスであるかを判定して返す
        /// </summary>
        /// <param name="structData">判定対象となるxml要素</param>
        /// <returns>判定結果</returns>
        public static bool IsStructData(Gxw3Pb.projectTypesDataType structData)
        {
            // True only when baseType exists and its chosen item element is a struct. A structData
            // argument of null is dereferenced and would throw.
            bool blRes = false;
            // 配列でない構造体かどうかを判定する
            if ((null != structData.baseType) &&
                (Gxw3Pb.ItemChoiceType1.@struct == structData.baseType.ItemElementName))
            {
                blRes = true;
            }

            return blRes;
        }

        /// <summary>
        /// 構造体メンバー数取得
        /// xml要素からメンバー数を取得して返す
        /// </summary>
        /// <param name="structData">取得対象となるxml要素</param>
        /// <returns>メンバー数</returns>
        public static int GetStructMemberCount(Gxw3Pb.projectTypesDataType structData)
        {
            // Returns -1 when the element is not a structure or has no plain variable list, and
            // otherwise returns the length of the variable array, which can be 0.
            int intCount = -1;

            // 配列でない構造体のデータ要素を辿り、ラベル一覧を生成する
            if ((true == IsStructData(structData)) &&
                (null != structData.baseType.Item) &&
                (structData.baseType.Item is Gxw3Pb.varListPlain) &&
                (null != ((Gxw3Pb.varListPlain)(structData.baseType.Item)).variable))
            {
                Gxw3Pb.varListPlain structMemberList = structData.baseType.Item as Gxw3Pb.varListPlain;
                intCount = structMemberList.variable.Length;
            }

            return intCount;
        }

        /// <summary>
        /// 構造体データ追加
        /// Xml Struct dataをGxw3Projectに追加する
        /// </summary>
        /// <param name="targetProject">Gxw3Pb.project</param>
        /// <param name="AddStruct">追加対象のStruct</param>
        public static void AddXmlStructData(Gxw3Pb.project targetProject, XmlGxw3Struct AddStruct)
        {
            // List<T>に変換
            List<Gxw3Pb.projectTypesDataType> sourceList = new List<Gxw3Pb.projectTypesDataType>(targetProject.types.dataTypes);
            // Appends whatever element the wrapper holds. That element is null until
            // SetVariableList has run, and the project array is rebuilt because arrays cannot grow
            // in place.
            sourceList.Add(AddStruct.xmlInstance);

            // 配列に再変換
            targetProject.types.dataTypes = sourceList.ToArray();
        }

        #endregion

        #region Public Method

        /// <summary>
        /// When the member count is 0 or less, labels ends up as an empty list. The element is
        /// still bound and its text still cached either way.
        /// </summary>
        public void SetVariableList(Gxw3Pb.projectTypesDataType structData)
        {
            List<XmlGxw3StructMember> structMember = new List<XmlGxw3StructMember>();

            // 配列でない構造体のデータ要素を辿り、ラベル一覧を生成する
            if (0 < XmlGxw3Struct.GetStructMemberCount(structData))
            {
                Gxw3Pb.varListPlain structMemberList = structData.baseType.Item as Gxw3Pb.varListPlain;

                // ラベルが存在する場合、それをラベル毎に詳細を参照し、データをセットする
                if (structMemberList.variable != null)
                {
                    // 番号の昇順で並べかえる
                    Func<Gxw3Pb.varListPlainVariable, int> getLineNumber = (x) =>
                    {
                        // The sort key is the number of the first addData entry that holds a line
                        // number. Members without one get 0. For line numbers 3, 1 and none, the
                        // order becomes none, 1, 3, and OrderBy keeps ties in their original
                        // order.
                        if (null != x.addData)
                        {
                            foreach (Gxw3Pb.variableInfoData info in x.addData)
                            {
                                if (info.Item is Gxw3Pb.variableLineNumber)
                                {
                                    int tagNum = ((Gxw3Pb.variableLineNumber)info.Item).number;

                                    return (tagNum);
                                }
                            }
                            return (0);
                        }
                        return (0);
                    };

                    // ラベルリストを番号順でソートしてループ。ラベルごとの詳細を参照し、リストにセットする。
                    foreach (Gxw3Pb.varListPlainVariable label in structMemberList.variable.OrderBy(getLineNumber))
                    {
                        // Members for which CreateInstance returns null are left out, so Labels
                        // can hold fewer entries than GetStructMemberCount reports.
                        XmlGxw3StructMember member = XmlGxw3StructMember.CreateInstance(false, false, label);

                        if (null != member)
                        {
                            structMember.Add(member);
                        }
                    }
                }
            }

            xmlInstance = structData;
            // Serializes the bound element into xmlText through the out parameter, so XmlText
            // reflects the element only as it was at this call.
            XmlGxw3Utility.ConvertToText<Gxw3Pb.projectTypesDataType>(xmlInstance, out this.xmlText);
            labels = structMember;
        }

        /// <summary>
        /// タイトル文字列抽出
        /// </summary>
        /// <param name="structData">抽出元データ</param>
        /// <returns>タイトル文字列</returns>
        public static string ExtractTitle(Gxw3Pb.projectTypesDataType structData)
        {
            // Takes the title of the first addData entry with a non-null Item. It returns null
            // when there is none.
            string title = null;

            if (null != structData.addData)
            {
                // タイトル文字列はaddDataの中にある
                foreach (Gxw3Pb.dataTypeInfoData addData in structData.addData)
                {
                    if (null != addData.Item)
                    {
                        title = addData.Item.title;
                        break;
                    }
                }
            }

            return (title);
        }

        public static string ExtractComment(Gxw3Pb.projectTypesDataType structData)
        {
            // コメントを返却する
            string comment = null;
            // Null when the element carries no documentation node.
            if (null != structData.documentation)
            {
                comment = structData.documentation.InnerText;
            }

            return (comment);
        }

        #endregion

        #region Private Method

        /// <summary>
        /// 初期化
        /// インスタンスを初期化する
        /// </summary>
        public void Initialize()
        {
            // Resets name, title, comment, labels and the delete flag. The bound element and
            // cached XML text are left untouched.
            dataName = string.Empty;
            title = string.Empty;
            comment = string.Empty;
            labels = new List<XmlGxw3StructMember>();
            deleteFlg = false;
        }


        /// <summary>
        /// コメントフィールドの値を設定する
        /// コメントフィールドの最大文字数以下の文字列を生成して、フィールドに設定する
        /// </summary>
        /// <param name="newComment">設定する文字列</param>
        private void SetCommentField(string newComment)
        {
            string s = newComment;

            // 最大文字数より長い場合、収まるように切り捨てる
            if ((false == string.IsNullOrEmpty(s)) &&
                (MaxLengthComment < s.Length))
            {
                // Keeps the first 5120 characters, so a 6000-character comment is stored as 5120.
                // Null or empty values pass through unchanged.
                s = s.Remove(MaxLengthComment);
            }

            comment = s;
        }

        /// <summary>
        /// 要素にコメントを適用する
        /// コメントフィールドの値を要素に適用する(null対策)
        /// </summary>
        private void ApplyCommentToXmlData()
        {
            // 空で要素にコメントもない場合、何もしない
            if ((true == string.IsNullOrEmpty(comment)) && (null == xmlInstance.documentation))
            {
                // An empty comment with no documentation node creates nothing. An empty comment
                // with an existing node falls through and clears the node's text.
                return;
            }

            // 適用対象要素がnullである場合、要素のインスタンスを生成する
            if (null == xmlInstance.documentation)
            {
                // The documentation node is created only when there is real comment text to store.
                xmlInstance.documentation = XmlGxw3Utility.XmlComment.CreateInstance();
            }

            xmlInstance.documentation.InnerText = comment;
        }

        #endregion
    }
}
