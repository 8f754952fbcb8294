/*
 * Turns one variable entry of a parsed project export into an editable label, and writes edits
 * back into that same entry. TryLoadItems reads the name, data type, value, address and comments 1
 * to 5 from a varListPlainVariable. LabelDataType and its subclasses sort the type into primitive,
 * derived or array, using labelDataTypeTable as the gate. IsSingleAddressType uses that split to
 * decide whether a label takes one address or per-member addresses stored under addData. While
 * xmlInstance is set, property setters write through to it, and most edits end by re-serializing
 * it into xmlText, the string that Equals compares.
 */
using Gxw3XmlParser;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace EZSocketDuo
{
    class XmlGxw3Label
    {
        /// <summary>
        /// Only VarConstant and VarGlobalConstant make IsConstantLabel true, and that choice
        /// decides whether the stored value loads into ConstantValue or InitialValue.
        /// </summary>
        public enum LabelClassType
        {
            None,
            VarGlobal,
            VarGlobalConstant,
            Var,
            VarConstant,
            VarRetain,
            VarInput,
            VarOutput,
            VarInOut,
            VarGlobalRetain,
        }

        /// <summary>
        /// Bounds of one array dimension; a bound that does not parse as an integer is held as 0.
        /// </summary>
        public struct ArrayRange { public int Lower, Upper; }

        /// <summary>
        /// Base of the three type wrappers; instances come from ConvertXmlDataToLabelDataType,
        /// which picks the subclass from the XML choice.
        /// </summary>
        public class LabelDataType
        {
            public enum DataTypeKind { Primitive, Derived, Array }

            public DataTypeKind Kind { get; set; }
            public string Name { get; set; }
            public virtual bool IsDerived { get { return false; } }
            /// <summary>
            /// The dataType object a wrapper was built from; each factory leaves it null until the
            /// wrapper is complete, and ArrayLabelDataType writes range edits back through it.
            /// </summary>
            protected dataType xmlData;

            /// <summary>
            /// Returns null both for a choice missing from labelDataTypeTable and for struct types,
            /// so a null result means the variable cannot be represented as a label.
            /// </summary>
            internal static LabelDataType ConvertXmlDataToLabelDataType(dataType xmlData)
            {
                LabelDataType labelDataType = null;

                if (XmlGxw3Label.labelDataTypeTable.ContainsKey(xmlData.ItemElementName))
                {
                    // The Item's CLR type, not the element name, picks the wrapper; everything
                    // that is not array, derived or struct, including enum, pointer, string,
                    // wstring and the subranges, falls through to the primitive branch.
                    if (xmlData.Item is dataTypeArray)
                    {
                        // Array
                        labelDataType = ArrayLabelDataType.CreateInstance(xmlData);
                    }
                    else if (xmlData.Item is dataTypeDerived)
                    {
                        // Derived
                        labelDataType = DerivedLabelDataType.CreateInstance(xmlData);
                    }
                    else if (xmlData.Item is varListPlain)
                    {
                        // Struct type (unsupported)
                        labelDataType = null;
                    }
                    else
                    {
                        // Primitive
                        labelDataType = PrimitiveDataType.CreateInstance(xmlData);
                    }
                }

                return labelDataType;
            }

            /// <summary>
            /// Two types match when Name and Kind match, so two derived types with the same name
            /// are equal whatever their StructData holds.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (!(obj is LabelDataType)) return false;

                if (this.Name != ((LabelDataType)obj).Name) return false;
                if (this.Kind != ((LabelDataType)obj).Kind) return false;

                return true;
            }
        }

        public class PrimitiveDataType : LabelDataType
        {
            public override bool IsDerived { get { return false; } }

            private PrimitiveDataType()
            {
                this.Kind = DataTypeKind.Primitive;
            }

            /// <summary>
            /// The name comes from the table, for example ItemChoiceType1.DINT gives "DINT" and
            /// ItemChoiceType1.@string gives "string"; the indexer throws KeyNotFoundException for
            /// a choice not in the table, which ConvertXmlDataToLabelDataType checks first.
            /// </summary>
            public static PrimitiveDataType CreateInstance(dataType xmlData)
            {
                PrimitiveDataType result = new PrimitiveDataType();
                result.xmlData = null;

                result.Name = XmlGxw3Label.labelDataTypeTable[xmlData.ItemElementName].Name;

                result.xmlData = xmlData;
                return result;
            }
        }

        public class DerivedLabelDataType : LabelDataType
        {
            public override bool IsDerived { get { return true; } }
            /// <summary>
            /// Derived type names that take a single address like a primitive; List.Contains
            /// matches exactly and is case-sensitive, so "Timer" would not count.
            /// </summary>
            public static readonly List<string> BasicDataTypeTable = new List<string> {
                "TIMER", "COUNTER", "RETENTIVETIMER", "POINTER", "LCOUNTER", "LRETENTIVETIMER", "LTIMER"
            };
            /// <summary>
            /// True only after other code assigns StructData; CreateInstance always leaves it null,
            /// so a freshly loaded derived type counts as non-struct.
            /// </summary>
            public bool IsStruct { get { return StructData != null ? true : false; } }
            public bool IsBasicType { get { return BasicDataTypeTable.Contains(this.Name) ? true : false; } }
            public XmlGxw3Struct StructData { get; set; }

            public DerivedLabelDataType()
            {
                this.Kind = DataTypeKind.Derived;
                this.StructData = null;
            }

            /// <summary>
            /// The name is the derived element's name attribute as written in the XML, with no
            /// lookup in labelDataTypeTable.
            /// </summary>
            public static DerivedLabelDataType CreateInstance(dataType xmlData)
            {
                DerivedLabelDataType result = new DerivedLabelDataType();
                result.xmlData = null;

                dataTypeDerived derivedDataType = xmlData.Item as dataTypeDerived;
                result.Name = derivedDataType.name;
                result.StructData = null;

                result.xmlData = xmlData;
                return result;
            }
        }

        public class ArrayLabelDataType : LabelDataType
        {
            /// <summary>
            /// An array counts as derived when its element type is derived, so TryLoadItems skips
            /// the address of an array of TIMER just as for a plain TIMER.
            /// </summary>
            public override bool IsDerived
            {
                get
                {
                    return this.BaseLabelDataType.Kind == DataTypeKind.Derived ? true : false;
                }
            }
            public LabelDataType BaseLabelDataType { get; set; }
            public ArrayRange[] Ranges { get; set; }

            public ArrayLabelDataType()
            {
                this.Kind = DataTypeKind.Array;
            }

            /// <summary>
            /// Name is not set here, so it stays null and Kind alone tells arrays apart from other
            /// types.
            /// </summary>
            public static ArrayLabelDataType CreateInstance(dataType xmlData)
            {
                ArrayLabelDataType result = new ArrayLabelDataType();
                result.xmlData = null;

                dataTypeArray arrayDataType = xmlData.Item as dataTypeArray;

                // The element type goes through the same conversion recursively, so an array of
                // arrays nests one ArrayLabelDataType inside another.
                result.BaseLabelDataType = LabelDataType.ConvertXmlDataToLabelDataType(arrayDataType.baseType);
                // An element type that cannot be converted, such as a struct, makes the whole
                // array unsupported and returns null.
                if (result.BaseLabelDataType == null) { return null; }

                // With no dimension elements, Ranges stays null.
                if (arrayDataType.dimension != null)
                {
                    ArrayRange[] ranges = new ArrayRange[arrayDataType.dimension.Length];
                    // Each bound is parsed on its own; for example lower "0" and upper "9" give
                    // {0, 9}, and lower "" with upper "15" gives {0, 15}.
                    for (int iCount = 0; iCount < arrayDataType.dimension.Length; iCount++)
                    {
                        ranges[iCount].Lower = 0;
                        int lower;
                        if (int.TryParse(arrayDataType.dimension[iCount].lower, out lower))
                        {
                            ranges[iCount].Lower = lower;
                        }

                        ranges[iCount].Upper = 0;
                        int upper;
                        if (int.TryParse(arrayDataType.dimension[iCount].upper, out upper))
                        {
                            ranges[iCount].Upper = upper;
                        }
                    }
                    result.Ranges = ranges;
                }

                result.xmlData = xmlData;
                return result;
            }

            /// <summary>
            /// Updates the in-memory bounds for a valid index, then writes the same bounds back to
            /// the XML dimension as decimal strings, for example 1 and 20 become "1" and "20".
            /// </summary>
            public void ChangeArrayRange(int index, int minRange, int maxRange)
            {
                if (0 <= index && index < this.Ranges.Length)
                {
                    this.Ranges[index].Lower = minRange;
                    this.Ranges[index].Upper = maxRange;
                }

                if (this.xmlData != null)
                {
                    dataTypeArray arrayDataType = xmlData.Item as dataTypeArray;
                    arrayDataType.dimension[index].lower = minRange.ToString();
                    arrayDataType.dimension[index].upper = maxRange.ToString();
                }
            }

            /// <summary>
            /// Two arrays are equal when the element type's name and kind, the number of dimensions
            /// and every bound match; for example ARRAY[0..9] OF INT and ARRAY[1..10] OF INT differ
            /// at the first Lower check.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (!(obj is ArrayLabelDataType)) return false;

                if (this.Name != ((ArrayLabelDataType)obj).Name) return false;
                if (this.Kind != ((ArrayLabelDataType)obj).Kind) return false;
                if (this.BaseLabelDataType.Name != ((ArrayLabelDataType)obj).BaseLabelDataType.Name) return false;
                if (this.BaseLabelDataType.Kind != ((ArrayLabelDataType)obj).BaseLabelDataType.Kind) return false;
                if (this.Ranges.Length != ((ArrayLabelDataType)obj).Ranges.Length) return false;

                for (int iCount = 0; iCount < this.Ranges.Length; iCount++)
                {
                    if (Ranges[iCount].Lower != ((ArrayLabelDataType)obj).Ranges[iCount].Lower) return false;
                    if (Ranges[iCount].Upper != ((ArrayLabelDataType)obj).Ranges[iCount].Upper) return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Pairs a display name with the CLR type expected in the dataType Item for one XML element
        /// choice; elementary and ANY types record Object.
        /// </summary>
        private class XLabelDataTypeInfo
        {
            public string Name { get; set; }
            public Type XType { get; set; }
        }

        /// <summary>
        /// Lists every element choice the loader accepts; a choice not listed here makes
        /// ConvertXmlDataToLabelDataType return null.
        /// </summary>
        private static readonly Dictionary<ItemChoiceType1, XLabelDataTypeInfo> labelDataTypeTable =
            new Dictionary<ItemChoiceType1, XLabelDataTypeInfo>()
            {
                { ItemChoiceType1.ANY, new XLabelDataTypeInfo() { Name = "ANY", XType = typeof(Object) } },
                { ItemChoiceType1.ANY_BIT, new XLabelDataTypeInfo() { Name = "ANY_BIT", XType = typeof(Object) } },
                { ItemChoiceType1.ANY_DATE, new XLabelDataTypeInfo() { Name = "ANY_DATE", XType = typeof(Object) } },
                { ItemChoiceType1.ANY_DERIVED, new XLabelDataTypeInfo() { Name = "ANY_DERIVED", XType = typeof(Object) } },
                { ItemChoiceType1.ANY_ELEMENTARY, new XLabelDataTypeInfo() { Name = "ANY_ELEMENTARY", XType = typeof(Object) } },
                { ItemChoiceType1.ANY_INT, new XLabelDataTypeInfo() { Name = "ANY_INT", XType = typeof(Object) } },
                { ItemChoiceType1.ANY_MAGNITUDE, new XLabelDataTypeInfo() { Name = "ANY_MAGNITUDE", XType = typeof(Object) } },
                { ItemChoiceType1.ANY_NUM, new XLabelDataTypeInfo() { Name = "ANY_NUM", XType = typeof(Object) } },
                { ItemChoiceType1.ANY_REAL, new XLabelDataTypeInfo() { Name = "ANY_REAL", XType = typeof(Object) } },
                { ItemChoiceType1.ANY_STRING, new XLabelDataTypeInfo() { Name = "ANY_STRING", XType = typeof(Object) } },
                { ItemChoiceType1.BOOL, new XLabelDataTypeInfo() { Name = "BOOL", XType = typeof(Object) } },
                { ItemChoiceType1.BYTE, new XLabelDataTypeInfo() { Name = "BYTE", XType = typeof(Object) } },
                { ItemChoiceType1.DATE, new XLabelDataTypeInfo() { Name = "DATE", XType = typeof(Object) } },
                { ItemChoiceType1.DINT, new XLabelDataTypeInfo() { Name = "DINT", XType = typeof(Object) } },
                { ItemChoiceType1.DT, new XLabelDataTypeInfo() { Name = "DT", XType = typeof(Object) } },
                { ItemChoiceType1.DWORD, new XLabelDataTypeInfo() { Name = "DWORD", XType = typeof(Object) } },
                { ItemChoiceType1.INT, new XLabelDataTypeInfo() { Name = "INT", XType = typeof(Object) } },
                { ItemChoiceType1.LINT, new XLabelDataTypeInfo() { Name = "LINT", XType = typeof(Object) } },
                { ItemChoiceType1.LREAL, new XLabelDataTypeInfo() { Name = "LREAL", XType = typeof(Object) } },
                { ItemChoiceType1.LWORD, new XLabelDataTypeInfo() { Name = "LWORD", XType = typeof(Object) } },
                { ItemChoiceType1.REAL, new XLabelDataTypeInfo() { Name = "REAL", XType = typeof(Object) } },
                { ItemChoiceType1.SINT, new XLabelDataTypeInfo() { Name = "SINT", XType = typeof(Object) } },
                { ItemChoiceType1.TIME, new XLabelDataTypeInfo() { Name = "TIME", XType = typeof(Object) } },
                { ItemChoiceType1.TOD, new XLabelDataTypeInfo() { Name = "TOD", XType = typeof(Object) } },
                { ItemChoiceType1.UDINT, new XLabelDataTypeInfo() { Name = "UDINT", XType = typeof(Object) } },
                { ItemChoiceType1.UINT, new XLabelDataTypeInfo() { Name = "UINT", XType = typeof(Object) } },
                { ItemChoiceType1.ULINT, new XLabelDataTypeInfo() { Name = "ULINT", XType = typeof(Object) } },
                { ItemChoiceType1.USINT, new XLabelDataTypeInfo() { Name = "USINT", XType = typeof(Object) } },
                { ItemChoiceType1.WORD, new XLabelDataTypeInfo() { Name = "WORD", XType = typeof(Object) } },
                { ItemChoiceType1.array, new XLabelDataTypeInfo() { Name = "array", XType = typeof(dataTypeArray) } },
                { ItemChoiceType1.derived, new XLabelDataTypeInfo() { Name = "derived", XType = typeof(dataTypeDerived) } },
                { ItemChoiceType1.@enum, new XLabelDataTypeInfo() { Name = "enum", XType = typeof(dataTypeEnum) } },
                { ItemChoiceType1.pointer, new XLabelDataTypeInfo() { Name = "pointer", XType = typeof(dataTypePointer) } },
                { ItemChoiceType1.@string, new XLabelDataTypeInfo() { Name = "string", XType = typeof(dataTypeString) } },
                { ItemChoiceType1.wstring, new XLabelDataTypeInfo() { Name = "wstring", XType = typeof(dataTypeWstring) } },
                { ItemChoiceType1.@struct, new XLabelDataTypeInfo() { Name = "struct", XType = typeof(varListPlain) } },
                { ItemChoiceType1.subrangeSigned, new XLabelDataTypeInfo() { Name = "subrangeSigned", XType = typeof(dataTypeSubrangeSigned) } },
                { ItemChoiceType1.subrangeUnsigned, new XLabelDataTypeInfo() { Name = "subrangeUnsigned", XType = typeof(dataTypeSubrangeUnsigned) } },
            };

        /// <summary>
        /// Not assigned in this class; ClassType is virtual, so a subclass may report the class
        /// without using this field.
        /// </summary>
        protected LabelClassType classType;
        public virtual LabelClassType ClassType { get { return this.classType; } }

        protected string name = string.Empty;
        public string Name { get { return this.name; } }

        protected LabelDataType dataType;
        public LabelDataType DataType { get { return this.dataType; } }

        protected string constantValue = string.Empty;
        /// <summary>
        /// The setter writes through to the XML only when xmlInstance is set; a label without an
        /// XML instance changes just the field.
        /// </summary>
        public string ConstantValue { get { return this.constantValue; } set { this.constantValue = value; if (this.xmlInstance != null) { SetXmlConstantValue(value); } } }

        protected string initialValue = string.Empty;
        /// <summary>
        /// Writes into the same XML initialValue element as ConstantValue, so on one label the last
        /// of the two setters called decides the stored value.
        /// </summary>
        public string InitialValue { get { return this.initialValue; } set { this.initialValue = value; if (this.xmlInstance != null) { SetXmlConstantValue(value); } } }

        protected string address = string.Empty;
        /// <summary>
        /// The write-through is ignored for types with more than one address; see SetXmlAddress.
        /// </summary>
        public string Address { get { return this.address; } set { address = value; if (this.xmlInstance != null) { SetXmlAddress(value); } } }

        protected string comment = string.Empty;
        /// <summary>
        /// Each comment property maps to the multi-comment with the same number, 1 to 5, inside the
        /// variable's comment addData entry.
        /// </summary>
        public string Comment { get { return comment; } set { comment = value; if (this.xmlInstance != null) { SetXmlComment(value, 1); } } }

        protected string comment2 = string.Empty;
        public string Comment2 { get { return comment2; } set { comment2 = value; if (this.xmlInstance != null) { SetXmlComment(value, 2); } } }

        protected string comment3 = string.Empty;
        public string Comment3 { get { return comment3; } set { comment3 = value; if (this.xmlInstance != null) { SetXmlComment(value, 3); } } }

        protected string comment4 = string.Empty;
        public string Comment4 { get { return comment4; } set { comment4 = value; if (this.xmlInstance != null) { SetXmlComment(value, 4); } } }

        protected string comment5 = string.Empty;
        public string Comment5 { get { return comment5; } set { comment5 = value; if (this.xmlInstance != null) { SetXmlComment(value, 5); } } }

        /// <summary>
        /// The parsed variable that setters and member-address methods edit in place;
        /// GetXmlInstance hands out this same object.
        /// </summary>
        protected varListPlainVariable xmlInstance;
        /// <summary>
        /// The serialized form of xmlInstance as last stored by UpdateXmlText; Equals compares
        /// labels by this text.
        /// </summary>
        protected string xmlText;

        public bool IsConstantLabel { get { return this.ClassType == LabelClassType.VarConstant || this.ClassType == LabelClassType.VarGlobalConstant ? true : false; } }

        public XmlGxw3Label() { }
        /// <summary>
        /// Two labels are equal when their serialized XML text matches, even if they are different
        /// objects.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is XmlGxw3Label)) { return false; }

            // コメント行が xmlText に無い場合は、すべてのプロパティを評価する
            if (string.IsNullOrWhiteSpace(this.xmlText) && string.IsNullOrWhiteSpace(((XmlGxw3Label)obj).xmlText))
            {
                // Reached only when neither label has any serialized text; object.Equals then
                // compares references, so two separate text-less labels are never equal.
                return base.Equals(obj);
            }

            return this.xmlText == ((XmlGxw3Label)obj).xmlText;
        }
        public varListPlainVariable GetXmlInstance()
        {
            return this.xmlInstance;
        }

        /// <summary>
        /// Arrays count as single-address when their element type does, so an array of INT also
        /// accepts a direct address.
        /// </summary>
        public void SetXmlAddress(string address)
        {
            if (!XmlGxw3Label.IsSingleAddressType(this.dataType)) { return; }

            if (this.xmlInstance == null) { return; }

            this.xmlInstance.address = address;

            UpdateXmlText();
        }

        /// <summary>
        /// Primitive and basic derived types such as TIMER take one address; structs and other
        /// derived types take per-member addresses; arrays follow their element type, and null or
        /// any other type gives false.
        /// </summary>
        public static bool IsSingleAddressType(LabelDataType dataType)
        {
            bool isSingle = false;
            if (dataType is PrimitiveDataType)
            {
                // プリミティブ
                isSingle = true;
            }
            else if (dataType is DerivedLabelDataType)
            {
                // PLC構成要素
                if (((DerivedLabelDataType)dataType).IsStruct)
                {
                    // 構造体
                    isSingle = false;
                }
                else if (((DerivedLabelDataType)dataType).IsBasicType)
                {
                    // TIMER/COUNTER/POINTERなどの基本データ型
                    isSingle = true;
                }
            }
            else if (dataType is ArrayLabelDataType)
            {
                // 配列型の場合は要素部の型情報をもとに、アドレス可否をチェックする
                isSingle = XmlGxw3Label.IsSingleAddressType(((ArrayLabelDataType)dataType).BaseLabelDataType);
            }
            else
            {
                // Also reached when dataType is null, because the is checks fail for null.
                isSingle = false;
            }

            return isSingle;
        }

        /// <summary>
        /// Removes the first addData entry that is a struct device assignment holding at least one
        /// member, leaving comments and other entries in place.
        /// </summary>
        public void ClearMemberAddress()
        {
            if (XmlGxw3Label.IsSingleAddressType(this.dataType)) { return; }

            if (this.xmlInstance == null) { return; }

            if (this.xmlInstance.addData == null) { return; }

            // アドレスが設定されている箇所を探す
            int iCount = 0;
            bool isFounded = false;
            foreach (var data in this.xmlInstance.addData)
            {
                if (data.Item is structDeviceAssignment)
                {
                    if (data.Item != null)
                    {
                        foreach (object item in ((structDeviceAssignment)data.Item).Items)
                        {
                            if (item is structDeviceAssignmentMember)
                            {
                                isFounded = true;
                                break;
                            }
                        }
                    }
                    if (isFounded)
                    {
                        break;
                    }
                }
                // iCount is raised only after the checks, and the loop leaves before raising it
                // once a match is found, so it ends as the matching entry's index; for example
                // with entries [comments, assignment] it stops at 1.
                iCount++;
            }

            if (isFounded)
            {
                // アドレスが設定されているときだけ消しに行く
                List<variableInfoData> structAssignment = new List<variableInfoData>();
                structAssignment = this.xmlInstance.addData.ToList<variableInfoData>();
                // The array is copied to a list because the generated addData is a fixed-length
                // array; the shortened list replaces it.
                structAssignment.RemoveAt(iCount);

                this.xmlInstance.addData = structAssignment.ToArray();
            }


            // Runs whenever the guards pass, even if nothing was removed, so xmlText is refreshed
            // either way.
            UpdateXmlText();
        }

        /// <summary>
        /// Replaces all member addresses at once; for example {"A": "D0", "B": null} gives members
        /// A with D0 and B with an empty address. Only plain derived types qualify; arrays of
        /// derived types return at once.
        /// </summary>
        public void UpdateMemberAddress(Dictionary<string, string> memberAddressList)
        {
            if (!(this.dataType is DerivedLabelDataType)) { return; }

            if (this.xmlInstance == null) { return; }

            // PLC構成要素の場合のみアドレスを設定する
            List<structDeviceAssignmentMember> memberList = new List<structDeviceAssignmentMember>();

            foreach (var pair in memberAddressList)
            {
                memberList.Add(new structDeviceAssignmentMember
                {
                    name = pair.Key,
                    address = (pair.Value != null) ? pair.Value : string.Empty,
                });
            }

            structDeviceAssignment structAssignment = new structDeviceAssignment();
            structAssignment.Items = memberList.ToArray();

            bool isMemberFounded = false;

            // With no addData at all, the assignment becomes the only entry, marked to be kept by
            // handleUnknown save.
            if (this.xmlInstance.addData == null)
            {
                this.xmlInstance.addData = new List<variableInfoData>()
                {
                    new variableInfoData()
                    {
                        handleUnknown = variableInfoDataHandleUnknown.save,
                        name = variableInfoDataName.structDeviceAssignment,
                        Item = structAssignment,
                    },
                }.ToArray();

                isMemberFounded = true;
            }
            else
            {
                foreach (var data in this.xmlInstance.addData)
                {
                    // Only an assignment that already holds a member is replaced; an existing
                    // assignment with no members is left as it is, and a new one is appended after
                    // it.
                    if (data.Item is structDeviceAssignment && data.Item is structDeviceAssignment)
                    {
                        foreach (object item in (data.Item as structDeviceAssignment).Items)
                        {
                            if (item is structDeviceAssignmentMember)
                            {
                                isMemberFounded = true;
                                data.Item = structAssignment;
                                break;
                            }
                        }
                    }
                    if (isMemberFounded)
                    {
                        break;
                    }
                }
            }

            // アドレスがまだ設定されていなかったら、新規に設定する
            if (!isMemberFounded)
            {
                // No usable assignment was found among the existing entries, so a new one goes at
                // the end, after comments and other entries.
                variableInfoData[] rootArray = new variableInfoData[1];
                rootArray[0] = new variableInfoData();
                rootArray[0].handleUnknown = variableInfoDataHandleUnknown.save;
                rootArray[0].name = variableInfoDataName.structDeviceAssignment;
                rootArray[0].Item = structAssignment;

                List<variableInfoData> structAssignmentList = new List<variableInfoData>();
                structAssignmentList = this.xmlInstance.addData.ToList<variableInfoData>();
                structAssignmentList.AddRange(rootArray);
                this.xmlInstance.addData = structAssignmentList.ToArray();
            }


            UpdateXmlText();
        }

        /// <summary>
        /// Looks only at the first comment entry and removes the comment numbered 5 from it;
        /// xmlInstance must be set, since it is dereferenced without a check. The return right
        /// after RemoveAt leaves the foreach before the changed list is enumerated again, which
        /// would otherwise throw InvalidOperationException.
        /// </summary>
        public void DeleteXmlComment5()
        {
            // 設定位置が分かるようになったが速度が遅かったので全件検索
            if (this.xmlInstance.addData == null)
            {
                return;
            }

            foreach (var data in this.xmlInstance.addData)
            {
                if (data.Item is variableComments)
                {
                    List<formattedTextMultiComment> itemList = new List<formattedTextMultiComment>();
                    itemList = (data.Item as variableComments).comment.ToList<formattedTextMultiComment>();
                    int iCount = 0;
                    foreach (var list in itemList)
                    {
                        if (list.number == 5)
                        {
                            itemList.RemoveAt(iCount);
                            (data.Item as variableComments).comment = itemList.ToArray();
                            return;
                        }
                        iCount++;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Stores the text that XmlGxw3Utility.ConvertToText produces for the current xmlInstance;
        /// the edit methods call this after changing the XML.
        /// </summary>
        public void UpdateXmlText()
        {
            string xml;
            XmlGxw3Utility.ConvertToText(this.xmlInstance, out xml);
            this.xmlText = xml;
        }

        /// <summary>
        /// Fills the backing fields directly, so loading writes nothing back to the XML. The name
        /// is stored even when the type cannot be converted, and the result is false for struct
        /// types and for unknown choices.
        /// </summary>
        protected virtual bool TryLoadItems(varListPlainVariable variable)
        {
            bool isLoaded = false;

            this.name = variable.name;

            this.dataType = LabelDataType.ConvertXmlDataToLabelDataType(variable.type);
            if (this.dataType != null)
            {
                // Which field gets the value depends on ClassType, so the class must be known
                // before this runs; the other value field keeps its empty default.
                if (this.IsConstantLabel)
                {
                    this.constantValue = ConvertXmlDataToConstantValue(variable.initialValue);
                }
                else
                {
                    this.initialValue = ConvertXmlDataToConstantValue(variable.initialValue);
                }

                // Derived types, and arrays of derived types, keep an empty address because their
                // addresses live per member in addData.
                if (!this.dataType.IsDerived)
                {
                    this.address = variable.address;
                }
                // A comment number with no entry in the XML gives null, not the empty default.
                this.comment = GetXmlMultiComment(variable, 1);
                this.comment2 = GetXmlMultiComment(variable, 2);
                this.comment3 = GetXmlMultiComment(variable, 3);
                this.comment4 = GetXmlMultiComment(variable, 4);
                this.comment5 = GetXmlMultiComment(variable, 5);

                isLoaded = true;
            }

            return isLoaded;
        }

        /// <summary>
        /// Only a simple value is read; a missing value, or an array or structured initial value,
        /// gives null.
        /// </summary>
        private string ConvertXmlDataToConstantValue(value xmlData)
        {
            string constantValue = null;
            if (xmlData != null && xmlData.Item != null)
            {
                if (xmlData.Item is valueSimpleValue)
                {

                    valueSimpleValue simpleValue = xmlData.Item as valueSimpleValue;
                    constantValue = simpleValue.value;
                }
            }

            return constantValue;
        }

        /// <summary>
        /// A null, empty or whitespace value removes the initialValue element entirely; otherwise
        /// the value and simple-value nodes are created as needed before the text is stored.
        /// </summary>
        private void SetXmlConstantValue(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                this.xmlInstance.initialValue = null;
            }
            else
            {
                if (this.xmlInstance.initialValue == null)
                {
                    this.xmlInstance.initialValue = new value();
                }

                if (this.xmlInstance.initialValue.Item == null)
                {
                    this.xmlInstance.initialValue.Item = new valueSimpleValue();
                }

                // An existing initial value of another kind, such as an array value, is left
                // unchanged, although xmlText is still refreshed below.
                if (this.xmlInstance.initialValue.Item is valueSimpleValue)
                {
                    ((valueSimpleValue)this.xmlInstance.initialValue.Item).value = value;
                }
            }

            UpdateXmlText();
        }

        /// <summary>
        /// Updates the comment with number iNo if present, otherwise adds it; the comment entry is
        /// created when addData is missing or holds no comment entry.
        /// </summary>
        private void SetXmlComment(string comment, int iNo)
        {
            bool isSet = false;
            bool isAddDataNodeFound = false;

            // コメント追加ノードが生成されていなければ、ここで生成する
            if (this.xmlInstance.addData == null)
            {
                variableInfoData addData = new variableInfoData();
                addData.handleUnknown = variableInfoDataHandleUnknown.save;
                addData.Item = new variableComments();
                addData.name = variableInfoDataName.comment;
                formattedTextMultiComment multiComment = new formattedTextMultiComment();
                multiComment.number = iNo;
                // XPath的には text が定義されている必要がある（そして、HTML要素である必要がある。
                // 余計な要素があるとエラーとなるようだ・・・）
                multiComment.Any = XmlGxw3Label.XmlComment.CreateInstance();
                multiComment.Any.InnerText = comment;
                (addData.Item as variableComments).comment = new List<formattedTextMultiComment>() { multiComment }.ToArray();

                this.xmlInstance.addData = new List<variableInfoData>() { addData }.ToArray();
                isSet = true;

                // このパターンは最初から該当情報なし。新規追加したことになる。
                isAddDataNodeFound = true;
            }
            else
            {
                // コメント追加ノードがすでにあるので、exagmnoタグが記述されているか手段で探す。
                isSet = true;

                // In each comment entry, a matching number is replaced in place and the loop ends;
                // otherwise the new comment is appended to that entry and the loop moves on to the
                // next entry.
                foreach (var data in this.xmlInstance.addData)
                {
                    if (data.Item is variableComments)
                    {
                        isAddDataNodeFound = true;
                        bool isSetMultiComment = false;
                        // 該当のexagmnoタグがノードに存在するか。
                        foreach (var multiComment in (data.Item as variableComments).comment)
                        {
                            // 存在していた場合。
                            if (iNo == multiComment.number)
                            {
                                // 置き換えて終了
                                multiComment.Any.InnerText = comment;
                                isSetMultiComment = true;
                                break;
                            }
                        }
                        // A replacement ends the search, so the append below runs only for an
                        // entry that lacked this number.
                        if (isSetMultiComment) { break; }
                        // 存在していなかった場合。

                        formattedTextMultiComment newMultiComment = new formattedTextMultiComment();
                        newMultiComment.number = iNo;
                        newMultiComment.Any = XmlGxw3Label.XmlComment.CreateInstance();
                        newMultiComment.Any.InnerText = comment;


                        // タグを追加する。
                        List<formattedTextMultiComment> multiCommentList = new List<formattedTextMultiComment>();
                        multiCommentList = (data.Item as variableComments).comment.ToList<formattedTextMultiComment>();
                        multiCommentList.Add(newMultiComment);
                        (data.Item as variableComments).comment = multiCommentList.ToArray();
                    }
                }
            }
            // isSet is true on both branches, so this runs only when addData existed but held no
            // comment entry, for example when it held only a struct device assignment.
            if (isSet && !isAddDataNodeFound)
            {
                // 該当情報ないのでコメント節点を新規作成（ご認知M-5でのみ使用する想定）
                variableInfoData addData = new variableInfoData();
                addData.handleUnknown = variableInfoDataHandleUnknown.save;
                addData.Item = new variableComments();
                addData.name = variableInfoDataName.comment;
                formattedTextMultiComment multiComment = new formattedTextMultiComment();
                multiComment.number = iNo;
                multiComment.Any = XmlGxw3Label.XmlComment.CreateInstance();
                multiComment.Any.InnerText = comment;
                (addData.Item as variableComments).comment = new List<formattedTextMultiComment>() { multiComment }.ToArray();

                List<variableInfoData> addDataList = new List<variableInfoData>();
                addDataList = this.xmlInstance.addData.ToList<variableInfoData>();
                addDataList.Add(addData);
                this.xmlInstance.addData = addDataList.ToArray();
            }
        }

        /// <summary>
        /// Returns the text of the first comment numbered iNo across the comment entries, or null
        /// when addData is missing or no such number exists.
        /// </summary>
        private string GetXmlMultiComment(varListPlainVariable variable, int iNo)
        {
            string comment = null;

            if (variable.addData != null)
            {
                bool isFounded = false;
                // addDataに該当情報が入っていることを信じて修正。
                foreach (var data in variable.addData)
                {
                    if (data.Item is variableComments)
                    {
                        foreach (var multiComment in (data.Item as variableComments).comment)
                        {
                            if (iNo == multiComment.number)
                            {
                                comment = multiComment.Any.InnerText;
                                isFounded = true;
                                break;
                            }
                        }
                        if (isFounded) { break; }
                    }
                }
            }

            return comment;
        }

        /// <summary>
        /// The XHTML html element that carries a comment's text in formattedTextMultiComment.Any.
        /// </summary>
        internal class XmlComment : XmlElement
        {
            public static XmlGxw3Label.XmlComment CreateInstance()
            {
                XmlGxw3Label.XmlComment instance = new XmlGxw3Label.XmlComment();
                return instance;
            }
            /// <summary>
            /// Each instance gets its own new XmlDocument as owner, with local name html in the
            /// XHTML namespace and no prefix.
            /// </summary>
            protected XmlComment() : base("", "html", "http://www.w3.org/1999/xhtml", new XmlDocument()) { }
        }
    }
}
