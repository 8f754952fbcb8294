/*
 * Builds one GXW2 project XML string in memory and drives TemplateProject over it. Each test loads
 * the text with LoadXml, then either pulls labels out with ExtractLabelsFromGlobalList or
 * ExtractLabelsFromLocalList, or changes the project and writes it with GetXmlString. Round-trip
 * tests load the written text again and compare it with the first load through the Describe,
 * TypeText, SystemLabelAndMemberAddresses and Programs helpers. Those helpers flatten labels,
 * types and task settings into strings, so a whole list can be compared in one assertion. The
 * shared Sample holds one structure type, one program with local labels, a task, global labels of
 * several shapes and a user library, so most tests read a different part of the same text.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace EZSocketDuo.Tests
{
    // GXW2 project XML through TemplateProject: which labels it extracts, and what it writes back.
    public class Gxw2XmlTests
    {
        /// <summary>
        /// Root element with the PLCopen TC6 default namespace; tests that build their own project
        /// text start from it, so LoadXml sees the same namespace as in Sample.
        /// </summary>
        const string Head = "<project xmlns=\"http://www.plcopen.org/xml/tc6_0201\">";
        /// <summary>
        /// XHTML namespace attribute spliced into every xhtml element, which carries documentation,
        /// remarks and the ST body text.
        /// </summary>
        const string X = "xmlns=\"http://www.w3.org/1999/xhtml\"";

        /// <summary>
        /// Structure type reused by Sample and by the deletion test. Its members are declared
        /// bReady then wCount but carry lineNumber 2 and 1, so ordering by lineNumber puts wCount
        /// first. Its documentation supplies the comment "status".
        /// </summary>
        const string StructType =
            "<dataType name=\"ST_EEE\"><baseType><struct>" +
            "<variable name=\"bReady\"><type><BOOL/></type><addData><data handleUnknown=\"implementation\"><lineNumber value=\"2\"/></data></addData></variable>" +
            "<variable name=\"wCount\"><type><WORD/></type><addData><data handleUnknown=\"implementation\"><lineNumber value=\"1\"/></data></addData></variable>" +
            "</struct></baseType>" +
            "<addData><data handleUnknown=\"implementation\"><title name=\"Status\"/></data></addData>" +
            "<documentation><xhtml " + X + ">status</xhtml></documentation></dataType>";

        /// <summary>
        /// The global labels cover the cases extraction must tell apart: remarks with type, attr
        /// and name settings, a structure with member addresses and a sysLabel, an unsized (0..0)
        /// and a sized structure array, a plain INT array, a TIMER, a two-dimensional array, and a
        /// constant list holding a parameter. Both globalVars are named GL_EEE and differ only in
        /// constant. The local constants, one documented and one not, and the library data at the
        /// end feed the local-label and library tests.
        /// </summary>
        internal const string Sample = Head +
            "<types><dataTypes>" + StructType + "</dataTypes><pous>" +
            "<pou name=\"MAIN_UUU\" pouType=\"program\"><interface>" +
            "<localVars constant=\"false\" retain=\"false\"><variable name=\"bWork\"><type><BOOL/></type></variable></localVars>" +
            "<localVars constant=\"true\" retain=\"false\"><variable name=\"iLocalParam\"><type><INT/></type>" +
            "<initialValue><simpleValue value=\"5\"/></initialValue><documentation><xhtml " + X + ">type=param;ex=Local limit</xhtml></documentation></variable></localVars>" +
            "<localVars constant=\"true\" retain=\"false\"><variable name=\"iLocalMax\"><type><INT/></type>" +
            "<initialValue><simpleValue value=\"9\"/></initialValue></variable></localVars>" +
            "</interface><body><ST><xhtml " + X + ">bWork := TRUE;</xhtml></ST></body>" +
            "<addData><data handleUnknown=\"implementation\"><title name=\"Main\"/></data></addData></pou>" +
            "</pous></types>" +
            "<instances><configurations><configuration>" +
            "<resource name=\"MAIN\"><task name=\"TASK_EEE\"><pouInstance name=\"MAIN_UUU\"/>" +
            "<documentation><xhtml " + X + ">cyclic</xhtml></documentation></task>" +
            "<addData><data><resourceConfig resourceType=\"scan\"/></data></addData></resource>" +
            "<globalVars name=\"GL_EEE\" constant=\"false\" retain=\"false\">" +
            "<variable name=\"bEEE_Start\" address=\"M0\"><type><BOOL/></type><addData><data handleUnknown=\"implementation\">" +
            "<remark><xhtml " + X + ">type=M,IO;attr=W;name=Start</xhtml></remark></data></addData>" +
            "<documentation><xhtml " + X + ">start</xhtml></documentation></variable>" +
            "<variable name=\"stEEE_Data\"><type><derived name=\"ST_EEE\"/></type><addData><data handleUnknown=\"implementation\">" +
            "<remark><xhtml " + X + ">type=M,IO;subtype=M,IO;attr=R,W</xhtml></remark><sysLabel relation=\"disclose\" attribute=\"io\"/>" +
            "<structMemberAddress name=\"wCount\" address=\"D0\"/><structMemberAddress name=\"bReady\" address=\"M10\"/></data></addData></variable>" +
            "<variable name=\"aEEE_Values\"><type><array><dimension lower=\"0\" upper=\"9\"/><baseType><INT/></baseType></array></type></variable>" +
            "<variable name=\"aEEE_Items\"><type><array><dimension lower=\"0\" upper=\"0\"/><baseType><derived name=\"ST_EEE\"/></baseType></array></type></variable>" +
            "<variable name=\"tmEEE_Delay\"><type><derived name=\"TIMER\"/></type></variable>" +
            "<variable name=\"aEEE_Sized\"><type><array><dimension lower=\"0\" upper=\"3\"/><baseType><derived name=\"ST_EEE\"/></baseType></array></type></variable>" +
            "<variable name=\"aEEE_Grid\"><type><array><dimension lower=\"0\" upper=\"1\"/><dimension lower=\"0\" upper=\"1\"/><baseType><INT/></baseType></array></type></variable>" +
            "</globalVars>" +
            "<globalVars name=\"GL_EEE\" constant=\"true\" retain=\"false\">" +
            "<variable name=\"iEEE_Param\"><type><INT/></type><initialValue><simpleValue value=\"100\"/></initialValue>" +
            "<addData><data handleUnknown=\"implementation\"><remark><xhtml " + X + ">type=param;ex=Speed</xhtml></remark></data></addData></variable>" +
            "</globalVars></configuration></configurations></instances>" +
            "<addData><data name=\"USERLIB\"><libConfig libraryName=\"UserLib.sul\" libraryPath=\"lib\" helpfilePath=\"\"/><title name=\"Library\"/>" +
            "<documentation><xhtml " + X + ">library</xhtml></documentation></data></addData></project>";

        /// <summary>
        /// Every test gets its projects through here, so each call builds a new TemplateProject
        /// from the given text.
        /// </summary>
        static TemplateProject Load(string xml)
        {
            var project = new TemplateProject();
            project.LoadXml(xml);
            return project;
        }

        static List<InterfaceLabel> Interfaces(TemplateProject project)
        {
            // Only the interface list is kept and the parameter out value is discarded; Parameters
            // does the reverse with a separate extraction.
            project.ExtractLabelsFromGlobalList(out List<InterfaceLabel> interfaces, out _);
            return interfaces;
        }

        static List<ParameterLabel> Parameters(TemplateProject project)
        {
            project.ExtractLabelsFromGlobalList(out _, out List<ParameterLabel> parameters);
            return parameters;
        }

        static InterfaceLabel Interface(TemplateProject project, string name)
        {
            // Single throws if the name is missing or appears twice, so each lookup also checks
            // that extraction yields the label exactly once.
            return Interfaces(project).Single(x => x.Name == name);
        }

        // A timer, a sized structure array and a two-dimensional array are neither.
        [Fact]
        public void GlobalLabels_SplitIntoInterfaceAndParameterLabels()
        {
            var project = Load(Sample);

            // Order follows the XML. aEEE_Values and aEEE_Items count as interface labels although
            // they carry no remark, while tmEEE_Delay, aEEE_Sized and aEEE_Grid land in neither
            // list.
            Assert.Equal(new[] { "bEEE_Start", "stEEE_Data", "aEEE_Values", "aEEE_Items" }, Interfaces(project).Select(x => x.Name));
            // Only the constant globalVars contributes, and only its one variable.
            Assert.Equal(new[] { "iEEE_Param" }, Parameters(project).Select(x => x.Name));
        }

        [Fact]
        public void InterfaceLabel_TakesItsSettingsFromTheRemark()
        {
            // Its remark reads type=M,IO;attr=W;name=Start; the expectations below map that remark
            // and the documentation text onto the label.
            var label = Interface(Load(Sample), "bEEE_Start");

            Assert.Equal("GL_EEE", label.LabelListName);
            // A BOOL is expected to arrive as LabelTypes.Bit.
            Assert.Equal(LabelTypes.Bit, label.DataType.Type);
            // The value expected for the remark type=M,IO; the Gxw3 tests expect the same value
            // for the same setting.
            Assert.Equal(3, label.InterfaceType);
            Assert.Equal("Start", label.RealName);
            Assert.Equal(TagAccessRights.Write, label.AccessRight);
            // The comment comes from the documentation element, not from the remark.
            Assert.Equal("start", label.Comment);
        }

        [Fact]
        public void ParameterLabel_TakesValueAndDescription()
        {
            // iEEE_Param's INT type, initial value 100 and remark ex=Speed supply the expectations
            // below.
            var label = Parameters(Load(Sample)).Single();

            Assert.Equal(LabelTypes.Int2, label.DataType.Type);
            Assert.Equal("100", label.Value);
            // The description comes from the remark's ex setting, since this variable has no
            // documentation.
            Assert.Equal("Speed", label.Comment);
            // Parameter labels are expected to report 4, where the interface label above reports
            // 3.
            Assert.Equal(4, label.InterfaceType);
        }

        [Fact]
        public void StructureLabel_HasItsMembersInLineNumberOrder_WithTheirAccessRights()
        {
            // IsType fails the test unless the derived ST_EEE resolves to a StructureType, and
            // returns it typed for the member checks.
            var type = Assert.IsType<StructureType>(Interface(Load(Sample), "stEEE_Data").DataType);

            // wCount (lineNumber 1) precedes bReady (lineNumber 2) although it is declared second.
            Assert.Equal(new[] { "wCount", "bReady" }, type.LabelList.Select(x => x.Name));
            Assert.Equal(new[] { LabelTypes.UInt2, LabelTypes.Bit }, type.LabelList.Select(x => x.DataType.Type).ToArray());
            // The remark's attr=R,W is matched by position to that sorted order: R goes to wCount
            // and W to bReady.
            Assert.Equal(new[] { TagAccessRights.Read, TagAccessRights.Write }, type.LabelList.Select(x => x.AccessRight).ToArray());
        }

        [Fact]
        public void ArrayLabels_KeepTheirRange_AndAnUnsizedStructureArrayIsATemplate()
        {
            var project = Load(Sample);
            var values = Assert.IsType<ArrayType>(Interface(project, "aEEE_Values").DataType);
            var items = Interface(project, "aEEE_Items");

            Assert.Equal(LabelTypes.Int2, values.BaseType.Type);
            // The bounds come straight from dimension lower=0 upper=9.
            Assert.Equal(new[] { 0, 9 }, new[] { values.Lower, values.Upper });
            // aEEE_Items is a structure array with a 0..0 range, which is expected to be flagged
            // as a template.
            Assert.True(items.IsArrayTemplate);
            // The EEE part of aEEE_Items is expected to become <#Equip#>, with an [<#Index#>]
            // subscript appended.
            Assert.Equal("a<#Equip#>_Items[<#Index#>]", items.CompiledName);
        }

        [Fact]
        public void LocalLabels_OnlyConstantsAreParameterLabels()
        {
            // The local extraction returns only a parameter list; non-constant localVars such as
            // bWork are expected to be skipped.
            Load(Sample).ExtractLabelsFromLocalList(out List<ParameterLabel> parameters);

            // iLocalMax is included although it has no documentation, so constness alone decides.
            Assert.Equal(new[] { "iLocalParam", "iLocalMax" }, parameters.Select(x => x.Name));
            var label = parameters[0];
            // LabelListName is the owning POU's name and IsGlobalLabel is false; the value and the
            // ex text come from the variable's initial value and documentation.
            Assert.Equal(new object[] { "MAIN_UUU", false, "5", "Local limit" },
                new object[] { label.LabelListName, label.IsGlobalLabel, label.Value, label.Comment });
        }

        [Fact]
        public void GetXmlString_LoadsAgainToTheSameLabels()
        {
            var first = Load(Sample);
            // Loads the written XML into a new project, so the comparison covers only what
            // GetXmlString actually writes.
            var again = Load(first.GetXmlString());

            // Describe flattens every interface, global parameter and local parameter into one
            // string each, so any lost field or change of order fails here.
            Assert.Equal(Describe(first), Describe(again));
            // The sysLabel and the member addresses are not part of Describe, so they are read
            // back separately; the addresses keep their written order, wCount then bReady.
            Assert.Equal("disclose io wCount=D0 bReady=M10", SystemLabelAndMemberAddresses(again));
            // The task must survive with its resource name and documentation.
            Assert.Equal(new[] { "MAIN/TASK_EEE/cyclic" }, Programs(again));
        }

        [Fact]
        public void GetXmlString_KeepsTheUserLibrary()
        {
            // UserLibraries is read after a round trip, so the libConfig attributes, the title and
            // the documentation must all be written back.
            var library = Load(Load(Sample).GetXmlString()).UserLibraries.Single();

            // Expected order is name, path, title, comment, matching libraryName, libraryPath,
            // title and documentation in Sample.
            Assert.Equal(new[] { "UserLib.sul", "lib", "Library", "library" }, new[] { library.LibraryName, library.LibaryPath, library.Title, library.Comment });
        }

        [Fact]
        public void GetXmlString_IsStableOverASecondRoundTrip()
        {
            string once = Load(Sample).GetXmlString();

            // The first write may normalise Sample's text, so the comparison is between two
            // outputs rather than against Sample.
            Assert.Equal(once, Load(once).GetXmlString());
        }

        [Fact]
        public void Marge_IntoAProjectWithoutGlobalLabels_KeepsItsProgramSettings()
        {
            // The target has empty dataTypes and pous, one resource BASE with an undocumented task
            // T0, and no globalVars at all.
            var target = Load(Head + "<types><dataTypes/><pous/></types><instances><configurations><configuration>" +
                "<resource name=\"BASE\"><task name=\"T0\"/><addData><data><resourceConfig resourceType=\"scan\"/></data></addData></resource>" +
                "</configuration></configurations></instances></project>");

            target.Marge(Load(Sample));

            // T0 has no documentation, hence the trailing slash; the merged program comes after
            // the one already present.
            Assert.Equal(new[] { "BASE/T0/", "MAIN/TASK_EEE/cyclic" }, Programs(target));
            // After a round trip, Sample's four interface labels exist in a target that had no
            // global list.
            Assert.Equal(4, Interfaces(Load(target.GetXmlString())).Count);
        }

        [Fact]
        public void Marge_OfTheSameProgram_AddsOnlyTheLocalLabelsItLacks()
        {
            var target = Load(Sample);

            // The source has the same program and list with only iLocalMax renamed, so the merge
            // must match the POU and add just iLocalNew.
            target.Marge(Load(Sample.Replace("iLocalMax", "iLocalNew")));

            Load(target.GetXmlString()).ExtractLabelsFromLocalList(out List<ParameterLabel> parameters);
            // Existing locals keep their order and the new one is appended; iLocalParam is not
            // duplicated.
            Assert.Equal(new[] { "iLocalParam", "iLocalMax", "iLocalNew" }, parameters.Select(x => x.Name));
        }

        [Fact]
        public void ExtractStructDelete_RemovesTheFlaggedStructure_NotTheDataTypeAtItsIndex()
        {
            // E_MODE is a plain INT type placed first, so dataTypes has three entries while
            // StructData has only ST_KEEP and ST_EEE. ST_EEE is StructData[1] but dataTypes[2];
            // deleting dataTypes at index 1 would remove ST_KEEP instead.
            var project = Load(Head + "<types><dataTypes>" +
                "<dataType name=\"E_MODE\"><baseType><INT/></baseType></dataType>" + StructType.Replace("ST_EEE", "ST_KEEP") + StructType +
                "</dataTypes><pous/></types></project>");
            // DeleteFlg only marks the entry; ExtractStructDelete acts on it.
            project.StructData.Single(x => x.DataName == "ST_EEE").DeleteFlg = true;

            project.ExtractStructDelete();

            string xml = project.GetXmlString();
            // Only ST_KEEP remains among the structures, and the non-structure type is still
            // written.
            Assert.Equal(new[] { "ST_KEEP" }, Load(xml).StructData.Select(x => x.DataName));
            Assert.Contains("name=\"E_MODE\"", xml);
        }

        [Fact]
        public void ClearingAStructureComment_ClearsItInTheXml()
        {
            var project = Load(Sample);
            // Reading the comment first confirms the documentation was loaded, so the later check
            // shows a real change.
            Assert.Equal("status", project.StructData.Single().Comment);

            project.StructData.Single().Comment = "";

            // An empty comment must come back empty, not as the old "status".
            Assert.Equal("", Load(project.GetXmlString()).StructData.Single().Comment);
        }

        [Fact]
        public void MargingLabelsIntoAConfigurationWithoutGlobalLabels_WritesTheMergedList()
        {
            var list = Load(Sample).GlobalLabel.Single();
            // A new, empty configuration gives Marge no existing global label list to merge into.
            var config = new Gxw2XmlParser.projectInstancesConfiguration();

            // The incoming list differs only by bEEE_Stop replacing bEEE_Start, and the merged
            // result must be written into config.globalVars.
            list.Marge(config, Load(Sample.Replace("bEEE_Start", "bEEE_Stop")).GlobalLabel.Single());

            Assert.Contains(config.globalVars.SelectMany(x => x.variable), v => v.name == "bEEE_Stop");
        }

        [Fact]
        public void AddAutoGenerationProgram_PutsTheUneditableCommentBodyFirst()
        {
            var project = Load(Sample);

            // Adds a body to MAIN_UUU; the check below runs on a reloaded copy.
            project.AddAutoGenerationProgram();

            var bodies = Load(project.GetXmlString()).Programs.Single().Bodys.ToList();
            // One generated body plus the original ST body.
            Assert.Equal(2, bodies.Count);
            Assert.Contains("(* This comment cannot be edited. *)", bodies[0].XmlText);
            Assert.Contains("bWork := TRUE;", bodies[1].XmlText);
        }

        static List<string> Describe(TemplateProject project)
        {
            project.ExtractLabelsFromLocalList(out List<ParameterLabel> locals);
            // Produces one entry per label: interfaces with type text, remark-derived fields and
            // comment, then global and local parameters with type, value, comment and interface
            // type. For bEEE_Start this gives bEEE_Start|Bit|3|Start|Write|start.
            return Interfaces(project).Select(x => string.Join("|", x.Name, TypeText(x.DataType), x.InterfaceType, x.RealName, x.AccessRight, x.Comment))
                .Concat(Parameters(project).Concat(locals).Select(x => string.Join("|", x.Name, x.DataType.Type, x.Value, x.Comment, x.InterfaceType)))
                .ToList();
        }

        /// <summary>
        /// Recurses into array base types and structure members so nested types are compared fully.
        /// For example, aEEE_Values gives ARRAY[0..9] OF Int2, and stEEE_Data gives
        /// STRUCT(wCount:UInt2:Read,bReady:Bit:Write).
        /// </summary>
        static string TypeText(BaseLabelType type)
        {
            if (type is ArrayType a)
                return $"ARRAY[{a.Lower}..{a.Upper}] OF {TypeText(a.BaseType)}";
            if (type is StructureType s)
                return "STRUCT(" + string.Join(",", s.LabelList.Select(m => $"{m.Name}:{TypeText(m.DataType)}:{m.AccessRight}")) + ")";
            return type.Type.ToString();
        }

        static string SystemLabelAndMemberAddresses(TemplateProject project)
        {
            var label = project.GlobalLabel.Single().Labels.Single(x => x.Name == "stEEE_Data");
            // GetXmlInstance exposes the parser object behind the label, where sysLabel and
            // structMemberAddress are held.
            var data = label.GetXmlInstance().addData.data;
            return data.sysLabel.relation + " " + data.sysLabel.attribute + " " + string.Join(" ", data.structMemberAddress.Select(x => x.name + "=" + x.address));
        }

        static IEnumerable<string> Programs(TemplateProject project)
        {
            // Gives one entry per task as resource/task/comment; a task without documentation ends
            // in a slash.
            return project.GetProgramSetting().SelectMany(p => p.Tasks.Select(t => p.Name + "/" + t.Name + "/" + t.Comment));
        }
    }
}
