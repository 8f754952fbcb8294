/*
 * Wraps one variable entry from a parsed controller-project XML export as a label object, keeping
 * the parsed entry, its text form and its own fields in step. A subclass sets the class type and
 * then calls TryLoadItems, which turns the entry's type node into a PrimitiveDataType,
 * DerivedLabelDataType or ArrayLabelDataType through ConvertXmlDataToLabelDataType and copies the
 * name, constant value, address and comment. After that the subclass sets xmlInstance and calls
 * UpdateXmlText. From then on the property setters and the member-address methods write edits into
 * xmlInstance and, except for the comment, refresh xmlText, which is what Equals compares.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EZSocketDuo
{
    partial class XmlGxw2Label
    {
        /// <summary>
        /// Kind of declaration a label has; IsConstantLabel treats only VarConstant and
        /// VarGlobalConstant as constants, and only those get a constant value loaded.
        /// </summary>
        public enum LabelClassType
        {
            None =                 0,
            VarGlobal =            1,    // TCPARG_LABEL:ID_VAR_GLOBAL
            VarGlobalConstant =    2,    // TCPARG_LABEL:ID_VAR_GLOBAL_CONST
            Var =                  3,    // TCPARG_LABEL:ID_VAR
            VarConstant =          4,    // TCPARG_LABEL:ID_VAR_CONST
            VarRetain =            5,    // TCPARG_LABEL:ID_VAR_RETAIN
            VarInput =             6,    // TCPARG_LABEL:ID_VAR_INPUT
            VarOutput =            7,    // TCPARG_LABEL:ID_VAR_OUTPUT
            VarInOut =             8,    // TCPARG_LABEL:ID_VAR_IN_OUT
        };

        /// <summary>
        /// Bounds of one array dimension as read from the XML; a bound whose text does not parse as
        /// an integer is stored as 0.
        /// </summary>
        public struct ArrayRange
        {
            public Int32 Lower;
            public Int32 Upper;
        };
    }

    partial class XmlGxw2Label
    {
        /// <summary>
        /// Must be set before TryLoadItems runs, because TryLoadItems checks IsConstantLabel to
        /// decide whether to read the initial value.
        /// </summary>
        protected LabelClassType classType;
        public virtual LabelClassType ClassType
        {
            get { return classType; }
        }

        protected String name = String.Empty;
        public String Name
        {
            get { return name; }
        }

        /// <summary>
        /// Pairs an XML type element with the text used as the label's type name;
        /// PrimitiveDataType.CreateInstance reads only Name.
        /// </summary>
        private class XLabelDataTypeInfo
        {
            public String Name { get; set; }
            public Type XType { get; set; }
        };
        // 偽装のタイプセット
        // Gxw2XmlParser名前空間でのItemChoiceType1で参照できる型をまとめます
        private static readonly Dictionary<Gxw2XmlParser.ItemChoiceType1, XLabelDataTypeInfo> labelDataTypeTable =
        new Dictionary<Gxw2XmlParser.ItemChoiceType1, XLabelDataTypeInfo>()
        {
            {Gxw2XmlParser.ItemChoiceType1.ANY, new XLabelDataTypeInfo(){ Name = "ANY", XType = typeof(Object) }},
            {Gxw2XmlParser.ItemChoiceType1.ANY_BIT, new XLabelDataTypeInfo(){ Name = "ANY_BIT", XType = typeof(Object) }},
            {Gxw2XmlParser.ItemChoiceType1.ANY_DATE, new XLabelDataTypeInfo(){ Name = "ANY_DATE", XType = typeof(Object) }},
            {Gxw2XmlParser.ItemChoiceType1.ANY_DERIVED, new XLabelDataTypeInfo(){ Name = "ANY_DERIVED", XType = typeof(Object) }},
            {Gxw2XmlParser.ItemChoiceType1.ANY_ELEMENTARY, new XLabelDataTypeInfo(){ Name = "ANY_ELEMENTARY", XType = typeof(Object) }},
            {Gxw2XmlParser.ItemChoiceType1.ANY_INT, new XLabelDataTypeInfo(){ Name = "ANY_INT", XType = typeof(Object) }},
            {Gxw2XmlParser.ItemChoiceType1.ANY_MAGNITUDE, new XLabelDataTypeInfo(){ Name = "ANY_MAGNITUDE", XType = typeof(Object) }},
            {Gxw2XmlParser.ItemChoiceType1.ANY_NUM, new XLabelDataTypeInfo(){ Name = "ANY_NUM", XType = typeof(Object) }},
            {Gxw2XmlParser.ItemChoiceType1.ANY_REAL, new XLabelDataTypeInfo(){ Name = "ANY_REAL", XType = typeof(Object) }},
            {Gxw2XmlParser.ItemChoiceType1.ANY_STRING, new XLabelDataTypeInfo(){ Name = "ANY_STRING", XType = typeof(Object) }},
            {Gxw2XmlParser.ItemChoiceType1.BOOL, new XLabelDataTypeInfo(){ Name = "BOOL", XType = typeof(Object) }},
            {Gxw2XmlParser.ItemChoiceType1.BYTE, new XLabelDataTypeInfo(){ Name = "BYTE", XType = typeof(Object) }},
            {Gxw2XmlParser.ItemChoiceType1.DATE, new XLabelDataTypeInfo(){ Name = "DATE", XType = typeof(Object) }},
            {Gxw2XmlParser.ItemChoiceType1.DINT, new XLabelDataTypeInfo(){ Name = "DINT", XType = typeof(Object) }},
            {Gxw2XmlParser.ItemChoiceType1.DT, new XLabelDataTypeInfo(){ Name = "DT", XType = typeof(Object) }},
            {Gxw2XmlParser.ItemChoiceType1.DWORD, new XLabelDataTypeInfo(){ Name = "DWORD", XType = typeof(Object) }},
            {Gxw2XmlParser.ItemChoiceType1.INT, new XLabelDataTypeInfo(){ Name = "INT", XType = typeof(Object) }},
            {Gxw2XmlParser.ItemChoiceType1.LREAL, new XLabelDataTypeInfo(){ Name = "LREAL", XType = typeof(Object) }},
            {Gxw2XmlParser.ItemChoiceType1.LWORD, new XLabelDataTypeInfo(){ Name = "LWORD", XType = typeof(Object) }},
            {Gxw2XmlParser.ItemChoiceType1.REAL, new XLabelDataTypeInfo(){ Name = "REAL", XType = typeof(Object) }},
            {Gxw2XmlParser.ItemChoiceType1.SINT, new XLabelDataTypeInfo(){ Name = "SINT", XType = typeof(Object) }},
            {Gxw2XmlParser.ItemChoiceType1.TIME, new XLabelDataTypeInfo(){ Name = "TIME", XType = typeof(Object) }},
            {Gxw2XmlParser.ItemChoiceType1.TOD, new XLabelDataTypeInfo(){ Name = "TOD", XType = typeof(Object) }},
            {Gxw2XmlParser.ItemChoiceType1.UDINT, new XLabelDataTypeInfo(){ Name = "UDINT", XType = typeof(Object) }},
            {Gxw2XmlParser.ItemChoiceType1.UINT, new XLabelDataTypeInfo(){ Name = "UINT", XType = typeof(Object) }},
            {Gxw2XmlParser.ItemChoiceType1.ULINT, new XLabelDataTypeInfo(){ Name = "ULINT", XType = typeof(Object) }},
            {Gxw2XmlParser.ItemChoiceType1.USINT, new XLabelDataTypeInfo(){ Name = "USINT", XType = typeof(Object) }},
            {Gxw2XmlParser.ItemChoiceType1.WORD, new XLabelDataTypeInfo(){ Name = "WORD", XType = typeof(Object) }},
            {Gxw2XmlParser.ItemChoiceType1.array, new XLabelDataTypeInfo(){ Name = "array", XType = typeof(Gxw2XmlParser.dataTypeArray) }},
            {Gxw2XmlParser.ItemChoiceType1.derived, new XLabelDataTypeInfo(){ Name = "derived", XType = typeof(Gxw2XmlParser.dataTypeDerived) }},
            {Gxw2XmlParser.ItemChoiceType1.@enum, new XLabelDataTypeInfo(){ Name = "enum", XType = typeof(Gxw2XmlParser.dataTypeEnum) }},
            {Gxw2XmlParser.ItemChoiceType1.pointer, new XLabelDataTypeInfo(){ Name = "pointer", XType = typeof(Gxw2XmlParser.dataTypePointer) }},
            {Gxw2XmlParser.ItemChoiceType1.@string, new XLabelDataTypeInfo(){ Name = "string", XType = typeof(Gxw2XmlParser.dataTypeString) }},
            {Gxw2XmlParser.ItemChoiceType1.wstring, new XLabelDataTypeInfo(){ Name = "wstring", XType = typeof(Gxw2XmlParser.dataTypeWstring) }},
            {Gxw2XmlParser.ItemChoiceType1.struct_, new XLabelDataTypeInfo(){ Name = "struct", XType = typeof(Gxw2XmlParser.varListPlain) }},
        };

        /// <summary>
        /// Base of the three type shapes a label can have; Kind tells them apart without type
        /// checks.
        /// </summary>
        public class LabelDataType
        {
            public enum DataTypeKind
            {
                Primitive,
                Derived,
                Array,
            };

            public DataTypeKind Kind { get; set; }
            public String Name { get; set; }
            public virtual Boolean IsDerived { get { return false; } }

            /// <summary>
            /// The XML type node this object was built from; ChangeArrayRange writes new bounds
            /// back through it.
            /// </summary>
            protected Gxw2XmlParser.dataType xmlData;
            /// <summary>
            /// Returns null when the element name is not in labelDataTypeTable or when the node
            /// describes an inline struct, so a caller treats null as "cannot load". The shape is
            /// picked by the runtime type of Item, not by the element name: for example a DINT
            /// element with a plain Item becomes a PrimitiveDataType named "DINT".
            /// </summary>
            internal static LabelDataType ConvertXmlDataToLabelDataType(Gxw2XmlParser.dataType xmlData)
            {
                LabelDataType obj = null;
                if (labelDataTypeTable.ContainsKey(xmlData.ItemElementName))
                {
                    if (xmlData.Item is Gxw2XmlParser.dataTypeArray)
                    {
                        obj = ArrayLabelDataType.CreateInstance(xmlData);
                    }
                    else if (xmlData.Item is Gxw2XmlParser.dataTypeDerived)
                    {
                        obj = DerivedLabelDataType.CreateInstance(xmlData);
                    }
                    else if (xmlData.Item is Gxw2XmlParser.varListPlain)
                    {
                        obj = null;
                    }
                    else
                    {
                        obj = PrimitiveDataType.CreateInstance(xmlData);
                    }
                }

                return obj;
            }

            /// <summary>
            /// Compares only Name and Kind, so two derived types with the same name are equal even
            /// when their StructData differs.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (!(obj is LabelDataType))
                    return false;

                if (this.Name != ((LabelDataType)obj).Name)
                    return false;

                if (this.Kind != ((LabelDataType)obj).Kind)
                    return false;

                return true;
            }
        }

        public class PrimitiveDataType : LabelDataType
        {
            public override bool IsDerived { get { return false; } }
            /// <summary>
            /// Private so that instances come only from CreateInstance, which always sets Name and
            /// xmlData.
            /// </summary>
            private PrimitiveDataType()
            {
                this.Kind = DataTypeKind.Primitive;
            }
            /// <summary>
            /// The table lookup throws if the element name is missing;
            /// ConvertXmlDataToLabelDataType checks the key first, so calls through it are covered.
            /// </summary>
            public static PrimitiveDataType CreateInstance(Gxw2XmlParser.dataType xmlData)
            {
                PrimitiveDataType obj = new PrimitiveDataType();
                obj.xmlData = null;

                obj.Name = labelDataTypeTable[xmlData.ItemElementName].Name;

                obj.xmlData = xmlData;

                return obj;
            }
        }

        public class DerivedLabelDataType : LabelDataType
        {
            public override bool IsDerived { get { return true; } }
            /// <summary>
            /// StructData starts null in both the constructor and CreateInstance, so IsStruct stays
            /// false until a caller assigns a struct.
            /// </summary>
            public Boolean IsStruct { get { return StructData != null; } }
            /// <summary>
            /// Exact, case-sensitive match of the type name against BasicDataTypeTable.
            /// </summary>
            public Boolean IsBasicType { get { return BasicDataTypeTable.Contains(Name); } }
            public static readonly List<String> BasicDataTypeTable =
            new List<String>()
            {
                "TIMER",
                "COUNTER",
                "RETENTIVETIMER",
                "POINTER",
            };
            public XmlGxw2Struct StructData { get; set; }
            public DerivedLabelDataType()
            {
                this.Kind = DataTypeKind.Derived;
                StructData = null;
            }
            /// <summary>
            /// The name comes from the derived element's name attribute, for example "TIMER".
            /// </summary>
            public static DerivedLabelDataType CreateInstance(Gxw2XmlParser.dataType xmlData)
            {
                DerivedLabelDataType obj = new DerivedLabelDataType();
                obj.xmlData = null;

                Gxw2XmlParser.dataTypeDerived derivedDataType = xmlData.Item as Gxw2XmlParser.dataTypeDerived;

                obj.Name = derivedDataType.name;

                obj.StructData = null;

                obj.xmlData = xmlData;

                return obj;
            }
        }

        public class ArrayLabelDataType : LabelDataType
        {
            /// <summary>
            /// Checks only the direct base, so an array whose base is itself an array reports false
            /// here.
            /// </summary>
            public override bool IsDerived { get { return BaseLabelDataType.Kind == LabelDataType.DataTypeKind.Derived; } }
            public LabelDataType BaseLabelDataType { get; set; }
            public ArrayRange[] Ranges { get; set; }

            public ArrayLabelDataType()
            {
                this.Kind = DataTypeKind.Array;
            }
            /// <summary>
            /// Converts the element type recursively and gives up with null when the base cannot be
            /// converted, for example an array of an inline struct. Ranges stays null when the node
            /// has no dimension list.
            /// </summary>
            public static ArrayLabelDataType CreateInstance(Gxw2XmlParser.dataType xmlData)
            {
                ArrayLabelDataType obj = new ArrayLabelDataType();
                obj.xmlData = null;

                Gxw2XmlParser.dataTypeArray arrayDataType = xmlData.Item as Gxw2XmlParser.dataTypeArray;
                obj.BaseLabelDataType = ConvertXmlDataToLabelDataType(arrayDataType.baseType);
                if (obj.BaseLabelDataType == null)
                    return null;

                if (arrayDataType.dimension != null)
                {
                    ArrayRange[] ranges = new ArrayRange[arrayDataType.dimension.Length];

                    // Each bound falls back to 0 on unparsable text: lower "0" and upper "9" give
                    // {0, 9}, while upper "N" gives {0, 0}.
                    for (Int32 i = 0; i < arrayDataType.dimension.Length; i++)
                    {
                        ranges[i].Lower = 0;
                        Int32 l;
                        if (Int32.TryParse(arrayDataType.dimension[i].lower, out l))
                            ranges[i].Lower = l;

                        ranges[i].Upper = 0;
                        Int32 u;
                        if (Int32.TryParse(arrayDataType.dimension[i].upper, out u))
                            ranges[i].Upper = u;
                    }

                    obj.Ranges = ranges;
                }

                obj.xmlData = xmlData;

                return obj;
            }
            /// <summary>
            /// Updates the in-memory range and the XML dimension together, writing the bounds back
            /// as decimal text.
            /// </summary>
            public void ChangeArrayRange(Int32 index, Int32 minRange, Int32 maxRange)
            {
                if (0 <= index && index < Ranges.Length)
                {
                    Ranges[index].Lower = minRange;
                    Ranges[index].Upper = maxRange;
                }

                if (xmlData != null)
                {
                    Gxw2XmlParser.dataTypeArray arrayDataType = xmlData.Item as Gxw2XmlParser.dataTypeArray;
                    arrayDataType.dimension[index].lower = minRange.ToString();
                    arrayDataType.dimension[index].upper = maxRange.ToString();
                }
            }
            /// <summary>
            /// Compares the base types by name and kind only, then every dimension pairwise: {0, 9}
            /// against {1, 9} gives false, and so does any difference in the number of dimensions.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (!(obj is ArrayLabelDataType))
                    return false;

                if (this.Name != ((ArrayLabelDataType)obj).Name)
                    return false;

                if (this.Kind != ((ArrayLabelDataType)obj).Kind)
                    return false;

                if (this.BaseLabelDataType.Name != ((ArrayLabelDataType)obj).BaseLabelDataType.Name)
                    return false;

                if (this.BaseLabelDataType.Kind != ((ArrayLabelDataType)obj).BaseLabelDataType.Kind)
                    return false;

                if (this.Ranges.Length != ((ArrayLabelDataType)obj).Ranges.Length)
                    return false;

                for(Int32 i = 0; i < this.Ranges.Length; i++)
                {
                    if (this.Ranges[i].Lower != ((ArrayLabelDataType)obj).Ranges[i].Lower)
                        return false;

                    if (this.Ranges[i].Upper != ((ArrayLabelDataType)obj).Ranges[i].Upper)
                        return false;
                }

                return true;
            }
        }

        /// <summary>
        /// xmlInstance is the parsed entry that the setters edit; xmlText is its serialized form,
        /// refreshed by UpdateXmlText and used by Equals.
        /// </summary>
        protected Gxw2XmlParser.varListPlainVariable xmlInstance;
        protected String xmlText;
        public Gxw2XmlParser.varListPlainVariable GetXmlInstance()
        {
            return xmlInstance;
        }

        /// <summary>
        /// The field is always updated; the XML is touched only once xmlInstance is attached, so
        /// values set during loading stay local.
        /// </summary>
        protected String constantValue = String.Empty;
        public String ConstantValue
        {
            get { return constantValue; }
            set
            {
                constantValue = value;
                if (xmlInstance != null)
                    SetXmlConstantValue(value);
            }
        }

        /// <summary>
        /// Same pattern as ConstantValue; SetXmlAddress decides whether the XML accepts a single
        /// address.
        /// </summary>
        protected String address = String.Empty;
        public String Address
        {
            get { return address; }
            set
            {
                address = value;
                if (xmlInstance != null)
                    SetXmlAddress(value);
            }
        }
        /// <summary>
        /// Writes only for types with one device address; structs and other non-basic derived types
        /// keep their addresses per member through UpdateMemberAddress instead.
        /// </summary>
        public void SetXmlAddress(String address)
        {
            if (!IsSingleAddressType(dataType))
                return;
            if (xmlInstance == null)
                return;

            xmlInstance.address = address;
            UpdateXmlText();
        }
        /// <summary>
        /// Arrays defer to their element type. For example, an array of TIMER has a
        /// DerivedLabelDataType base named "TIMER" that is not a struct and is in
        /// BasicDataTypeTable, so the result is true. A null type matches no branch and gives
        /// false.
        /// </summary>
        public static Boolean IsSingleAddressType(XmlGxw2Label.LabelDataType dataType)
        {
            Boolean ret = false;
            if (dataType is PrimitiveDataType)
                ret = true;
            else if (dataType is DerivedLabelDataType)
            {
                if (((DerivedLabelDataType)dataType).IsStruct == true)          // 構造体
                    ret = false;
                else
                {
                    if (((DerivedLabelDataType)dataType).IsBasicType == true)    // タイマ、カウンター
                        ret = true;
                    else
                        ret = false ;
                }
            }
            else if (dataType is ArrayLabelDataType)
                ret = IsSingleAddressType(((ArrayLabelDataType)dataType).BaseLabelDataType);
            else
                ret = false;

            return ret;
        }
        /// <summary>
        /// Counterpart of SetXmlAddress for multi-address types: it removes only the member address
        /// list, leaves the surrounding addData in place, and refreshes the text.
        /// </summary>
        public void ClearMemberAddress()
        {
            // 単一アドレスの場合は、クリアせず抜ける
            if (IsSingleAddressType(dataType))
                return;
            // xmlInstanceがnullなら、抜ける
            if (xmlInstance == null)
                return;
            // xmlInstance.addDateがnullなら抜ける
            if (xmlInstance.addData == null)
                return;
            // xmlInstance.addData.dataがnullなら抜ける
            if (xmlInstance.addData.data == null)
                return;

            // メンバーアドレスをクリアする（addData.data.structMemberAddressを削除する）
            xmlInstance.addData.data.structMemberAddress = null;
            UpdateXmlText();
        }
        /// <summary>
        /// Builds the addData chain on demand and then replaces the whole member list, never
        /// merging with it. Entries follow the dictionary's enumeration order, and a null address
        /// becomes an empty string, so {"A": "D0", "B": null} yields members A=D0 and B= with an
        /// empty address. Only DerivedLabelDataType labels are accepted.
        /// </summary>
        public void UpdateMemberAddress(Dictionary<String, String> memberAddressList)
        {
            // メンバーアドレスを書けないデータタイプの場合は、抜ける
            if (!(this.dataType is DerivedLabelDataType))
                return;
            // xmlInstanceのインスタンスがない場合は、抜ける
            if (xmlInstance == null)
                return;

            // addDataを作成する
            if (xmlInstance.addData == null)
                xmlInstance.addData = new Gxw2XmlParser.addVariableData();
            if (xmlInstance.addData.data == null)
            {
                xmlInstance.addData.data = new Gxw2XmlParser.addVariableDataData() { handleUnknown = "implementation" };
            }

            // 配列を作成して、xmlInstanceに上書きする
            List<Gxw2XmlParser.addVariableDataDataStructMemberAddress> memberAddresses = new List<Gxw2XmlParser.addVariableDataDataStructMemberAddress>();
            foreach (KeyValuePair<String, String> pair in memberAddressList)
            {
                memberAddresses.Add(new Gxw2XmlParser.addVariableDataDataStructMemberAddress()
                {
                    name = pair.Key,
                    address = pair.Value != null ? pair.Value : String.Empty
                });
            }
            xmlInstance.addData.data.structMemberAddress = memberAddresses.ToArray();
            UpdateXmlText();
        }
        /// <summary>
        /// Serializes xmlInstance into xmlText; every XML edit needs it afterwards, or Equals keeps
        /// comparing the old text.
        /// </summary>
        public void UpdateXmlText()
        {
            String result;
            XmlGxw2Utility.ConvertToText<Gxw2XmlParser.varListPlainVariable>(xmlInstance, out result);
            xmlText = result;
        }

        /// <summary>
        /// Setter follows the same pattern as ConstantValue, through SetXmlComment.
        /// </summary>
        protected String comment = String.Empty;
        public String Comment
        {
            get { return comment; }
            set
            {
                comment = value;
                if (xmlInstance != null)
                    SetXmlComment(value);
            }
        }
        /// <summary>
        /// An XmlElement owned by its own new XmlDocument, giving SetXmlComment an element it can
        /// create for an entry that has no documentation node yet.
        /// </summary>
        internal class XmlComment : System.Xml.XmlElement
        {
            public static XmlComment CreateInstance()
            {
                XmlComment obj = new XmlComment();
                return obj;
            }
            protected XmlComment()
                : base("", "xhtml", "http://www.w3.org/1999/xhtml", new System.Xml.XmlDocument())
            {
            }
        }

        /// <summary>
        /// Stays null when TryLoadItems fails to convert the type.
        /// </summary>
        protected LabelDataType dataType;
        public LabelDataType DataType
        {
            get { return dataType; }
        }

        public Boolean IsConstantLabel
        {
            get { return (ClassType == LabelClassType.VarConstant || ClassType == LabelClassType.VarGlobalConstant); }
        }

        /// <summary>
        /// Fields are assigned directly rather than through the properties, so loading never writes
        /// back to the XML. The name is set even when the type cannot be converted and the method
        /// returns false. The address is read only when IsDerived is false, that is for primitives
        /// and arrays of non-derived types.
        /// </summary>
        protected virtual Boolean TryLoadItems(Gxw2XmlParser.varListPlainVariable variable)
        {
            Boolean ret = false;

            name = variable.name;
            dataType = LabelDataType.ConvertXmlDataToLabelDataType(variable.type);

            if (dataType != null)
            {
                if (IsConstantLabel)
                    constantValue = ConvertXmlDataToConstantValue(variable.initialValue);

                if (!dataType.IsDerived)
                    address = variable.address;

                // Comment
                if (variable.documentation != null)
                    comment = variable.documentation.InnerText;

                ret = true;
            }

            return ret;
        }
        /// <summary>
        /// Gives null for a missing value or a non-simple value, so constantValue can become null
        /// despite its empty-string default.
        /// </summary>
        private String ConvertXmlDataToConstantValue(Gxw2XmlParser.value xmlData)
        {
            String constantValue = null;
            if (xmlData != null)
            {
                if (xmlData.Item != null)
                {
                    if (xmlData.Item is Gxw2XmlParser.valueSimpleValue)
                    {
                        Gxw2XmlParser.valueSimpleValue item = xmlData.Item as Gxw2XmlParser.valueSimpleValue;
                        constantValue = item.value;
                    }
                }
            }

            return constantValue;
        }
        /// <summary>
        /// A blank or whitespace-only value removes the initial value node entirely. Otherwise the
        /// containers are created as needed. An existing Item that is not a simple value is left
        /// unchanged, but the text is still refreshed.
        /// </summary>
        private void SetXmlConstantValue(String value)
        {
            if (String.IsNullOrWhiteSpace(value))
            {
                xmlInstance.initialValue = null;
            }
            else
            {
                if (xmlInstance.initialValue == null)
                    xmlInstance.initialValue = new Gxw2XmlParser.value();

                if (xmlInstance.initialValue.Item == null)
                    xmlInstance.initialValue.Item = new Gxw2XmlParser.valueSimpleValue();

                if (xmlInstance.initialValue.Item is Gxw2XmlParser.valueSimpleValue)
                    ((Gxw2XmlParser.valueSimpleValue)xmlInstance.initialValue.Item).value = value;
            }
            UpdateXmlText();
        }
        /// <summary>
        /// Creates the documentation element on first use, then replaces its text.
        /// </summary>
        private void SetXmlComment(String comment)
        {
            if (xmlInstance.documentation == null)
                xmlInstance.documentation = XmlComment.CreateInstance();
            xmlInstance.documentation.InnerText = comment;
        }

        /// <summary>
        /// Two labels that both lack text fall back to reference equality. Otherwise the serialized
        /// texts must match exactly, so a label with text never equals one without.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is XmlGxw2Label))
                return false;

            if (String.IsNullOrWhiteSpace(this.xmlText) && String.IsNullOrWhiteSpace(((XmlGxw2Label)obj).xmlText))
                return base.Equals(obj);

            return (this.xmlText == ((XmlGxw2Label)obj).xmlText);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
