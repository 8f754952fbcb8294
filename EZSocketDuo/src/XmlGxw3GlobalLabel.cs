/*
 * Wraps one global variable entry of a parsed XML label list, adding a remark and a system label
 * to what the base label class loads. CreateInstance computes the class type and loads fields from
 * the entry, and only afterwards attaches the entry as xmlInstance, so loading fills the backing
 * fields without writing back. Once the entry is attached, setting Remark or SystemLabel edits its
 * addData array in place and then calls UpdateXmlText. SystemLabelInfo converts system-label
 * relation and attribute values between the XML enums and local enums with display names.
 * XmlRemark supplies the XHTML element that holds remark text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Gxw3XmlParser;

namespace EZSocketDuo
{
    internal class XmlGxw3GlobalLabel : XmlGxw3Label
    {
        #region プロパティ
        public override LabelClassType ClassType
        {
            get { return base.ClassType; }
        }
        /// <summary>
        /// Before an XML entry is attached, setting Remark changes only the field. Afterwards,
        /// SetXmlRemark also copies the value into the entry's addData.
        /// </summary>
        public string Remark
        {
            get { return remark; }
            set
            {
                remark = value;
                if (xmlInstance != null) {
                    SetXmlRemark(value);
                }
            }
        }
        /// <summary>
        /// Once an entry is attached, SetXmlSysLabel places the value's own XML node into the
        /// entry. From then on the entry and this SystemLabelInfo share that node.
        /// </summary>
        public SystemLabelInfo  SystemLabel
        {
            get { return systemLabel; }
            set {
                systemLabel = value;
                if (xmlInstance != null) {
                    SetXmlSysLabel(value);
                } 
            }
        }

        #endregion
        #region メンバ変数
        private string remark = string.Empty;
        private SystemLabelInfo systemLabel;
        #endregion

        /// <summary>
        /// Instances are built through CreateInstance, which sets the class type, loads the entry
        /// and attaches it.
        /// </summary>
        private XmlGxw3GlobalLabel()
        {
        }

        /// <summary>
        /// インスタンス化
        /// </summary>
        /// <param name="variable">xmlナレッジインスタンス</param>
        /// <returns>正常時インスタンス / nullエラー</returns>
        public static XmlGxw3GlobalLabel CreateInstance(bool isConstant, bool isRetain, varListPlainVariable variable)
        {
            // Any failure makes the method return null rather than throw. This covers a false
            // result from loading, which is turned into an exception, and any exception raised by
            // loading or by UpdateXmlText.
            XmlGxw3GlobalLabel instance = null;
            try {
                instance = new XmlGxw3GlobalLabel();
                instance.classType = GetClassType(isConstant, isRetain);
                if (!instance.TryLoadItems(variable)) {
                    throw new Exception();
                }
                // Attached only after loading. TryLoadItems writes the remark and systemLabel
                // fields directly, and the property setters write back only once xmlInstance is
                // non-null.
                instance.xmlInstance = variable;

                instance.UpdateXmlText();
            } catch (Exception) {
                // ignore
                instance = null;
            }
            return instance;
        }
        #region XML Load
        /// <summary>
        /// XMLの読み込み
        /// </summary>
        /// <param name="variable">xmlナレッジインスタンス</param>
        /// <returns> true / false </returns>
        protected override bool TryLoadItems(varListPlainVariable variable)
        {
            // Returns true whenever the base load succeeds, even if addData is null or holds
            // neither kind of entry. In that case remark stays empty and systemLabel stays null.
            bool result = false;    // true:追加した false:データなし 
            if (base.TryLoadItems(variable)) {

                bool remarkFound = false;
                bool systemLabelFound = false;
                if (variable.addData != null) {
                    foreach (variableInfoData data in variable.addData) {
                        // A remark is an XmlElement entry named xhtmlLabel. Its InnerText becomes
                        // the remark, which flattens any child markup to plain text.
                        if ((data.Item is XmlElement) &&
                            (data.name == variableInfoDataName.xhtmlLabel)) {
                            var element = data.Item as XmlElement;
                            remark = element.InnerText;
                            remarkFound = true;
                        }
                        else if (data.Item is variableSystemLabel) {
                            systemLabel = new SystemLabelInfo(data.Item as variableSystemLabel);
                            systemLabelFound = true;
                        }

                        // Scanning stops once both kinds have been seen. Until then, a later entry
                        // of the same kind overwrites an earlier one: two remark entries before
                        // any system label leave the second remark's text.
                        if (remarkFound) {
                            if (systemLabelFound) {
                                break;
                            }
                        }
                    }
                }
                result = true;
            }
            return result;
        }
        #endregion
        #region Private Method
        /// <summary>
        /// クラスタイプを割り出し
        /// </summary>
        /// <param name="isConstant">定数設定</param>
        /// <param name="isRetain">リテント設定</param>
        /// <returns>クラスタイプ</returns>
        private static LabelClassType GetClassType(bool isConstant, bool isRetain)
        {
            // Constant takes precedence over retain. isConstant=true with isRetain=true gives
            // VarGlobalConstant, isConstant=false with isRetain=true gives VarGlobalRetain, and
            // both false gives VarGlobal. None is only the starting value and is never returned.
            LabelClassType type = LabelClassType.None;
            if (isConstant) {
                type = LabelClassType.VarGlobalConstant;
            } else if (isRetain) {
                type = LabelClassType.VarGlobalRetain;
            } else {
                type = LabelClassType.VarGlobal;
            }
            return type;
        }

        /// <summary>
        /// xmlに注釈を登録する
        /// </summary>
        /// <param name="remark">注釈</param>
        private void SetXmlRemark(string remark)
        {
            // Records whether the remark has been stored, so the append step below runs only when
            // an existing array had no remark entry.
            bool result = false;
            // 定義一切無し？
            if (xmlInstance.addData == null) {
                // With no addData at all, a one-element array is created. Setting result skips the
                // append step, which calls ToList on addData.
                variableInfoData variable = new variableInfoData();
                variable.handleUnknown = variableInfoDataHandleUnknown.discard;
                variable.name = variableInfoDataName.xhtmlLabel;
                // A fresh XmlRemark element, owned by its own new XmlDocument, holds the text.
                variable.Item = XmlRemark.CreateInstance();
                ((XmlElement)variable.Item).InnerText = remark;
                xmlInstance.addData = new List<variableInfoData>() { variable }.ToArray();
                result = true;
            } else {
                // Only the first matching entry is updated; any later remark entries keep their
                // old text.
                foreach (variableInfoData data in xmlInstance.addData) {
                    if (data.Item is XmlElement &&
                        (data.name == variableInfoDataName.xhtmlLabel)) {
                        ((XmlElement)data.Item).InnerText = remark;
                        result = true;
                        break;
                    }
                }
            }
            // Arrays cannot grow, so appending copies addData to a list and back. Existing entries
            // keep their order and the new remark goes last.
            if (!result) {
                // 見つからなかったので追加
                variableInfoData variable = new variableInfoData();
                variable.handleUnknown = variableInfoDataHandleUnknown.discard;
                variable.name = variableInfoDataName.xhtmlLabel;
                variable.Item = XmlRemark.CreateInstance();
                ((XmlElement)variable.Item).InnerText = remark;
                // 元の変数リストをリストに展開して追加する
                var list = xmlInstance.addData.ToList();
                list.Add(variable);
                xmlInstance.addData = list.ToArray();
            }
            // Runs after addData has changed, whichever of the create, replace or append paths was
            // taken.
            UpdateXmlText();
        }

        /// <summary>
        /// システム変数を登録
        /// </summary>
        /// <param name="sysLbl">システム変数情報</param>
        private void SetXmlSysLabel(SystemLabelInfo sysLbl)
        {
            // Follows the same create, replace or append steps as SetXmlRemark. Here an existing
            // entry is found by item type rather than by name. Its Item is replaced with the node
            // held by sysLbl rather than edited in place, so the previously stored node leaves the
            // entry.
            bool result = false;
            // 定義一切無し？
            if (xmlInstance.addData == null) {
                variableInfoData variable = new variableInfoData();
                variable.handleUnknown = variableInfoDataHandleUnknown.discard;
                variable.name = variableInfoDataName.systemLabel;
                variable.Item = sysLbl.GetXmlInstance();
                xmlInstance.addData = new List<variableInfoData>() { variable }.ToArray();
                result = true;
            } else {
                foreach (variableInfoData data in xmlInstance.addData) {
                    if (data.Item is variableSystemLabel) {
                        data.Item = sysLbl.GetXmlInstance();
                        result = true;
                        break;
                    }
                }
            }
            if (!result) {
                // 見つからなかったので追加
                variableInfoData variable = new variableInfoData();
                variable.handleUnknown = variableInfoDataHandleUnknown.discard;
                variable.name = variableInfoDataName.systemLabel;
                variable.Item = sysLbl.GetXmlInstance();
                // 元の変数リストをリストに展開して追加する
                var list = xmlInstance.addData.ToList();
                list.Add(variable);
                xmlInstance.addData = list.ToArray();
            }
            UpdateXmlText();
        }
        #endregion

        /// <summary>
        /// グローバル変数のクラスタイプ
        /// </summary>
        private static readonly List<LabelClassType> globalLabelClassTypeTable =
            new List<LabelClassType>() {
            LabelClassType.VarGlobal,
            LabelClassType.VarGlobalConstant,
            LabelClassType.VarGlobalRetain,
        };


        /// <summary>
        /// システム変数情報
        /// </summary>
        public class SystemLabelInfo
        {
            /// <summary>
            /// Local relation values. None stands for an XML relation absent from
            /// relationConvertTable and has no XML counterpart of its own.
            /// </summary>
            public enum SystemLabelRelationType
            {
                None,
                Public,
                Reference,
            }
            /// <summary>
            /// Local attribute values. None likewise stands for an XML attribute absent from
            /// attributeConvertTable.
            /// </summary>
            public enum SystemLabelAttributeType
            {
                None,
                Global,
                Local,
                Share,
                Link,
                InOut,
            }
            /// <summary>
            /// Both directions of relation conversion use this table: forward by key, and reverse
            /// by searching values. The local Public corresponds to the XML value Disclosed.
            /// </summary>
            public static readonly Dictionary<systemLabelRelationType, SystemLabelRelationType> relationConvertTable =
                new Dictionary<systemLabelRelationType, SystemLabelRelationType>() {
                {   systemLabelRelationType.Disclosed,   SystemLabelRelationType.Public},
                {   systemLabelRelationType.Reference, SystemLabelRelationType.Reference},
            };
            /// <summary>
            /// Display strings for Relation; Public is shown as "Disclose" and None as an empty
            /// string.
            /// </summary>
            private static readonly Dictionary<SystemLabelRelationType, string> relationNameTable =
                new Dictionary<SystemLabelRelationType, string>() {
                {  SystemLabelRelationType.None, string.Empty},
                {   SystemLabelRelationType.Public,    "Disclose"},
                {   SystemLabelRelationType.Reference,    "Reference"},
            };
            /// <summary>
            /// Maps each listed XML attribute to the local member of the same name, for conversion
            /// in both directions.
            /// </summary>
            private static readonly Dictionary<systemLabelAttributeType, SystemLabelAttributeType> attributeConvertTable =
                new Dictionary<systemLabelAttributeType, SystemLabelAttributeType>() {
                {   systemLabelAttributeType.Global,  SystemLabelAttributeType.Global},
                {   systemLabelAttributeType.Local,  SystemLabelAttributeType.Local},
                {   systemLabelAttributeType.Share,  SystemLabelAttributeType.Share},
                {   systemLabelAttributeType.Link,  SystemLabelAttributeType.Link},
                {   systemLabelAttributeType.InOut,  SystemLabelAttributeType.InOut},
            };
            /// <summary>
            /// Display strings for Attribute; InOut is shown as "I/O" and None as an empty string.
            /// </summary>
            private static readonly Dictionary<SystemLabelAttributeType, string> attributeNameTable =
                new Dictionary<SystemLabelAttributeType, string>() {
                {  SystemLabelAttributeType.None , string.Empty},
                {   SystemLabelAttributeType.Global ,    "Global"},
                {   SystemLabelAttributeType.Local ,    "Local"},
                {   SystemLabelAttributeType.Share ,    "Share"},
                {   SystemLabelAttributeType.Link ,    "Link"},
                {   SystemLabelAttributeType.InOut ,    "I/O"},
            };

            private SystemLabelRelationType relationType;
            private string name;
            private SystemLabelAttributeType attributeType;
            /// <summary>
            /// The XML node this object represents. GetXmlInstance returns it, and SetXmlSysLabel
            /// stores it into the label entry.
            /// </summary>
            private variableSystemLabel xmlInstance;

            public string Relation
            {
                get
                {
                    string result;
                    // Every enum member is in the table, so the empty-string fallback applies only
                    // to values outside the enum.
                    if (!relationNameTable.TryGetValue(this.relationType, out result)) {
                        result = string.Empty;
                    }
                    return result;
                }
            }
            public string Name { get { return name; } }
            public string Attribute
            {
                get
                {
                    string result;
                    if (!attributeNameTable.TryGetValue(attributeType, out result)) {
                        result = string.Empty;
                    }
                    return result;
                }
            }

            /// <summary>
            /// タイプからインスタンスを作る
            /// </summary>
            /// <param name="relationType">システム変数タイプ</param>
            /// <param name="name">名前</param>
            /// <param name="attributeType">属性タイプ</param>
            public SystemLabelInfo(SystemLabelRelationType relationType, string name = null, SystemLabelAttributeType attributeType = SystemLabelAttributeType.Global)
            {
                // Stores the local values and also builds a matching new XML node. For example,
                // (Reference) gives relation Reference, attribute Global and a null name. A None
                // relation is written as Disclosed in the node, while Relation reports an empty
                // string.
                this.relationType = relationType;
                this.name = name;
                this.attributeType = attributeType;
                var xml = new variableSystemLabel();
                xml.relation = ConvertRelationType(relationType);
                xml.name = name;
                xml.attribute = ConvertAttributeType(attributeType);
                this.xmlInstance = xml;
            }

            /// <summary>
            /// xmlインスタンスからクラスの作る
            /// </summary>
            /// <param name="xmlInstance">xmlインスタンス</param>
            public SystemLabelInfo(variableSystemLabel xmlInstance)
            {
                // Keeps the given node rather than building a new one, so GetXmlInstance returns
                // the same object that was read from the XML.
                this.relationType = ConvertRelationType(xmlInstance.relation);
                this.name = xmlInstance.name;
                this.attributeType = ConvertAttributeType(xmlInstance.attribute);
                this.xmlInstance = xmlInstance;
            }

            /// <summary>
            /// xmlインスタンスを得る
            /// </summary>
            /// <returns>xmlインスタンス</returns>
            public variableSystemLabel GetXmlInstance()
            {
                return this.xmlInstance;
            }

            /// <summary>
            /// Xmlのシステム変数タイプ文字から　SystemLabelRelationType への変換
            /// </summary>
            /// <param name="xmlRelationType">Xmlのシステム変数タイプ</param>
            /// <returns>変数タイプ</returns>
            public static SystemLabelRelationType ConvertRelationType(systemLabelRelationType xmlRelationType)
            {
                SystemLabelRelationType result;
                // An XML relation missing from the table becomes None.
                if (SystemLabelInfo.relationConvertTable.ContainsKey(xmlRelationType)) {
                    result = SystemLabelInfo.relationConvertTable[xmlRelationType];
                } else {
                    result = SystemLabelRelationType.None;
                }

                return result;
            }

            /// <summary>
            /// SystemLabelRelationType から Xmlのシステム変数文字への変換
            /// </summary>
            /// <param name="relationType">Xmlのシステム変数タイプ</param>
            /// <returns>変数タイプ</returns>
            public static systemLabelRelationType ConvertRelationType(SystemLabelRelationType relationType)
            {
                systemLabelRelationType result;
                // Reverse lookup through the table's values. None is not among them, so it falls
                // back to Disclosed. Each local value appears once, so First finds a single key.
                if (SystemLabelInfo.relationConvertTable.ContainsValue(relationType)) {
                    result =
                        SystemLabelInfo.relationConvertTable.First(x => x.Value == relationType).Key;
                } else {
                    result = systemLabelRelationType.Disclosed;
                }

                return result;
            }

            /// <summary>
            /// Xmlのシステム属性タイプ文字から　SystemLabelAttributeTypeへの変換
            /// </summary>
            /// <param name="xmlAttributeType">Xmlのシステム属性タイプ</param>
            /// <returns>変数タイプ</returns>
            public static SystemLabelAttributeType ConvertAttributeType(systemLabelAttributeType xmlAttributeType)
            {
                SystemLabelAttributeType result;
                // An XML attribute missing from the table becomes None.
                if (SystemLabelInfo.attributeConvertTable.ContainsKey(xmlAttributeType)) {
                    result = SystemLabelInfo.attributeConvertTable[xmlAttributeType];
                } else {
                    result = SystemLabelAttributeType.None;
                }

                return result;
            }

            /// <summary>
            /// SystemLabelAttributeType から Xmlのシステム属性文字への変換
            /// </summary>
            /// <param name="attributeType">Xmlのシステム属性タイプ</param>
            /// <returns>変数タイプ</returns>
            public static systemLabelAttributeType ConvertAttributeType(SystemLabelAttributeType attributeType)
            {
                systemLabelAttributeType result;
                // Reverse lookup, as for relations. None has no XML counterpart and falls back to
                // Global.
                if (SystemLabelInfo.attributeConvertTable.ContainsValue(attributeType)) {
                    result =
                        SystemLabelInfo.attributeConvertTable.First(x => x.Value == attributeType).Key;
                } else {
                    result = systemLabelAttributeType.Global;
                }

                return result;
            }


        }

        /// <summary>
        /// xml処理用：注釈子エレメント
        /// </summary>
        internal class XmlRemark : XmlElement
        {
            /// <summary>
            /// Creates an element with no prefix, local name html and the XHTML namespace, owned by
            /// a new XmlDocument of its own. The constructor is protected, so callers obtain
            /// instances through CreateInstance.
            /// </summary>
            protected XmlRemark() : base(string.Empty, "html", "http://www.w3.org/1999/xhtml", new XmlDocument())
            {
            }

            /// <summary>
            /// インスタンス化
            /// </summary>
            /// <returns>インスタンス</returns>
            public static XmlRemark CreateInstance()
            {
                XmlRemark instance = new XmlRemark();
                return instance;
            }

        }
    }
}
