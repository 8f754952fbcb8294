/*
 * Drives Gxw3Manager through whole-project jobs: converting template XML to a .gx3 project and
 * back, configuring a project for a unit of equipment, cleaning up labels and filling OPC tag
 * addresses. The inputs all come from Template. Units extracts its labels once per equipment for
 * V1 and V2 under unit U1, Templates names them in one EquipmentTemplate, and Configure passes
 * both to ConfigureProject. Results are read back either through Export, which converts the
 * written .gx3 to XML for text counts, or through the MSF controllers for CPU type, operation mode
 * and system labels. Each job returns an int, and 0 is asserted wherever a step must succeed.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace EZSocketDuo.Tests
{
    // Gxw3Manager's jobs and the IQwProject OPC overload, run against the host stand-in.
    public class Gxw3ManagerTests
    {
        /// <summary>
        /// Builds one variable whose settings sit in comment number 5; value, when given, becomes
        /// its initial value.
        /// </summary>
        static string Var(string name, string type, string comment5, string value = null)
        {
            return "<variable name=\"" + name + "\"><type>" + type + "</type>"
                + (value == null ? "" : "<initialValue><simpleValue value=\"" + value + "\"/></initialValue>")
                + "<addData><data name=\"comment\" handleUnknown=\"save\"><comments>"
                + "<comment number=\"5\"><x:html>" + comment5 + "</x:html></comment></comments></data></addData></variable>";
        }

        /// <summary>
        /// Declares the default PLCopen namespace and the x prefix that Var's x:html elements need
        /// in order to parse.
        /// </summary>
        const string Head = "<project xmlns=\"http://www.plcopen.org/xml/tc6_0201\" xmlns:x=\"http://www.w3.org/1999/xhtml\">";

        // An equipment template: a structure, a ladder program, the labels of one equipment and a
        // structure array the unit's equipment share.
        static readonly string Template = Head + "<types><dataTypes>"
            + "<dataType name=\"stValve\"><baseType><struct>" + Var("bOpen", "<BOOL/>", "") + Var("wPos", "<WORD/>", "") + "</struct></baseType></dataType>"
            + "</dataTypes><pous><pou name=\"P_UUU_EEE\" pouType=\"program\"><interface><localVars>" + Var("bWork", "<BOOL/>", "") + "</localVars></interface>"
            + "<body><ladder><leftPowerRail localId=\"1\"><position y=\"10\"/></leftPowerRail></ladder></body>"
            + "<addData><data><properties title=\"Valve\"/></data></addData></pou></pous></types>"
            + "<instances><configurations><configuration><globalVars name=\"GL_UUU\">"
            + Var("bEEE_Start", "<BOOL/>", "type=M,IO")
            + Var("stEEE_Valve", "<derived name=\"stValve\"/>", "type=M;subtype=M")
            + Var("aUUU_Items", "<array><dimension lower=\"0\" upper=\"0\"/><baseType><derived name=\"stValve\"/></baseType></array>", "type=M;subtype=M")
            + "</globalVars><globalVars name=\"GL_UUU\" constant=\"true\">" + Var("iEEE_Param", "<INT/>", "type=param", "1")
            + "</globalVars></configuration></configurations></instances></project>";

        /// <summary>
        /// Each equipment gets its own extraction from Template, and Index is the list count plus
        /// one, so V1 gets 1 and V2 gets 2.
        /// </summary>
        static List<Unit> Units()
        {
            var unit = new Unit { Name = "U1", EquipmentList = new List<Equipment>() };
            foreach (string name in new[] { "V1", "V2" })
            {
                // The extracted labels keep Template's EEE and UUU names, which the OPC test later
                // looks them up by.
                Assert.Equal(0, new GenericUtility().ExtractLabelGxw3(Template, out List<InterfaceLabel> interfaces, out List<ParameterLabel> parameters));
                unit.EquipmentList.Add(new Equipment { Name = name, Index = unit.EquipmentList.Count + 1, InterfaceList = interfaces, ParameterList = parameters });
            }
            return new List<Unit> { unit };
        }

        static List<EquipmentTemplate> Templates()
        {
            // MaxIndex 2 matches the two equipment names, and Xml is the same Template the labels
            // were extracted from.
            return new List<EquipmentTemplate> { new EquipmentTemplate { Name = "Valve", EquipmentNameList = new List<string> { "V1", "V2" }, MaxIndex = 2, Xml = Template } };
        }

        static IQwProject Configure(string root, string plcType, bool regenerate = false, string projectName = "Line")
        {
            // GetPath on this object locates the .gx3 file that Export and the other tests read.
            var project = new IQwProject { RootPath = root, WorkspaceName = "WS", ProjectName = projectName };
            // regenerate is passed through; the other arguments are the same in every test.
            Assert.Equal(0, new Gxw3Manager().ConfigureProject(project, Templates(), Units(), "Line 1", plcType, regenerate, "user", "password"));
            return project;
        }

        static string Export(IQwProject project)
        {
            // Reads the file at GetPath plus .gx3, so it must run after Configure has written it.
            Assert.Equal(0, new Gxw3Manager().ConvertGxw3ProjectToXml(project.GetPath() + ".gx3", "user", "password", out string xml));
            return xml;
        }

        static int Count(string xml, string text)
        {
            // Counts non-overlapping occurrences by the length removed. With xml "abab" and text
            // "ab", 4 minus 0 is 4, and 4 divided by 2 gives 2. text must be non-empty.
            return (xml.Length - xml.Replace(text, "").Length) / text.Length;
        }

        // The CPU type and operation mode the workspace service lists for a project.
        static string Cpu(IQwProject project)
        {
            // using disposes the controller even when an assertion throws before CloseWorkspace.
            using (var controller = new EZDuoMSFController(new EZDuoApplication(), 5888u))
            {
                Assert.Equal(0, controller.OpenWorkspace(project, out STOBJID workspace));
                Assert.Equal(0, controller.GetProjectListByID(workspace, 0xA005, out ST_MSF_SERVICEMGR_PROJECTINFO[] projects));
                // Single picks this project's entry by name from the workspace list and fails on
                // zero or several matches.
                ST_MSF_SERVICEMGR_PROJECTINFO info = projects.Single(x => x.ProjectName == project.ProjectName);
                Assert.Equal(0, controller.GetOperationMode(workspace, info.ProjectID, out uint mode));
                controller.CloseWorkspace(workspace);
                // Produces CPU/mode, for example R08/0 in the plain-CPU case.
                return info.CPUTypeName + "/" + mode;
            }
        }

        [Fact]
        public void ConvertXmlToGxw3Project_ThenBackToXml_GivesTheLabels()
        {
            string path = Path.Combine(TestEnv.NewFolder(), "Line.gx3");
            var manager = new Gxw3Manager();

            // Template goes to .gx3 and straight back to XML without ConfigureProject, so the
            // labels keep their EEE and UUU names.
            Assert.Equal(0, manager.ConvertXmlToGxw3Project(path, "user", "password", Template));
            Assert.Equal(0, manager.ConvertGxw3ProjectToXml(path, "user", "password", out string xml));

            Assert.Equal(0, new GenericUtility().ExtractLabelGxw3(xml, out List<InterfaceLabel> interfaces, out List<ParameterLabel> parameters));
            Assert.Equal(new[] { "bEEE_Start", "stEEE_Valve", "aUUU_Items" }, interfaces.Select(x => x.Name));
            // The constant list's initial value 1 survives the trip.
            Assert.Equal("iEEE_Param=1", parameters.Single().Name + "=" + parameters.Single().Value);
        }

        [Fact]
        public void ConvertJobs_RejectABadPathAndAMissingFile()
        {
            string folder = TestEnv.NewFolder();
            var manager = new Gxw3Manager();

            // A .gxw extension is expected to be refused with 4.
            Assert.Equal(4, manager.ConvertXmlToGxw3Project(Path.Combine(folder, "Line.gxw"), "user", "password", Template));
            // No Line.gx3 has been written in this folder, so reading it is expected to give 21.
            Assert.Equal(21, manager.ConvertGxw3ProjectToXml(Path.Combine(folder, "Line.gx3"), "user", "password", out _));
        }

        [Theory]
        [InlineData("R08", "R08/0")]
        [InlineData("R08P(Redundant)", "R08P/2")]
        public void ConfigureProject_BuildsTheProjectForAPlainAndARedundantCpu(string plcType, string cpu)
        {
            // plcType is passed unchanged; the redundant variant carries its suffix in the text.
            IQwProject project = Configure(TestEnv.NewFolder(), plcType);
            string xml = Export(project);

            // Each name must occur exactly once. The program and labels exist per equipment with
            // UUU and EEE replaced by U1 and V1 or V2, the structure type appears once though both
            // equipment use it, and aU1_Items appears once for the unit.
            foreach (string name in new[] { "pou name=\"P_U1_V1\"", "pou name=\"P_U1_V2\"", "dataType name=\"stValve\"", "\"bV1_Start\"", "\"stV2_Valve\"", "\"iV2_Param\"", "\"aU1_Items\"" })
            {
                Assert.Equal(1, Count(xml, name));
            }
            // The export must contain this exact text.
            Assert.Contains("[!!];", xml);
            // CPU and mode come from the workspace service, not from the exported XML; the
            // redundant type is expected to be listed as R08P with mode 2.
            Assert.Equal(cpu, Cpu(project));
        }

        [Fact]
        public void ConfigureProject_AgainReplacesTheGeneratedObjects_AndRefusesAnOpenProject()
        {
            string root = TestEnv.NewFolder();
            IQwProject project = Configure(root, "R08");

            // A second configure of the same root without regenerate still leaves one copy of each
            // generated POU and label.
            string again = Export(Configure(root, "R08"));
            // With regenerate set, the shared array label still appears only once.
            string regenerated = Export(Configure(root, "R08", true));

            Assert.Equal(1, Count(again, "pou name=\"P_U1_V1\""));
            Assert.Equal(1, Count(again, "\"bV2_Start\""));
            Assert.Equal(1, Count(regenerated, "\"aU1_Items\""));
            using (var controller = new EZDuoGXW3ApplicationController(new EZDuoApplication()))
            {
                // Opening the project hidden keeps it open during the next ConfigureProject call.
                Assert.Equal(0, controller.OpenProject(project, EZDuoGXW3ApplicationController.GXW3CallMode.Hide, out byte[] callID, out _));
                // ConfigureProject on an open project is expected to return 44 instead of 0.
                Assert.Equal(44, new Gxw3Manager().ConfigureProject(project, Templates(), Units(), "Line 1", "R08", false, "user", "password"));
                // Closes only the hidden instance this test opened.
                controller.CloseProject(callID, EZDuoGXW3ApplicationController.GXW3CloseOption.OnlyHidden);
            }
        }

        [Fact]
        public void CleanupLabels_DropsTheLabelsOfARemovedProject()
        {
            string root = TestEnv.NewFolder();
            IQwProject project = Configure(root, "R08");
            // Deletes the project file so that CleanupLabels meets labels whose project is gone.
            File.Delete(project.GetPath() + ".gx3");

            // Works on the whole workspace, given by root and name, not on a single project.
            Assert.Equal(0, new Gxw3Manager().CleanupLabels(new IQwWorkspace { RootPath = root, WorkspaceName = "WS" }));

            using (var controller = new EZDuoMSFSystemLabelController(new EZDuoApplication(), 5888u))
            {
                Assert.Equal(0, controller.OpenMMS(project, out int instance, out int projID));
                Assert.Equal(0, controller.GetAllSystemLabels(instance, out ST_MSF_SYSTEMLBL_SL_INFO[] labels));
                controller.CloseMMS(instance, 5888u);
                // A projID of 0 and an empty list are what the test expects once cleanup has run.
                Assert.Equal(0, projID);
                Assert.Empty(labels);
            }
        }

        [Fact]
        public void GetOpcTagAddresses_FillsTheUnitsLabels()
        {
            IQwProject project = Configure(TestEnv.NewFolder(), "R08");
            List<Unit> units = Units();

            // Fills the Address fields of the units' labels in place; units is a new set, not the
            // one Configure used.
            Assert.Equal(0, new OpcManager().GetOpcTagAddresses(project, units));

            // The second equipment, V2; its labels keep Template's names.
            List<InterfaceLabel> v2 = units[0].EquipmentList[1].InterfaceList;
            // Expected addresses for V2 are M4 for the start bit, M5 and D3 for its structure
            // members, and M3 and D2 for the shared array's structure members.
            Assert.Equal("M4", v2.Single(x => x.Name == "bEEE_Start").Address);
            Assert.Equal(new[] { "M5", "D3" }, ((StructureType)v2.Single(x => x.Name == "stEEE_Valve").DataType).LabelList.Select(x => x.Address));
            Assert.Equal(new[] { "M3", "D2" }, ((StructureType)((ArrayType)v2.Single(x => x.Name == "aUUU_Items").DataType).BaseType).LabelList.Select(x => x.Address));
        }
    }
}
