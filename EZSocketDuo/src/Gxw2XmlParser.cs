// XmlSerializer model of the GXW2 project XML (PLCopen TC6 XML 2.01 namespace), in the style of a
// schema-generated model, holding only the types and members the library uses. Anything else in a
// loaded file is dropped when the project is written again.
using System.Xml;
using System.Xml.Serialization;

namespace Gxw2XmlParser
{
    /// <summary>
    /// Root of the model: the serializer reads and writes a &lt;project&gt; element in the TC6
    /// namespace, and each public field below becomes a child element of the same name. A field
    /// whose element is absent stays null, so readers check types, instances and addData before
    /// walking them.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    [XmlRoot("project", Namespace = "http://www.plcopen.org/xml/tc6_0201", IsNullable = false)]
    public class project
    {
        public projectTypes types;
        public projectInstances instances;
        /// <summary>
        /// XmlArrayItem makes addData a wrapper element: &lt;addData&gt; is read and written around
        /// repeated &lt;data&gt; children, one array entry each, and IsNullable=false means the
        /// items have no xsi:nil form.
        /// </summary>
        [XmlArrayItem("data", IsNullable = false)]
        public addProjectDataData[] addData;
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public class projectTypes
    {
        [XmlArrayItem("dataType", IsNullable = false)]
        public projectTypesDataType[] dataTypes;
        [XmlArrayItem("pou", IsNullable = false)]
        public projectTypesPou[] pous;
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public class projectTypesDataType
    {
        public dataType baseType;
        /// <summary>
        /// Here addData is one object, not an array: its single &lt;data&gt; child becomes
        /// addVarListConfig.data.
        /// </summary>
        public addVarListConfig addData;
        /// <summary>
        /// Kept as a raw XmlElement, so whatever sits inside &lt;documentation&gt; is carried
        /// through a load and save without being modelled.
        /// </summary>
        public XmlElement documentation;
        [XmlAttribute]
        public string name;
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public class projectTypesPou
    {
        public projectTypesPouInterface @interface;
        /// <summary>
        /// XmlElement on an array gives no wrapper: each &lt;body&gt; directly under &lt;pou&gt;
        /// becomes one entry, in file order.
        /// </summary>
        [XmlElement("body")]
        public body[] body;
        [XmlArrayItem("data", IsNullable = false)]
        public addVarListConfigData[] addData;
        public XmlElement documentation;
        [XmlAttribute]
        public string name;
        /// <summary>
        /// As a non-nullable enum attribute, a missing pouType reads as function, the first member,
        /// and a value outside the three names makes deserialization fail; on save the attribute is
        /// always written.
        /// </summary>
        [XmlAttribute]
        public pouType pouType;
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public class projectTypesPouInterface
    {
        /// <summary>
        /// Only &lt;localVars&gt; sections map here; each one is read as a
        /// projectTypesPouInterfaceLocalVars and written back under the same tag. Other sections
        /// under &lt;interface&gt; have no mapping, so the serializer skips them on load.
        /// </summary>
        [XmlElement("localVars", typeof(projectTypesPouInterfaceLocalVars))]
        public varList[] Items;
    }

    /// <summary>
    /// Empty subclass that gives the localVars tag its own type in the mapping above; all content
    /// comes from varList.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public class projectTypesPouInterfaceLocalVars : varList
    {
    }

    [XmlType(Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public enum pouType
    {
        function,
        functionBlock,
        program,
    }

    [XmlType(Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    [XmlRoot("body", Namespace = "http://www.plcopen.org/xml/tc6_0201", IsNullable = false)]
    public class body
    {
        /// <summary>
        /// Both tags deserialize to XmlElement, so the type alone cannot tell them apart;
        /// XmlChoiceIdentifier stores the tag in ItemElementName on load and uses it to pick the
        /// tag on save. Code that builds a body must set ItemElementName along with Item, or the
        /// default IL tag is written.
        /// </summary>
        [XmlElement("IL", typeof(XmlElement))]
        [XmlElement("ST", typeof(XmlElement))]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item;
        [XmlIgnore]
        public ItemChoiceType ItemElementName;
    }

    // IL comes first so that a body in a language the model does not map never reads as ST.
    [XmlType(Namespace = "http://www.plcopen.org/xml/tc6_0201", IncludeInSchema = false)]
    public enum ItemChoiceType
    {
        IL,
        ST,
    }

    [XmlType(Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public class dataType
    {
        /// <summary>
        /// Every elementary and generic type maps to plain object with no typed model, so for these
        /// the element name, saved in ItemElementName, tells the type: a &lt;DINT/&gt; child gives
        /// ItemElementName DINT. Composite choices such as array, derived and struct get typed
        /// objects in Item.
        /// </summary>
        [XmlElement("ANY", typeof(object))]
        [XmlElement("ANY_BIT", typeof(object))]
        [XmlElement("ANY_DATE", typeof(object))]
        [XmlElement("ANY_DERIVED", typeof(object))]
        [XmlElement("ANY_ELEMENTARY", typeof(object))]
        [XmlElement("ANY_INT", typeof(object))]
        [XmlElement("ANY_MAGNITUDE", typeof(object))]
        [XmlElement("ANY_NUM", typeof(object))]
        [XmlElement("ANY_REAL", typeof(object))]
        [XmlElement("ANY_STRING", typeof(object))]
        [XmlElement("BOOL", typeof(object))]
        [XmlElement("BYTE", typeof(object))]
        [XmlElement("DATE", typeof(object))]
        [XmlElement("DINT", typeof(object))]
        [XmlElement("DT", typeof(object))]
        [XmlElement("DWORD", typeof(object))]
        [XmlElement("INT", typeof(object))]
        [XmlElement("LREAL", typeof(object))]
        [XmlElement("LWORD", typeof(object))]
        [XmlElement("REAL", typeof(object))]
        [XmlElement("SINT", typeof(object))]
        [XmlElement("TIME", typeof(object))]
        [XmlElement("TOD", typeof(object))]
        [XmlElement("UDINT", typeof(object))]
        [XmlElement("UINT", typeof(object))]
        [XmlElement("ULINT", typeof(object))]
        [XmlElement("USINT", typeof(object))]
        [XmlElement("WORD", typeof(object))]
        [XmlElement("array", typeof(dataTypeArray))]
        [XmlElement("derived", typeof(dataTypeDerived))]
        [XmlElement("enum", typeof(dataTypeEnum))]
        [XmlElement("pointer", typeof(dataTypePointer))]
        [XmlElement("string", typeof(dataTypeString))]
        [XmlElement("struct", typeof(varListPlain))]
        [XmlElement("wstring", typeof(dataTypeWstring))]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item;
        [XmlIgnore]
        public ItemChoiceType1 ItemElementName;
    }

    // The code names the <struct> element both struct_ and varListPlain: one value under two names.
    [XmlType(Namespace = "http://www.plcopen.org/xml/tc6_0201", IncludeInSchema = false)]
    public enum ItemChoiceType1
    {
        ANY,
        ANY_BIT,
        ANY_DATE,
        ANY_DERIVED,
        ANY_ELEMENTARY,
        ANY_INT,
        ANY_MAGNITUDE,
        ANY_NUM,
        ANY_REAL,
        ANY_STRING,
        BOOL,
        BYTE,
        DATE,
        DINT,
        DT,
        DWORD,
        INT,
        LREAL,
        LWORD,
        REAL,
        SINT,
        TIME,
        TOD,
        UDINT,
        UINT,
        ULINT,
        USINT,
        WORD,
        array,
        derived,
        @enum,
        pointer,
        @string,
        [XmlEnum("struct")]
        varListPlain,
        [XmlIgnore]
        struct_ = varListPlain,
        wstring,
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public class dataTypeArray
    {
        /// <summary>
        /// One &lt;dimension&gt; per array dimension, repeated without a wrapper; entry order
        /// follows the file.
        /// </summary>
        [XmlElement("dimension")]
        public rangeSigned[] dimension;
        /// <summary>
        /// Element type of the array, itself a full dataType, so it can be another array or a
        /// derived type.
        /// </summary>
        public dataType baseType;
    }

    [XmlType(Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public class rangeSigned
    {
        /// <summary>
        /// Bounds stay strings as written in the file; callers parse them, and nothing here
        /// compares lower with upper.
        /// </summary>
        [XmlAttribute]
        public string lower;
        [XmlAttribute]
        public string upper;
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public class dataTypeDerived
    {
        /// <summary>
        /// The model only stores the referenced type's name; resolving it is left to the code that
        /// reads it.
        /// </summary>
        [XmlAttribute]
        public string name;
    }

    /// <summary>
    /// This and the next three classes have no members, so only the element's presence is kept; any
    /// attribute or child of these elements is dropped on load.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public class dataTypeEnum
    {
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public class dataTypePointer
    {
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public class dataTypeString
    {
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public class dataTypeWstring
    {
    }

    [XmlType(Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public class varListPlain
    {
        /// <summary>
        /// Each &lt;variable&gt; child becomes one entry, in file order, with no wrapper; a struct
        /// type holds its members the same way.
        /// </summary>
        [XmlElement("variable")]
        public varListPlainVariable[] variable;
    }

    /// <summary>
    /// Inherits the variable list from varListPlain and adds the section's own data, documentation
    /// and attributes.
    /// </summary>
    [XmlType(Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public class varList : varListPlain
    {
        public addVarListConfig addData;
        public XmlElement documentation;
        [XmlAttribute]
        public string name;
        /// <summary>
        /// Non-nullable bool attributes: absent reads as false, and on save both are always written
        /// as true or false.
        /// </summary>
        [XmlAttribute]
        public bool constant;
        [XmlAttribute]
        public bool retain;
    }

    [XmlType(Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public class addVarListConfig
    {
        public addVarListConfigData data;
    }

    [XmlType(Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public class addVarListConfigData
    {
        public addVarListConfigDataTitle title;
        [XmlAttribute]
        public string handleUnknown;
    }

    [XmlType(Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public class addVarListConfigDataTitle
    {
        [XmlAttribute]
        public string name;
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public class varListPlainVariable
    {
        public dataType type;
        /// <summary>
        /// Only the simpleValue form of an initial value maps; other forms are skipped on load,
        /// leaving Item null.
        /// </summary>
        public value initialValue;
        public addVariableData addData;
        public XmlElement documentation;
        [XmlAttribute]
        public string name;
        [XmlAttribute]
        public string address;
    }

    [XmlType(Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public class value
    {
        [XmlElement("simpleValue", typeof(valueSimpleValue))]
        public object Item;
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public class valueSimpleValue
    {
        [XmlAttribute]
        public string value;
    }

    [XmlType(Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public class addVariableData
    {
        public addVariableDataData data;
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public class addVariableDataData
    {
        public XmlElement remark;
        public addVariableDataDataSysLabel sysLabel;
        /// <summary>
        /// Repeated child without a wrapper: one entry per &lt;structMemberAddress&gt;, each
        /// pairing a member name with an address, in file order.
        /// </summary>
        [XmlElement("structMemberAddress")]
        public addVariableDataDataStructMemberAddress[] structMemberAddress;
        public addVariableDataDataLineNumber lineNumber;
        [XmlAttribute]
        public string handleUnknown;
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public class addVariableDataDataSysLabel
    {
        /// <summary>
        /// Missing relation or attribute values read as the first enum member, disclose and global;
        /// a value not named in the enum fails the load.
        /// </summary>
        [XmlAttribute]
        public sysLabelRelation relation;
        [XmlAttribute]
        public string name;
        [XmlAttribute]
        public sysLabelAttribute attribute;
    }

    /// <summary>
    /// Enum member names are the attribute text, case included.
    /// </summary>
    [XmlType(Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public enum sysLabelRelation
    {
        disclose,
        browse,
    }

    [XmlType(Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public enum sysLabelAttribute
    {
        global,
        common,
        link,
        io,
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public class addVariableDataDataStructMemberAddress
    {
        [XmlAttribute]
        public string name;
        [XmlAttribute]
        public string address;
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public class addVariableDataDataLineNumber
    {
        /// <summary>
        /// Kept as a string, so a non-numeric value still loads.
        /// </summary>
        [XmlAttribute]
        public string value;
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public class projectInstances
    {
        [XmlArrayItem("configuration", IsNullable = false)]
        public projectInstancesConfiguration[] configurations;
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public class projectInstancesConfiguration
    {
        /// <summary>
        /// Repeated without a wrapper, as are the globalVars sections beside them; each globalVars
        /// reuses varList with its name, constant and retain attributes.
        /// </summary>
        [XmlElement("resource")]
        public projectInstancesConfigurationResource[] resource;
        [XmlElement("globalVars")]
        public varList[] globalVars;
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public class projectInstancesConfigurationResource
    {
        /// <summary>
        /// Tasks repeat directly under &lt;resource&gt;, each listing its instances by name.
        /// </summary>
        [XmlElement("task")]
        public projectInstancesConfigurationResourceTask[] task;
        public projectInstancesConfigurationResourceAddData addData;
        public XmlElement documentation;
        [XmlAttribute]
        public string name;
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public class projectInstancesConfigurationResourceAddData
    {
        public projectInstancesConfigurationResourceAddDataData data;
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public class projectInstancesConfigurationResourceAddDataData
    {
        public projectInstancesConfigurationResourceAddDataDataResourceConfig resourceConfig;
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public class projectInstancesConfigurationResourceAddDataDataResourceConfig
    {
        [XmlAttribute]
        public string resourceType;
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public class projectInstancesConfigurationResourceTask
    {
        [XmlElement("pouInstance")]
        public pouInstance[] pouInstance;
        public XmlElement documentation;
        [XmlAttribute]
        public string name;
    }

    [XmlType(Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public class pouInstance
    {
        [XmlAttribute]
        public string name;
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public class addProjectDataData
    {
        /// <summary>
        /// Mixed children in file order: the three tags map to three different types, so each
        /// entry's runtime type tells its tag and no choice identifier is needed; documentation
        /// entries stay raw XmlElement.
        /// </summary>
        [XmlElement("libConfig", typeof(addProjectDataDataLibConfig))]
        [XmlElement("title", typeof(addProjectDataDataTitle))]
        [XmlElement("documentation", typeof(XmlElement))]
        public object[] Items;
        /// <summary>
        /// With USERLIB the only member, a missing name reads as USERLIB and any other value fails
        /// the load.
        /// </summary>
        [XmlAttribute]
        public addProjectDataDataName name;
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public enum addProjectDataDataName
    {
        USERLIB,
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public class addProjectDataDataLibConfig
    {
        [XmlAttribute]
        public string libraryName;
        [XmlAttribute]
        public string libraryPath;
        [XmlAttribute]
        public string helpfilePath;
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.plcopen.org/xml/tc6_0201")]
    public class addProjectDataDataTitle
    {
        [XmlAttribute]
        public string name;
    }
}
