/*
 * Wraps one plain-variable XML object (varListPlainVariable) as a global label. It reads the
 * object's remark and system-label data into fields, and writes later changes back into that same
 * object. CreateInstance picks the class type from the constant flag, fills the fields through
 * TryLoadItems, and only then attaches the XML object, so loading never writes anything back.
 * After that, setting Remark or SystemLabel creates any missing addData and data nodes, stores the
 * value there and calls UpdateXmlText. SystemLabelInfo converts between the parser's system-label
 * enums and local enums and display strings, and holds the parser object it was read from or
 * built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Gxw2XmlParser;

namespace EZSocketDuo
{
    internal class XmlGxw2GlobalLabel : XmlGxw2Label
    {
        #region インナークラス

        /// <summary>
        /// XML element used as a variable's remark node: empty prefix, local name xhtml, in the
        /// XHTML namespace, owned by a new XmlDocument of its own.
        /// </summary>
        internal class XmlRemark : XmlElement
        {
            /// <summary>
            /// 新しいインスタンスを生成するためにコンストラクタは非公開です。
            /// </summary>
            protected XmlRemark()
                : base("", "xhtml", "http://www.w3.org/1999/xhtml", new XmlDocument())
            {
            }

            /// <summary>
            /// 新しいインスタンスを生成します。
            /// </summary>
            /// <returns></returns>
            public static XmlRemark CreateInstance()
            {
                XmlRemark instance = new XmlRemark();
                return instance;
            }
        }

        #endregion

        #region システムラベルの定義

        /// <summary>
        /// Holds a system label's relation, name and attribute both as local values and as the
        /// parser object addVariableDataDataSysLabel; each constructor fills one form from the
        /// other, and there are no setters, so the two forms cannot drift apart afterwards.
        /// </summary>
        public class SystemLabelInfo
        {
            #region Publicメンバ

            /// <summary>
            /// Looks up the display name for the relation; a value missing from relationNameTable
            /// yields an empty string, the same result as None.
            /// </summary>
            public string Relation
            {
                get
                {
                    string value;
                    if (!relationNameTable.TryGetValue(this.relationType, out value))
                    {
                        value = string.Empty;
                    }

                    return value;
                }
            }
            public string Name
            {
                get { return this.name; }
            }
            /// <summary>
            /// Same lookup for the attribute, so IO shows as I/O and None as an empty string.
            /// </summary>
            public string Attribute
            {
                get
                {
                    string value;
                    if (!attributeNameTable.TryGetValue(this.attributeType, out value))
                    {
                        value = string.Empty;
                    }

                    return value;
                }
            }

            #endregion

            #region コンストラクタ

            /// <summary>
            /// Builds a new parser object from the given values; name defaults to null and
            /// attributeType to Global, and a None value becomes the parser enum's default value
            /// through the Convert methods.
            /// </summary>
            public SystemLabelInfo(SystemLabelRelationType relationType, string name = null, SystemLabelAttributeType attributeType = SystemLabelAttributeType.Global)
            {
                this.relationType = relationType;
                this.name = name;
                this.attributeType = attributeType;

                addVariableDataDataSysLabel xmlIns = new addVariableDataDataSysLabel();
                xmlIns.relation = ConvertRelationType(relationType);
                xmlIns.name = name;
                xmlIns.attribute = ConvertAttributeType(attributeType);

                this.xmlInstance = xmlIns;
            }
            /// <summary>
            /// Reads the values from an existing parser object and keeps a reference to it, so
            /// GetXmlInstance returns that same object; parser values not in the tables become
            /// None.
            /// </summary>
            public SystemLabelInfo(addVariableDataDataSysLabel xmlInstance)
            {
                this.relationType = ConvertRelationType(xmlInstance.relation);
                this.name = xmlInstance.name;
                this.attributeType = ConvertAttributeType(xmlInstance.attribute);
                this.xmlInstance = xmlInstance;
            }

            #endregion

            /// <summary>
            /// XMLインスタンスを取得する。
            /// </summary>
            /// <returns></returns>
            public addVariableDataDataSysLabel GetXmlInstance()
            {
                return this.xmlInstance;
            }

            /// <summary>
            /// システムラベル関係の種別を変換します。
            /// </summary>
            /// <param name="xmlRelationType"></param>
            /// <returns></returns>
            public static SystemLabelRelationType ConvertRelationType(sysLabelRelation xmlRelationType)
            {
                SystemLabelRelationType returnValue;

                // For example sysLabelRelation.browse gives Browse; any value not in the table
                // gives None.
                if (relationConvertTable.ContainsKey(xmlRelationType))
                {
                    returnValue = relationConvertTable[xmlRelationType];
                }
                else
                {
                    returnValue = SystemLabelRelationType.None;
                }

                return returnValue;
            }
            public static sysLabelRelation ConvertRelationType(SystemLabelRelationType relationType)
            {
                sysLabelRelation returnValue;
                // Reverse lookup: scans the pairs for the first whose value matches, which is
                // unambiguous because each local value appears once. None has no pair, so it
                // yields default(sysLabelRelation).
                if (relationConvertTable.ContainsValue(relationType))
                {
                    returnValue = relationConvertTable.First(x => x.Value == relationType).Key;
                }
                else
                {
                    returnValue = default(sysLabelRelation);
                }

                return returnValue;
            }

            /// <summary>
            /// システムラベル属性の種別を変換します。
            /// </summary>
            /// <param name="xmlAttributeType"></param>
            /// <returns></returns>
            public static SystemLabelAttributeType ConvertAttributeType(sysLabelAttribute xmlAttributeType)
            {
                SystemLabelAttributeType returnValue;

                if (attributeConvertTable.ContainsKey(xmlAttributeType))
                {
                    returnValue = attributeConvertTable[xmlAttributeType];
                }
                else
                {
                    returnValue = SystemLabelAttributeType.None;
                }

                return returnValue;
            }
            public static sysLabelAttribute ConvertAttributeType(SystemLabelAttributeType attributeType)
            {
                sysLabelAttribute returnValue;
                // Same reverse lookup for attributes; None again falls back to the parser enum's
                // default value.
                if (attributeConvertTable.ContainsValue(attributeType))
                {
                    returnValue = attributeConvertTable.First(x => x.Value == attributeType).Key;
                }
                else
                {
                    returnValue = default(sysLabelAttribute);
                }

                return returnValue;
            }

            #region Privateメンバ

            public enum SystemLabelRelationType { None, Disclose, Browse };
            /// <summary>
            /// Pairs parser relation values with local ones; None has no parser counterpart.
            /// </summary>
            public static readonly Dictionary<sysLabelRelation, SystemLabelRelationType> relationConvertTable = new Dictionary<sysLabelRelation, SystemLabelRelationType>()
            {
                {sysLabelRelation.disclose, SystemLabelRelationType.Disclose},
                {sysLabelRelation.browse, SystemLabelRelationType.Browse},
            };
            private static readonly Dictionary<SystemLabelRelationType, string> relationNameTable = new Dictionary<SystemLabelRelationType, string>()
            {
                {SystemLabelRelationType.None, string.Empty}, 
                {SystemLabelRelationType.Disclose, "Disclose"},
                {SystemLabelRelationType.Browse, "Browse"},
            };

            public enum SystemLabelAttributeType { None, Global, Common, Link, IO };
            private static readonly Dictionary<sysLabelAttribute, SystemLabelAttributeType> attributeConvertTable = new Dictionary<sysLabelAttribute, SystemLabelAttributeType>()
            {
                {sysLabelAttribute.global, SystemLabelAttributeType.Global},
                {sysLabelAttribute.common, SystemLabelAttributeType.Common},
                {sysLabelAttribute.link, SystemLabelAttributeType.Link},
                {sysLabelAttribute.io, SystemLabelAttributeType.IO},
            };
            private static readonly Dictionary<SystemLabelAttributeType, string> attributeNameTable = new Dictionary<SystemLabelAttributeType, string>()
            {
                {SystemLabelAttributeType.None, string.Empty}, 
                {SystemLabelAttributeType.Global, "Global"},
                {SystemLabelAttributeType.Common, "Common"},
                {SystemLabelAttributeType.Link, "Link"},
                {SystemLabelAttributeType.IO, "I/O"},
            };

            private SystemLabelRelationType relationType;
            private string name;
            private SystemLabelAttributeType attributeType;

            /// <summary>
            /// The parser object that SetXmlSysLabel stores into the variable's XML data.
            /// </summary>
            private addVariableDataDataSysLabel xmlInstance;

            #endregion
        }

        #endregion

        /// <summary>
        /// Starts empty, so Remark returns an empty string when the XML has no remark node.
        /// </summary>
        private string remark = string.Empty;
        private SystemLabelInfo systemLabel;
        private static readonly List<LabelClassType> globalLabelClassTypeTable = new List<LabelClassType>()
        {
            XmlGxw2Label.LabelClassType.VarGlobal,
            XmlGxw2Label.LabelClassType.VarGlobalConstant
        };

        #region Publicメンバ

        /// <summary>
        /// ラベルの種別を取得する。
        /// </summary>
        public override XmlGxw2Label.LabelClassType ClassType
        {
            get
            {
                return base.ClassType;
            }
        }

        /// <summary>
        /// 備考を取得もしくは設定する。
        /// </summary>
        public string Remark
        {
            get
            {
                return this.remark;
            }
            set
            {
                // The field is updated first; the XML is written only once CreateInstance has
                // attached xmlInstance.
                this.remark = value;

                if (this.xmlInstance != null)
                {
                    this.SetXmlRemark(value);
                }
            }
        }

        /// <summary>
        /// システムラベルの情報を取得もしくは設定する。
        /// </summary>
        public SystemLabelInfo SystemLabel
        {
            get
            {
                return this.systemLabel;
            }
            set
            {
                // Null is accepted and removes the system-label node from the XML data.
                this.systemLabel = value;

                if (this.xmlInstance != null)
                {
                    this.SetXmlSysLabel(value);
                }
            }
        }

        #endregion

        #region コンストラクタ

        private XmlGxw2GlobalLabel()
            : base()
        {
        }

        #endregion

        #region Publicメソッドの実装

        /// <summary>
        /// 新しいインスタンスを生成する。
        /// </summary>
        public static XmlGxw2GlobalLabel CreateInstance(bool isConstant, bool isRetain, varListPlainVariable variable)
        {
            // Any exception, including the one thrown when TryLoadItems fails, makes the result
            // null, so callers check for null rather than catch.
            XmlGxw2GlobalLabel instance = null;
            try
            {
                instance = new XmlGxw2GlobalLabel();
                // Chosen from isConstant alone: true gives VarGlobalConstant, false gives
                // VarGlobal.
                instance.classType = GetClassType(isConstant);
                if (!instance.TryLoadItems(variable)) { throw new Exception(); }
                // Attached only after loading succeeds; TryLoadItems sets the fields directly
                // rather than through the properties, so nothing is written back during loading.
                instance.xmlInstance = variable;
                instance.UpdateXmlText();
            }
            catch (Exception)
            {
                instance = null;
            }

            return instance;
        }

        /// <summary>
        /// ラベルをXmlデータから読み込むことを試みる。
        /// </summary>
        /// <param name="variable">XmlGxw2Labelの実装元Xmlインスタンス</param>
        /// <returns></returns>
        protected override bool TryLoadItems(varListPlainVariable variable)
        {
            bool returnValue = false;

            // Remark and system label are read only when the base load succeeds, and each only
            // when its whole addData.data chain exists; otherwise the field keeps its default
            // (empty remark, null system label).
            if (base.TryLoadItems(variable))
            {
                // 備考の取得
                if (variable.addData != null && variable.addData.data != null &&
                    variable.addData.data.remark != null)
                {
                    this.remark = variable.addData.data.remark.InnerText;
                }

                // システムラベルの取得
                if (variable.addData != null && variable.addData.data != null &&
                    variable.addData.data.sysLabel != null)
                {
                    // Wraps the existing parser object, so passing this info to SetXmlSysLabel
                    // stores the same object back.
                    this.systemLabel = new SystemLabelInfo(variable.addData.data.sysLabel);
                }

                returnValue = true;
            }

            return returnValue;
        }

        #endregion

        #region Static メソッド

        /// <summary>
        /// ラベルの種別を取得する。
        /// </summary>
        /// <param name="isConstant">定数フラグ</param>
        /// <returns></returns>
        private static LabelClassType GetClassType(bool isConstant)
        {
            LabelClassType classType = XmlGxw2Label.LabelClassType.None;

            if (isConstant)
            {
                classType = XmlGxw2Label.LabelClassType.VarGlobalConstant;
            }
            else
            {
                classType = XmlGxw2Label.LabelClassType.VarGlobal;
            }

            return classType;
        }

        #endregion

        /// <summary>
        /// XMLインスタンスに備考を格納  備考変更時画面表示用テキストを更新
        /// </summary>
        /// <param name="remark">備考</param>
        private void SetXmlRemark(string remark)
        {
            // 存在チェック
            if (xmlInstance.addData == null) xmlInstance.addData = new addVariableData();
            // Missing containers are created on demand; a newly created data node gets
            // handleUnknown set to implementation, while an existing one keeps its value.
            if (xmlInstance.addData.data == null)
            {
                xmlInstance.addData.data = new addVariableDataData();
                xmlInstance.addData.data.handleUnknown = "implementation";
            }
            if (xmlInstance.addData.data.remark == null)
            {
                // The remark element is created once; later changes reuse it and only replace its
                // text.
                xmlInstance.addData.data.remark = XmlRemark.CreateInstance();
            }

            xmlInstance.addData.data.remark.InnerText = remark;

            // Refreshes the display text after the change.
            this.UpdateXmlText();
        }

        /// <summary>
        /// XMLインスタンスにシステムラベルを格納  システムラベル変更時画面表示用テキストを更新
        /// </summary>
        /// <param name="sysLbl">システムラベルの値</param>
        private void SetXmlSysLabel(SystemLabelInfo sysLbl)
        {
            // xmlInstance存在チェック
            if (xmlInstance.addData == null) xmlInstance.addData = new addVariableData();
            if (xmlInstance.addData.data == null)
            {
                xmlInstance.addData.data = new addVariableDataData();
                xmlInstance.addData.data.handleUnknown = "implementation";
            }

            // A null sysLbl removes the system-label node; otherwise the node becomes the parser
            // object held by sysLbl.
            xmlInstance.addData.data.sysLabel = (sysLbl == null) ? null : sysLbl.GetXmlInstance();
            this.UpdateXmlText();
        }
    }
}
