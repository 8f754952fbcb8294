/*
 * XmlSerializer model of the GXW3 generation's project XML (PLCopen TC6 XML 2.01 namespace), in the
 * style of a schema-generated (xsd.exe) model. It holds only the types and members the library's
 * code uses; elements it does not name are dropped on load. Comments, remarks and documentation
 * are XHTML "html" elements.
 */
using System.Xml;
using System.Xml.Serialization;

namespace Gxw3XmlParser
{
    /// <summary>
    /// Namespace constants used by every attribute in this file, so the TC6 and XHTML URIs are
    /// written once; Xhtml filters the XmlAnyElement members that hold markup.
    /// </summary>
    internal static class Ns
    {
        public const string Tc6 = "http://www.plcopen.org/xml/tc6_0201";
        public const string Xhtml = "http://www.w3.org/1999/xhtml";
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)]
    [XmlRoot("project", Namespace = Ns.Tc6, IsNullable = false)]
    public partial class project
    {
        /// <summary>
        /// Root &lt;project&gt;; each field reads the child of the same name and stays null when
        /// that child is absent.
        /// </summary>
        public projectTypes types;
        public projectInstances instances;
        /// <summary>
        /// &lt;addData&gt; wrapper whose &lt;data&gt; children fill the array; each entry can carry
        /// project folder information.
        /// </summary>
        [XmlArrayItem("data", IsNullable = false)] public projectInfoData[] addData;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)]
    public partial class projectTypes
    {
        /// <summary>
        /// Wrappers &lt;dataTypes&gt; and &lt;pous&gt; around repeated &lt;dataType&gt; and
        /// &lt;pou&gt; children, kept in file order.
        /// </summary>
        [XmlArrayItem("dataType", IsNullable = false)] public projectTypesDataType[] dataTypes;
        [XmlArrayItem("pou", IsNullable = false)] public projectTypesPou[] pous;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)]
    public partial class projectTypesDataType
    {
        public dataType baseType;
        /// <summary>
        /// &lt;addData&gt; wraps &lt;data&gt; children, each of which may hold a &lt;properties&gt;
        /// element with a title.
        /// </summary>
        [XmlArrayItem("data", IsNullable = false)] public dataTypeInfoData[] addData;
        public XmlElement documentation;
        [XmlAttribute] public string name;
    }

    [XmlType(Namespace = Ns.Tc6)]
    public partial class dataTypeInfoData
    {
        /// <summary>
        /// Null when the &lt;data&gt; has no &lt;properties&gt; child, and no title is then
        /// available.
        /// </summary>
        [XmlElement("properties")] public dataTypeProperties Item;
    }

    [XmlType(Namespace = Ns.Tc6)]
    public partial class dataTypeProperties
    {
        [XmlAttribute] public string title;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)]
    public partial class projectTypesPou
    {
        public projectTypesPouInterface @interface;
        /// <summary>
        /// No wrapper: every &lt;body&gt; under the POU becomes one entry.
        /// </summary>
        [XmlElement("body")] public body[] body;
        [XmlArrayItem("data", IsNullable = false)] public pouInfoData[] addData;
        public XmlElement documentation;
        [XmlAttribute] public string name;
        /// <summary>
        /// Non-nullable enum attribute: a missing pouType reads as function, any name outside the
        /// enum fails the load, and the attribute is always written on save.
        /// </summary>
        [XmlAttribute] public pouType pouType;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)]
    public partial class projectTypesPouInterface
    {
        /// <summary>
        /// Eight section tags share this array, each tied to its own empty varList subclass, so an
        /// entry's runtime type tells which section it came from and saving writes it back under
        /// that tag; for example an &lt;inputVars&gt; element becomes a
        /// projectTypesPouInterfaceInputVars. Sections keep their file order.
        /// </summary>
        [XmlElement("localVars", typeof(projectTypesPouInterfaceLocalVars))]
        [XmlElement("tempVars", typeof(projectTypesPouInterfaceTempVars))]
        [XmlElement("inputVars", typeof(projectTypesPouInterfaceInputVars))]
        [XmlElement("outputVars", typeof(projectTypesPouInterfaceOutputVars))]
        [XmlElement("inOutVars", typeof(projectTypesPouInterfaceInOutVars))]
        [XmlElement("externalVars", typeof(projectTypesPouInterfaceExternalVars))]
        [XmlElement("globalVars", typeof(projectTypesPouInterfaceGlobalVars))]
        [XmlElement("accessVars", typeof(projectTypesPouInterfaceAccessVars))]
        public varList[] Items;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)] public partial class projectTypesPouInterfaceLocalVars : varList { }
    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)] public partial class projectTypesPouInterfaceTempVars : varList { }
    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)] public partial class projectTypesPouInterfaceInputVars : varList { }
    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)] public partial class projectTypesPouInterfaceOutputVars : varList { }
    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)] public partial class projectTypesPouInterfaceInOutVars : varList { }
    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)] public partial class projectTypesPouInterfaceExternalVars : varList { }
    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)] public partial class projectTypesPouInterfaceGlobalVars : varList { }
    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)] public partial class projectTypesPouInterfaceAccessVars : varList { }

    [XmlType(Namespace = Ns.Tc6)]
    public enum pouType { function, functionBlock, program }

    [XmlType(Namespace = Ns.Tc6)]
    public partial class pouInfoData
    {
        /// <summary>
        /// Declared as object but only &lt;properties&gt; maps, so Item is either a pouProperties
        /// or null.
        /// </summary>
        [XmlElement("properties", typeof(pouProperties))] public object Item;
    }

    [XmlType(Namespace = Ns.Tc6)]
    public partial class pouProperties
    {
        [XmlAttribute] public string title;
    }

    [XmlType(Namespace = Ns.Tc6)]
    public partial class body
    {
        /// <summary>
        /// IL, ST, FBD and SFC map to plain object with no typed model. LD and ladder both map to
        /// bodyLD, so the type cannot tell them apart; ItemElementName records the tag, so a
        /// &lt;ladder&gt; body gives a bodyLD with ItemElementName ladder, and on save the tag is
        /// taken from ItemElementName.
        /// </summary>
        [XmlElement("IL", typeof(object))]
        [XmlElement("ST", typeof(object))]
        [XmlElement("FBD", typeof(object))]
        [XmlElement("LD", typeof(bodyLD))]
        [XmlElement("SFC", typeof(object))]
        [XmlElement("ladder", typeof(bodyLD))]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item;
        /// <summary>
        /// Must be set whenever code sets Item, or the default IL tag is written.
        /// </summary>
        [XmlIgnore] public ItemChoiceType ItemElementName;
    }

    /// <summary>
    /// Member names equal the tag names; IL is the default value.
    /// </summary>
    [XmlType(Namespace = Ns.Tc6, IncludeInSchema = false)]
    public enum ItemChoiceType { IL, ST, FBD, LD, SFC, ladder }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)]
    public partial class bodyLD
    {
        /// <summary>
        /// Graphic elements of the body in file order; each tag maps to a distinct class, so an
        /// entry's runtime type tells its kind, and ladder bodies reuse the bodyFBD classes for the
        /// kinds they share.
        /// </summary>
        [XmlElement("comment", typeof(bodyFBDComment))]
        [XmlElement("error", typeof(bodyFBDError))]
        [XmlElement("connector", typeof(bodyFBDConnector))]
        [XmlElement("continuation", typeof(bodyFBDContinuation))]
        [XmlElement("actionBlock", typeof(bodyFBDActionBlock))]
        [XmlElement("vendorElement", typeof(bodyFBDVendorElement))]
        [XmlElement("block", typeof(bodyFBDBlock))]
        [XmlElement("inVariable", typeof(bodyFBDInVariable))]
        [XmlElement("outVariable", typeof(bodyFBDOutVariable))]
        [XmlElement("inOutVariable", typeof(bodyFBDInOutVariable))]
        [XmlElement("label", typeof(bodyFBDLabel))]
        [XmlElement("jump", typeof(bodyFBDJump))]
        [XmlElement("return", typeof(bodyFBDReturn))]
        [XmlElement("leftPowerRail", typeof(bodyLDLeftPowerRail))]
        [XmlElement("rightPowerRail", typeof(bodyLDRightPowerRail))]
        [XmlElement("coil", typeof(bodyLDCoil))]
        [XmlElement("contact", typeof(bodyLDContact))]
        public object[] Items;
    }

    [XmlType(Namespace = Ns.Tc6)]
    public partial class position
    {
        /// <summary>
        /// Only y is modelled, so an x attribute is dropped on load and not written back; a missing
        /// y reads as 0.
        /// </summary>
        [XmlAttribute] public decimal y;
    }

    [XmlType(Namespace = Ns.Tc6)]
    public partial class connection
    {
        /// <summary>
        /// Repeated &lt;position&gt; points of the connection, in file order.
        /// </summary>
        [XmlElement("position")] public position[] position;
        /// <summary>
        /// Per the PLCopen scheme, refLocalId points at the element carrying that localId; a
        /// missing value reads as 0.
        /// </summary>
        [XmlAttribute] public ulong refLocalId;
        [XmlAttribute] public string formalParameter;
    }

    [XmlType(Namespace = Ns.Tc6)]
    public partial class connectionPointIn
    {
        /// <summary>
        /// Only &lt;connection&gt; children map; each entry is a connection held as object.
        /// </summary>
        [XmlElement("connection", typeof(connection))] public object[] Items;
        [XmlArrayItem("data", IsNullable = false)] public connectionPointInfoData[] addData;
    }

    [XmlType(Namespace = Ns.Tc6)]
    public partial class connectionPointOut
    {
        [XmlArrayItem("data", IsNullable = false)] public connectionPointInfoData[] addData;
    }

    [XmlType(Namespace = Ns.Tc6)]
    public partial class connectionPointInfoData
    {
        [XmlElement("localIdInfo")] public localIdInfo Item;
    }

    [XmlType(Namespace = Ns.Tc6)]
    public partial class powerRailInfoData
    {
        /// <summary>
        /// Same single localIdInfo child as connectionPointInfoData, used under a left power rail's
        /// addData.
        /// </summary>
        [XmlElement("localIdInfo")] public localIdInfo Item;
    }

    [XmlType(Namespace = Ns.Tc6)]
    public partial class localIdInfo
    {
        /// <summary>
        /// localIdInfo carries an int localId, while element localId attributes in this file are
        /// ulong, so matching the two needs a conversion; a value above int.MaxValue here fails the
        /// load.
        /// </summary>
        [XmlAttribute] public int localId;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)]
    public partial class bodyFBDComment
    {
        /// <summary>
        /// content is kept as a raw XmlElement, so the comment markup passes through a load and
        /// save without being modelled.
        /// </summary>
        public position position;
        public XmlElement content;
        /// <summary>
        /// Non-nullable ulong attribute: a missing localId reads as 0, and every element writes its
        /// localId on save.
        /// </summary>
        [XmlAttribute] public ulong localId;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)]
    public partial class bodyFBDError
    {
        public position position;
        [XmlAttribute] public ulong localId;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)]
    public partial class bodyFBDLabel
    {
        public position position;
        [XmlAttribute] public ulong localId;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)]
    public partial class bodyFBDConnector
    {
        public position position;
        public connectionPointIn connectionPointIn;
        [XmlAttribute] public ulong localId;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)]
    public partial class bodyFBDJump
    {
        public position position;
        public connectionPointIn connectionPointIn;
        [XmlAttribute] public ulong localId;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)]
    public partial class bodyFBDReturn
    {
        public position position;
        public connectionPointIn connectionPointIn;
        [XmlAttribute] public ulong localId;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)]
    public partial class bodyFBDOutVariable
    {
        public position position;
        public connectionPointIn connectionPointIn;
        [XmlAttribute] public ulong localId;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)]
    public partial class bodyFBDContinuation
    {
        public position position;
        public connectionPointOut connectionPointOut;
        [XmlAttribute] public ulong localId;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)]
    public partial class bodyFBDInVariable
    {
        public position position;
        public connectionPointOut connectionPointOut;
        [XmlAttribute] public ulong localId;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)]
    public partial class bodyFBDInOutVariable
    {
        public position position;
        public connectionPointIn connectionPointIn;
        public connectionPointOut connectionPointOut;
        [XmlAttribute] public ulong localId;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)]
    public partial class bodyLDCoil
    {
        public position position;
        public connectionPointIn connectionPointIn;
        public connectionPointOut connectionPointOut;
        [XmlAttribute] public ulong localId;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)]
    public partial class bodyLDContact
    {
        public position position;
        public connectionPointIn connectionPointIn;
        public connectionPointOut connectionPointOut;
        [XmlAttribute] public ulong localId;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)]
    public partial class bodyLDLeftPowerRail
    {
        public position position;
        /// <summary>
        /// A left rail can have several outputs; each repeated &lt;connectionPointOut&gt; adds a
        /// formalParameter to the base connectionPointOut.
        /// </summary>
        [XmlElement("connectionPointOut")] public bodyLDLeftPowerRailConnectionPointOut[] connectionPointOut;
        /// <summary>
        /// &lt;addData&gt; wrapper whose &lt;data&gt; children may each give a localIdInfo.
        /// </summary>
        [XmlArrayItem("data", IsNullable = false)] public powerRailInfoData[] addData;
        [XmlAttribute] public ulong localId;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)]
    public partial class bodyLDLeftPowerRailConnectionPointOut : connectionPointOut
    {
        [XmlAttribute] public string formalParameter;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)]
    public partial class bodyLDRightPowerRail
    {
        public position position;
        /// <summary>
        /// A right rail can have several inputs, one repeated &lt;connectionPointIn&gt; each, with
        /// no wrapper.
        /// </summary>
        [XmlElement("connectionPointIn")] public connectionPointIn[] connectionPointIn;
        [XmlAttribute] public ulong localId;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)]
    public partial class bodyFBDActionBlock
    {
        public position position;
        public connectionPointIn connectionPointIn;
        /// <summary>
        /// Repeated &lt;action&gt; children, each with its own output point and localId.
        /// </summary>
        [XmlElement("action")] public bodyFBDActionBlockAction[] action;
        [XmlAttribute] public ulong localId;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)]
    public partial class bodyFBDActionBlockAction
    {
        public connectionPointOut connectionPointOut;
        [XmlAttribute] public ulong localId;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)]
    public partial class bodyFBDBlock
    {
        public position position;
        /// <summary>
        /// Each of these three is a wrapper whose &lt;variable&gt; children fill the array; the
        /// three variable classes differ only in which connection points they carry: input has one
        /// in, in-out has both, output has one out.
        /// </summary>
        [XmlArrayItem("variable", IsNullable = false)] public bodyFBDBlockVariable[] inputVariables;
        [XmlArrayItem("variable", IsNullable = false)] public bodyFBDBlockVariable1[] inOutVariables;
        [XmlArrayItem("variable", IsNullable = false)] public bodyFBDBlockVariable2[] outputVariables;
        /// <summary>
        /// &lt;addData&gt; wrapper for block data such as parameter information.
        /// </summary>
        [XmlArrayItem("data", IsNullable = false)] public blockInfoData[] addData;
        [XmlAttribute] public ulong localId;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)]
    public partial class bodyFBDBlockVariable
    {
        public connectionPointIn connectionPointIn;
        [XmlAttribute] public string formalParameter;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)]
    public partial class bodyFBDBlockVariable1
    {
        public connectionPointIn connectionPointIn;
        public connectionPointOut connectionPointOut;
        [XmlAttribute] public string formalParameter;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)]
    public partial class bodyFBDBlockVariable2
    {
        public connectionPointOut connectionPointOut;
        [XmlAttribute] public string formalParameter;
    }

    [XmlType(Namespace = Ns.Tc6)]
    public partial class blockInfoData
    {
        /// <summary>
        /// Declared as object, so readers cast it: when &lt;parameters&gt; is present Item holds a
        /// parameterInformation[].
        /// </summary>
        [XmlElement("parameters", typeof(parameterInformation[]))] public object Item;
    }

    [XmlType(Namespace = Ns.Tc6)]
    public partial class parameterInformation
    {
        /// <summary>
        /// Also int, paired with formalParameter; comparing it with the ulong element ids needs a
        /// conversion.
        /// </summary>
        [XmlAttribute] public int localId;
        [XmlAttribute] public string formalParameter;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)]
    public partial class bodyFBDVendorElement
    {
        public position position;
        /// <summary>
        /// Same wrapper layout as a block's variables, with the same in, in-out and out split.
        /// </summary>
        [XmlArrayItem("variable", IsNullable = false)] public bodyFBDVendorElementVariable[] inputVariables;
        [XmlArrayItem("variable", IsNullable = false)] public bodyFBDVendorElementVariable1[] inOutVariables;
        [XmlArrayItem("variable", IsNullable = false)] public bodyFBDVendorElementVariable2[] outputVariables;
        [XmlAttribute] public ulong localId;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)]
    public partial class bodyFBDVendorElementVariable
    {
        public connectionPointIn connectionPointIn;
        [XmlAttribute] public string formalParameter;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)]
    public partial class bodyFBDVendorElementVariable1
    {
        public connectionPointIn connectionPointIn;
        public connectionPointOut connectionPointOut;
        [XmlAttribute] public string formalParameter;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)]
    public partial class bodyFBDVendorElementVariable2
    {
        public connectionPointOut connectionPointOut;
        [XmlAttribute] public string formalParameter;
    }

    [XmlType(Namespace = Ns.Tc6)]
    public partial class varListPlain
    {
        /// <summary>
        /// Each &lt;variable&gt; child becomes one entry without a wrapper; a struct data type
        /// reuses this class for its members.
        /// </summary>
        [XmlElement("variable")] public varListPlainVariable[] variable;
        /// <summary>
        /// &lt;addData&gt; wrapper whose &lt;data&gt; children can hold &lt;properties&gt; with a
        /// title.
        /// </summary>
        [XmlArrayItem("data", IsNullable = false)] public varListInfoData[] addData;
        public XmlElement documentation;
    }

    [XmlType(Namespace = Ns.Tc6)]
    public partial class varList : varListPlain
    {
        [XmlAttribute] public string name;
        /// <summary>
        /// Non-nullable bools: absent reads as false, and on save both are always written.
        /// </summary>
        [XmlAttribute] public bool constant;
        [XmlAttribute] public bool retain;
    }

    [XmlType(Namespace = Ns.Tc6)]
    public partial class varListInfoData
    {
        [XmlElement("properties")] public varListProperties Item;
    }

    [XmlType(Namespace = Ns.Tc6)]
    public partial class varListProperties
    {
        [XmlAttribute] public string title;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)]
    public partial class varListPlainVariable
    {
        public dataType type;
        public value initialValue;
        /// <summary>
        /// &lt;addData&gt; wrapper for per-variable data: comments, device assignment, system
        /// label, line number or XHTML content.
        /// </summary>
        [XmlArrayItem("data", IsNullable = false)] public variableInfoData[] addData;
        [XmlAttribute] public string name;
        /// <summary>
        /// Address stays the raw attribute text; null when absent.
        /// </summary>
        [XmlAttribute] public string address;
    }

    [XmlType(Namespace = Ns.Tc6)]
    public partial class dataType
    {
        /// <summary>
        /// Elementary and generic types map to plain object, so their tag, saved in
        /// ItemElementName, tells the type: a &lt;LINT/&gt; child gives ItemElementName LINT.
        /// string, wstring, derived, array, enum, the subranges, struct and pointer get typed
        /// objects, and struct reuses varListPlain for its members.
        /// </summary>
        [XmlElement("BOOL", typeof(object))]
        [XmlElement("BYTE", typeof(object))]
        [XmlElement("WORD", typeof(object))]
        [XmlElement("DWORD", typeof(object))]
        [XmlElement("LWORD", typeof(object))]
        [XmlElement("SINT", typeof(object))]
        [XmlElement("INT", typeof(object))]
        [XmlElement("DINT", typeof(object))]
        [XmlElement("LINT", typeof(object))]
        [XmlElement("USINT", typeof(object))]
        [XmlElement("UINT", typeof(object))]
        [XmlElement("UDINT", typeof(object))]
        [XmlElement("ULINT", typeof(object))]
        [XmlElement("REAL", typeof(object))]
        [XmlElement("LREAL", typeof(object))]
        [XmlElement("TIME", typeof(object))]
        [XmlElement("DATE", typeof(object))]
        [XmlElement("DT", typeof(object))]
        [XmlElement("TOD", typeof(object))]
        [XmlElement("string", typeof(dataTypeString))]
        [XmlElement("wstring", typeof(dataTypeWstring))]
        [XmlElement("ANY", typeof(object))]
        [XmlElement("ANY_DERIVED", typeof(object))]
        [XmlElement("ANY_ELEMENTARY", typeof(object))]
        [XmlElement("ANY_MAGNITUDE", typeof(object))]
        [XmlElement("ANY_NUM", typeof(object))]
        [XmlElement("ANY_REAL", typeof(object))]
        [XmlElement("ANY_INT", typeof(object))]
        [XmlElement("ANY_BIT", typeof(object))]
        [XmlElement("ANY_STRING", typeof(object))]
        [XmlElement("ANY_DATE", typeof(object))]
        [XmlElement("derived", typeof(dataTypeDerived))]
        [XmlElement("array", typeof(dataTypeArray))]
        [XmlElement("enum", typeof(dataTypeEnum))]
        [XmlElement("subrangeSigned", typeof(dataTypeSubrangeSigned))]
        [XmlElement("subrangeUnsigned", typeof(dataTypeSubrangeUnsigned))]
        [XmlElement("struct", typeof(varListPlain))]
        [XmlElement("pointer", typeof(dataTypePointer))]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item;
        /// <summary>
        /// Filled by the serializer on load and read by it on save to choose the tag; code that
        /// sets Item must set it too.
        /// </summary>
        [XmlIgnore] public ItemChoiceType1 ItemElementName;
    }

    [XmlType(Namespace = Ns.Tc6, IncludeInSchema = false)]
    public enum ItemChoiceType1
    {
        BOOL, BYTE, WORD, DWORD, LWORD, SINT, INT, DINT, LINT, USINT, UINT, UDINT, ULINT, REAL, LREAL,
        TIME, DATE, DT, TOD, @string, wstring, ANY, ANY_DERIVED, ANY_ELEMENTARY, ANY_MAGNITUDE, ANY_NUM,
        ANY_REAL, ANY_INT, ANY_BIT, ANY_STRING, ANY_DATE, derived, array, @enum, subrangeSigned,
        subrangeUnsigned, @struct, pointer,
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)] public partial class dataTypeString { }
    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)] public partial class dataTypeWstring { }
    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)] public partial class dataTypeEnum { }
    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)] public partial class dataTypeSubrangeSigned { }
    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)] public partial class dataTypeSubrangeUnsigned { }
    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)] public partial class dataTypePointer { }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)]
    public partial class dataTypeDerived
    {
        /// <summary>
        /// Only the referenced type's name is stored; resolving it is left to the reader.
        /// </summary>
        [XmlAttribute] public string name;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)]
    public partial class dataTypeArray
    {
        /// <summary>
        /// One &lt;dimension&gt; per dimension, in file order, then the element type, which can
        /// itself be an array.
        /// </summary>
        [XmlElement("dimension")] public rangeSigned[] dimension;
        public dataType baseType;
    }

    [XmlType(Namespace = Ns.Tc6)]
    public partial class rangeSigned
    {
        /// <summary>
        /// Bounds stay strings; callers parse them.
        /// </summary>
        [XmlAttribute] public string lower;
        [XmlAttribute] public string upper;
    }

    [XmlType(Namespace = Ns.Tc6)]
    public partial class value
    {
        /// <summary>
        /// Only simpleValue maps; other initial value forms are skipped, leaving Item null.
        /// </summary>
        [XmlElement("simpleValue", typeof(valueSimpleValue))] public object Item;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)]
    public partial class valueSimpleValue
    {
        [XmlAttribute] public string value;
    }

    [XmlType(Namespace = Ns.Tc6)]
    public partial class variableInfoData
    {
        /// <summary>
        /// One child per &lt;data&gt;: any element in the XHTML namespace comes in as an XmlElement
        /// through XmlAnyElement, and the four named tags come in as their own classes, so the
        /// runtime type of Item tells which child was present.
        /// </summary>
        [XmlAnyElement(Namespace = Ns.Xhtml)]
        [XmlElement("comments", typeof(variableComments))]
        [XmlElement("structDeviceAssignment", typeof(structDeviceAssignment))]
        [XmlElement("systemLabel", typeof(variableSystemLabel))]
        [XmlElement("lineNumber", typeof(variableLineNumber))]
        public object Item;
        [XmlAttribute] public variableInfoDataName name;
        /// <summary>
        /// A missing handleUnknown reads as save and is written back as save.
        /// </summary>
        [XmlAttribute] public variableInfoDataHandleUnknown handleUnknown;
    }

    [XmlType(Namespace = Ns.Tc6)]
    public enum variableInfoDataName { comment, structDeviceAssignment, xhtmlLabel, systemLabel, exclude, @public }

    [XmlType(Namespace = Ns.Tc6)]
    public enum variableInfoDataHandleUnknown { save, discard, implementation }

    [XmlType(Namespace = Ns.Tc6)]
    public partial class variableComments
    {
        /// <summary>
        /// Repeated &lt;comment&gt; children, each holding one XHTML element and a number.
        /// </summary>
        [XmlElement("comment")] public formattedTextMultiComment[] comment;
    }

    [XmlType(Namespace = Ns.Tc6)]
    public partial class formattedTextMultiComment
    {
        /// <summary>
        /// Only an element in the XHTML namespace lands here, kept raw as XmlElement.
        /// </summary>
        [XmlAnyElement(Namespace = Ns.Xhtml)] public XmlElement Any;
        [XmlAttribute] public int number;
    }

    [XmlType(Namespace = Ns.Tc6)]
    public partial class structDeviceAssignment
    {
        /// <summary>
        /// Repeated &lt;member&gt; children, each a name with its device address.
        /// </summary>
        [XmlElement("member", typeof(structDeviceAssignmentMember))] public object[] Items;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)]
    public partial class structDeviceAssignmentMember
    {
        [XmlAttribute] public string name;
        [XmlAttribute] public string address;
    }

    [XmlType(Namespace = Ns.Tc6)]
    public partial class variableSystemLabel
    {
        /// <summary>
        /// Enum attributes are matched exactly, so relation="Disclosed" loads but "disclosed"
        /// fails; missing attributes read as Disclosed and Global.
        /// </summary>
        [XmlAttribute] public systemLabelRelationType relation;
        [XmlAttribute] public string name;
        [XmlAttribute] public systemLabelAttributeType attribute;
    }

    [XmlType(Namespace = Ns.Tc6)]
    public enum systemLabelRelationType { Disclosed, Reference }

    [XmlType(Namespace = Ns.Tc6)]
    public enum systemLabelAttributeType { Global, Local, Share, Link, InOut }

    [XmlType(Namespace = Ns.Tc6)]
    public partial class variableLineNumber
    {
        /// <summary>
        /// int, so a non-numeric or out-of-range number fails the load.
        /// </summary>
        [XmlAttribute] public int number;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)]
    public partial class projectInstances
    {
        /// <summary>
        /// &lt;configurations&gt; wrapper around &lt;configuration&gt; children.
        /// </summary>
        [XmlArrayItem("configuration", IsNullable = false)] public projectInstancesConfiguration[] configurations;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)]
    public partial class projectInstancesConfiguration
    {
        [XmlElement("resource")] public projectInstancesConfigurationResource[] resource;
        /// <summary>
        /// Global variable sections repeat without a wrapper and reuse varList.
        /// </summary>
        [XmlElement("globalVars")] public varList[] globalVars;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)]
    public partial class projectInstancesConfigurationResource
    {
        /// <summary>
        /// Instances sit directly under &lt;resource&gt;, one per repeated &lt;pouInstance&gt;.
        /// </summary>
        [XmlElement("pouInstance")] public pouInstance[] pouInstance;
        [XmlArrayItem("data", IsNullable = false)] public resourceInfoData[] addData;
        public XmlElement documentation;
        [XmlAttribute] public string name;
    }

    [XmlType(Namespace = Ns.Tc6)]
    public partial class resourceInfoData
    {
        /// <summary>
        /// Item is a resourceExecutionType when &lt;executionType&gt; is present, else null; its
        /// type attribute stays free text.
        /// </summary>
        [XmlElement("executionType", typeof(resourceExecutionType))] public object Item;
    }

    [XmlType(Namespace = Ns.Tc6)]
    public partial class resourceExecutionType
    {
        [XmlAttribute] public string type;
    }

    [XmlType(Namespace = Ns.Tc6)]
    public partial class pouInstance
    {
        /// <summary>
        /// &lt;addData&gt; wrapper whose &lt;data&gt; children may give a position with an order.
        /// </summary>
        [XmlArrayItem("data", IsNullable = false)] public pouInstanceInfoData[] addData;
        [XmlAttribute] public string name;
    }

    [XmlType(Namespace = Ns.Tc6)]
    public partial class pouInstanceInfoData
    {
        [XmlElement("position", typeof(pouInstancePosition))] public object Item;
    }

    [XmlType(Namespace = Ns.Tc6)]
    public partial class pouInstancePosition
    {
        /// <summary>
        /// ushort, so an order outside 0 to 65535 fails the load; a missing order reads as 0.
        /// </summary>
        [XmlAttribute] public ushort order;
    }

    [XmlType(Namespace = Ns.Tc6)]
    public partial class projectInfoData
    {
        [XmlElement("projectFolders", typeof(projectFolders))] public object Item;
        /// <summary>
        /// Both enums here have one member, so a missing attribute reads as that member and on save
        /// projectFolders and discard are always written.
        /// </summary>
        [XmlAttribute] public projectInfoDataName name;
        [XmlAttribute] public projectInfoDataHandleUnknown handleUnknown;
    }

    [XmlType(Namespace = Ns.Tc6)]
    public enum projectInfoDataName { projectFolders }

    [XmlType(Namespace = Ns.Tc6)]
    public enum projectInfoDataHandleUnknown { discard }

    [XmlType(Namespace = Ns.Tc6)]
    public partial class projectFolders
    {
        /// <summary>
        /// Repeated &lt;folder&gt; children in file order.
        /// </summary>
        [XmlElement("folder")] public projectFoldersFolder[] folder;
    }

    [XmlType(AnonymousType = true, Namespace = Ns.Tc6)]
    public partial class projectFoldersFolder
    {
        [XmlAttribute] public string name;
        /// <summary>
        /// Both attributes are non-nullable enums and are always written: a missing type reads as
        /// function and a missing functionBlockType as macro, so a function folder is saved with
        /// functionBlockType="macro" too.
        /// </summary>
        [XmlAttribute] public folderType type;
        [XmlAttribute] public functionBlockType functionBlockType;
    }

    [XmlType(Namespace = Ns.Tc6)]
    public enum folderType { function, functionBlock }

    /// <summary>
    /// Enum names are the attribute text, case included.
    /// </summary>
    [XmlType(Namespace = Ns.Tc6)]
    public enum functionBlockType { macro, subroutine }
}
