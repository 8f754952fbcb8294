/*
 * Builds one GXW3 project XML string and drives TemplateProjectGxw3 over it. Labels are extracted
 * from global and local lists, project data is edited in place, and the output of GetXmlString is
 * loaded again to check what was written. Label settings sit in comment number 5 of each variable
 * and its text comment in number 1. Sample covers a plain alias and a structure type, a program
 * with plain and constant locals, and global labels that extraction either keeps or drops.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace EZSocketDuo.Tests
{
    // GXW3 project XML through TemplateProjectGxw3: label extraction (attributes in Comment5),
    // array and structure types, and the GetXmlString / LoadXml round trip.
    public class Gxw3XmlTests
    {
        /// <summary>
        /// A null comment5 omits the whole comment data; otherwise comment 1 is always C1. address
        /// and more are optional, and more is appended inside addData after the comments.
        /// </summary>
        private static string Var(string name, string type, string comment5, string value = null,
            string address = null, string more = "")
        {
            return "<variable name=\"" + name + "\"" + (address == null ? "" : " address=\"" + address + "\"") + ">"
                + "<type>" + type + "</type>"
                + (value == null ? "" : "<initialValue><simpleValue value=\"" + value + "\"/></initialValue>")
                + "<addData>" + (comment5 == null ? "" : "<data name=\"comment\" handleUnknown=\"save\"><comments>"
                + "<comment number=\"1\"><x:html>C1</x:html></comment>"
                + "<comment number=\"5\"><x:html>" + comment5 + "</x:html></comment></comments></data>")
                + more + "</addData></variable>";
        }

        /// <summary>
        /// Starts with a utf-16 XML declaration that the round trip must keep. ST_Motor's members
        /// are declared Speed then Run but carry lineNumber 2 and 1 inside exclude data. EEE_Grid
        /// with two dimensions, EEE_Timer and the sized EEE_Table parameter are expected to be left
        /// out of the extracted lists.
        /// </summary>
        internal static readonly string Sample =
            "<?xml version=\"1.0\" encoding=\"utf-16\"?>"
            + "<project xmlns=\"http://www.plcopen.org/xml/tc6_0201\" xmlns:x=\"http://www.w3.org/1999/xhtml\"><types><dataTypes>"
            + "<dataType name=\"E_Alias\"><baseType><INT/></baseType></dataType>"
            + "<dataType name=\"ST_Motor\"><baseType><struct>"
            + Var("Speed", "<INT/>", null, more: "<data name=\"exclude\" handleUnknown=\"implementation\"><lineNumber number=\"2\"/></data>")
            + Var("Run", "<BOOL/>", null, more: "<data name=\"exclude\" handleUnknown=\"implementation\"><lineNumber number=\"1\"/></data>")
            + "</struct></baseType></dataType></dataTypes><pous>"
            + "<pou name=\"MAIN\" pouType=\"program\"><interface>"
            + "<localVars>" + Var("LocalA", "<INT/>", null) + "</localVars>"
            + "<localVars constant=\"true\">" + Var("LocalParam", "<DINT/>", "type=param;name=LocalParamReal", "100") + "</localVars>"
            + "</interface><body><ladder><leftPowerRail localId=\"1\"><position y=\"10\"/></leftPowerRail></ladder></body>"
            + "<addData><data><properties title=\"Main\"/></data></addData></pou></pous></types>"
            + "<instances><configurations><configuration><globalVars name=\"EEE_Labels\">"
            + Var("EEE_Start", "<BOOL/>", "type=M,IO;attr=RW;name=Start", address: "X0",
                more: "<data name=\"systemLabel\" handleUnknown=\"discard\"><systemLabel relation=\"Disclosed\" attribute=\"Global\"/></data>")
            + Var("EEE_Motor", "<derived name=\"ST_Motor\"/>", "type=M;subtype=,IO;attr=R,RW")
            + Var("EEE_Data", "<array><dimension lower=\"0\" upper=\"0\"/><baseType><INT/></baseType></array>", "type=M")
            + Var("EEE_Grid", "<array><dimension lower=\"0\" upper=\"1\"/><dimension lower=\"0\" upper=\"1\"/><baseType><INT/></baseType></array>", "type=M")
            + Var("EEE_Timer", "<derived name=\"TIMER\"/>", "type=M")
            + "</globalVars><globalVars name=\"EEE_Labels\" constant=\"true\">"
            + Var("EEE_Param", "<INT/>", "type=param;name=Param", "10")
            + Var("EEE_Table", "<array><dimension lower=\"0\" upper=\"3\"/><baseType><INT/></baseType></array>", "type=param")
            + "</globalVars></configuration></configurations></instances></project>";

        /// <summary>
        /// Each call parses the text into a new TemplateProjectGxw3.
        /// </summary>
        private static TemplateProjectGxw3 Load(string xml)
        {
            var project = new TemplateProjectGxw3();
            project.LoadXml(xml);
            return project;
        }

        private static void Extract(TemplateProjectGxw3 project, out List<InterfaceLabel> ifs, out List<ParameterLabel> prms)
        {
            project.ExtractLabelsFromGlobalList(out ifs, out prms);
        }

        [Fact]
        public void SortsLabelsIntoInterfaceAndParameterLabelsByTypeAndComment5()
        {
            Extract(Load(Sample), out var ifs, out var prms);

            // Order follows the XML; EEE_Grid and EEE_Timer are not interface labels.
            Assert.Equal(new[] { "EEE_Start", "EEE_Motor", "EEE_Data" }, ifs.Select(x => x.Name));
            var start = ifs[0];
            // The settings type=M,IO;attr=RW;name=Start give Bit, 3, ReadWrite and Start; the list
            // name is the globalVars name and the comment is comment 1, C1.
            Assert.Equal((LabelTypes.Bit, 3, TagAccessRights.ReadWrite, "Start", "EEE_Labels", "C1"),
                (start.DataType.Type, start.InterfaceType, start.AccessRight, start.RealName, start.LabelListName, start.Comment));

            // Only EEE_Param is expected; the sized EEE_Table array in the constant list is not a
            // parameter.
            var param = Assert.Single(prms);
            Assert.Equal(("EEE_Param", LabelTypes.Int2, "10", 4, "Param"),
                (param.Name, param.DataType.Type, param.Value, param.InterfaceType, param.RealName));

            // LocalA in the non-constant localVars is skipped; LocalParam's DINT is expected as
            // Int4, and its name setting becomes RealName.
            Load(Sample).ExtractLabelsFromLocalList(out var locals);
            var local = Assert.Single(locals);
            Assert.Equal(("LocalParam", "MAIN", LabelTypes.Int4, "100", 4, "LocalParamReal"),
                (local.Name, local.LabelListName, local.DataType.Type, local.Value, local.InterfaceType, local.RealName));
        }

        [Fact]
        public void ReadsStructureMembersInLineOrderAndSizesUndefinedArrays()
        {
            var project = Load(Sample);
            Extract(project, out var ifs, out _);

            // ifs[1] is EEE_Motor.
            var motor = Assert.IsType<StructureType>(ifs[1].DataType);
            // Run (lineNumber 1) comes before Speed (lineNumber 2).
            Assert.Equal(new[] { "Run", "Speed" }, motor.LabelList.Select(x => x.Name));
            Assert.Equal(new[] { LabelTypes.Bit, LabelTypes.Int2 }, motor.LabelList.Select(x => x.DataType.Type).ToArray());
            // subtype=,IO and attr=R,RW are split at the comma and matched to members in line
            // order: Run takes the empty subtype and R, and Speed takes IO and RW.
            Assert.Equal(new[] { 1, 3 }, motor.LabelList.Select(x => x.InterfaceType).ToArray());
            Assert.Equal(new[] { TagAccessRights.Read, TagAccessRights.ReadWrite }, motor.LabelList.Select(x => x.AccessRight).ToArray());
            // The structure label itself, with type=M, is expected to be 1.
            Assert.Equal(1, ifs[1].InterfaceType);

            var data = Assert.IsType<ArrayType>(ifs[2].DataType);
            Assert.Equal((0, 0, LabelTypes.Int2), (data.Lower, data.Upper, data.BaseType.Type));
            // The EEE part becomes <#Equip#> and an index placeholder is appended, as for the Gxw2
            // unsized array.
            Assert.Equal("<#Equip#>_Data[<#Index#>]", ifs[2].CompiledName);

            // Gives the 0..0 array the range 1..5, which is checked after writing and reloading.
            project.SetUndefinedArrayRange(1, 5);
            Extract(Load(project.GetXmlString()), out ifs, out _);
            data = Assert.IsType<ArrayType>(ifs[2].DataType);
            Assert.Equal((1, 5), (data.Lower, data.Upper));
        }

        [Fact]
        public void RoundTripKeepsLabelDataAndEditsAndDropsOnlyDeletedStructures()
        {
            var project = Load(Sample);
            Extract(project, out var ifs, out var prms);
            // Edits go on the extracted objects and UpdateLabel writes them into the project; only
            // the first interface label is passed back.
            prms[0].Value = "42";
            ifs[0].Comment = "edited";
            project.UpdateLabel(prms);
            project.UpdateLabel(ifs.Take(1).ToList());
            // StructData holds only ST_Motor, so flagging it and calling ExtractStructDelete
            // removes that one structure while E_Alias stays.
            project.StructData.Single().DeleteFlg = true;
            project.ExtractStructDelete();

            string xml = project.GetXmlString();
            // The XML declaration, the address attribute and the systemLabel data must all be
            // written back.
            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-16\"?>", xml);
            Assert.Contains("address=\"X0\"", xml);
            Assert.Contains("<systemLabel relation=\"Disclosed\" attribute=\"Global\"", xml);
            Assert.Contains("<dataType name=\"E_Alias\">", xml);
            // Matching the closing quote and bracket targets the dataType element and not
            // EEE_Motor's derived reference, which ends in a slash.
            Assert.DoesNotContain("ST_Motor\">", xml);

            var reloaded = Load(xml);
            Extract(reloaded, out var ifs2, out var prms2);
            // The edited value and comment survive, and the settings from comment 5 are unchanged.
            Assert.Equal(("42", "Param", 4), (prms2[0].Value, prms2[0].RealName, prms2[0].InterfaceType));
            Assert.Equal(("edited", "Start", 3, TagAccessRights.ReadWrite),
                (ifs2[0].Comment, ifs2[0].RealName, ifs2[0].InterfaceType, ifs2[0].AccessRight));
            Assert.Empty(reloaded.StructData);
            // Writing the reloaded project gives exactly the same text.
            Assert.Equal(xml, reloaded.GetXmlString());
        }

        [Fact]
        public void ClearingAStructureComment_ClearsItInTheXml()
        {
            // Adds a documentation element to ST_Motor so that the structure has a comment to
            // clear.
            var project = Load(Sample.Replace("</struct></baseType>", "</struct></baseType><documentation><x:html>Motor</x:html></documentation>"));
            Assert.Equal("Motor", project.StructData.Single().Comment);

            project.StructData.Single().Comment = "";

            // An empty comment must come back empty, not as Motor.
            Assert.Equal("", Load(project.GetXmlString()).StructData.Single().Comment);
        }

        [Fact]
        public void MargingLabelsIntoAConfigurationWithoutGlobalLabels_WritesTheMergedList()
        {
            var list = Load(Sample).GlobalLabel.Single();
            // A new configuration has no global label list for Marge to merge into.
            var config = new Gxw3XmlParser.projectInstancesConfiguration();

            // The incoming list differs only by EEE_Stop replacing EEE_Start.
            list.Marge(config, Load(Sample.Replace("EEE_Start", "EEE_Stop")).GlobalLabel.Single());

            Assert.Contains(config.globalVars.SelectMany(x => x.variable), v => v.name == "EEE_Stop");
        }
    }
}
