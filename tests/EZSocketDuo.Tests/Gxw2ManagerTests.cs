/*
 * Exercises Gxw2Manager's conversion and configuration jobs against an EZDuoApplication that keeps
 * each project as an XML file on disk. Helpers build units from a template by extracting its
 * labels once per equipment, configure a workspace project with one unit of two valves, and export
 * a project back to XML so results can be checked as text counts or label names. A project held
 * open through a separate EZDuoProjectController represents another job holding it, and the jobs
 * then return 44. Open sessions are shared by the whole process, so each test closes the session
 * it opened.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace EZSocketDuo.Tests
{
    // Gxw2Manager's jobs, run against the host stand-in.
    public class Gxw2ManagerTests
    {
        /// <summary>
        /// Namespace attribute for the xhtml remark and body elements in the XML strings below.
        /// </summary>
        const string X = "xmlns=\"http://www.w3.org/1999/xhtml\"";
        /// <summary>
        /// Opening tag used by every project XML here, in the PLCopen TC6 namespace.
        /// </summary>
        const string Head = "<project xmlns=\"http://www.plcopen.org/xml/tc6_0201\">";

        // Two global labels, one of them a parameter.
        const string Xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + Head + "<types><dataTypes/><pous/></types>" +
            "<instances><configurations><configuration><globalVars name=\"GL\" constant=\"false\" retain=\"false\">" +
            "<variable name=\"bStart\"><type><BOOL/></type><addData><data handleUnknown=\"implementation\"><remark><xhtml " + X + ">type=M,IO</xhtml></remark></data></addData></variable>" +
            "</globalVars><globalVars name=\"GL\" constant=\"true\" retain=\"false\">" +
            "<variable name=\"iSpeed\"><type><INT/></type><initialValue><simpleValue value=\"7\"/></initialValue></variable>" +
            "</globalVars></configuration></configurations></instances></project>";

        // An equipment template: a structure, a program, the labels of one equipment (a bit, a
        // structure and a parameter) and a structure array the unit's equipment share.
        internal const string Template = Head + "<types><dataTypes>" +
            "<dataType name=\"stValve\"><baseType><struct>" +
            "<variable name=\"bOpen\"><type><BOOL/></type></variable><variable name=\"wPos\"><type><WORD/></type></variable>" +
            "</struct></baseType></dataType></dataTypes><pous>" +
            "<pou name=\"P_UUU_EEE\" pouType=\"program\"><interface><localVars constant=\"false\" retain=\"false\"><variable name=\"bWork\"><type><BOOL/></type></variable></localVars></interface>" +
            "<body><ST><xhtml " + X + ">bWork := bEEE_Start;</xhtml></ST></body></pou></pous></types>" +
            "<instances><configurations><configuration><globalVars name=\"GL_UUU\" constant=\"false\" retain=\"false\">" +
            "<variable name=\"bEEE_Start\"><type><BOOL/></type><addData><data handleUnknown=\"implementation\"><remark><xhtml " + X + ">type=M,IO</xhtml></remark></data></addData></variable>" +
            "<variable name=\"stEEE_Valve\"><type><derived name=\"stValve\"/></type><addData><data handleUnknown=\"implementation\"><remark><xhtml " + X + ">type=M;subtype=M</xhtml></remark></data></addData></variable>" +
            "<variable name=\"aUUU_Items\"><type><array><dimension lower=\"0\" upper=\"0\"/><baseType><derived name=\"stValve\"/></baseType></array></type><addData><data handleUnknown=\"implementation\"><remark><xhtml " + X + ">type=M;subtype=M</xhtml></remark></data></addData></variable>" +
            "</globalVars><globalVars name=\"GL_UUU\" constant=\"true\" retain=\"false\">" +
            "<variable name=\"iEEE_Param\"><type><INT/></type><initialValue><simpleValue value=\"1\"/></initialValue></variable>" +
            "</globalVars></configuration></configurations></instances></project>";

        // A program of the user's own, not generated.
        const string UserProgram = Head + "<types><dataTypes/><pous><pou name=\"P_User\" pouType=\"program\"><interface/>" +
            "<body><ST><xhtml " + X + ">;</xhtml></ST></body></pou></pous></types></project>";

        /// <summary>
        /// Shortcut that names the single unit U1.
        /// </summary>
        internal static List<Unit> Units(string template, params string[] equipment)
        {
            return Units(template, "U1", equipment);
        }

        /// <summary>
        /// Each equipment gets freshly extracted label lists, so no two equipment share list
        /// objects, and equipment indexes start at 1.
        /// </summary>
        internal static List<Unit> Units(string template, string unitName, string[] equipment)
        {
            var unit = new Unit { Name = unitName, EquipmentList = new List<Equipment>() };
            for (int i = 0; i < equipment.Length; i++)
            {
                Assert.Equal(0, new GenericUtility().ExtractLabel(template, out List<InterfaceLabel> interfaces, out List<ParameterLabel> parameters));
                unit.EquipmentList.Add(new Equipment { Name = equipment[i], Index = i + 1, InterfaceList = interfaces, ParameterList = parameters });
            }
            return new List<Unit> { unit };
        }

        /// <summary>
        /// A single template named Valve with a MaxIndex of 2, listing the given equipment names.
        /// </summary>
        internal static List<EquipmentTemplate> Templates(string template, params string[] equipment)
        {
            return new List<EquipmentTemplate> { new EquipmentTemplate { Name = "Valve", EquipmentNameList = equipment.ToList(), MaxIndex = 2, Xml = template } };
        }

        // Configures a workspace project with one unit of two valves.
        internal static Gxw2Project Configure(string root, string projectName, bool regenerate = false, string unit = "U1", string valve1 = "V1", string valve2 = "V2")
        {
            var project = new Gxw2Project { RootPath = root, WorkspaceName = "WS", ProjectName = projectName };
            // The same names are used for the template's equipment list and for the unit's
            // equipment, so every equipment in the unit matches the template.
            Assert.Equal(0, new Gxw2Manager().ConfigureProject(project, Templates(Template, valve1, valve2), Units(Template, unit, new[] { valve1, valve2 }), "Line 1", "Q03UDE", regenerate));
            return project;
        }

        /// <summary>
        /// Reads project.gxw under the project's path back out as project XML.
        /// </summary>
        static string Export(Gxw2Project project)
        {
            Assert.Equal(0, new Gxw2Manager().ConvertGxw2ProjectToXml(Path.Combine(project.GetPath(), "project.gxw"), out string xml));
            return xml;
        }

        /// <summary>
        /// Counts non-overlapping occurrences as the removed length divided by the text length; for
        /// example, "ab" in "abxab" gives (5 - 1) / 2 = 2.
        /// </summary>
        static int Count(string xml, string text)
        {
            return (xml.Length - xml.Replace(text, "").Length) / text.Length;
        }

        // Opens a project through the library's controller, as another job would hold it.
        internal static byte[] Open(EZDuoProjectController controller, string path)
        {
            // Opens in Hide mode; the callID returned identifies the session and must be passed
            // back to CloseProject.
            Assert.Equal(0, controller.OpenProject(path, EZDuoProjectController.GXW2CallMode.Hide, out byte[] callID, out _));
            return callID;
        }

        /// <summary>
        /// Lists interface names, then parameters as name=value, so the whole result compares as
        /// one sequence.
        /// </summary>
        static List<string> LabelNames(string xml)
        {
            Assert.Equal(0, new GenericUtility().ExtractLabel(xml, out List<InterfaceLabel> interfaces, out List<ParameterLabel> parameters));
            return interfaces.Select(x => x.Name).Concat(parameters.Select(x => x.Name + "=" + x.Value)).ToList();
        }

        [Fact]
        public void ConvertXmlToGxw2Project_ThenBackToXml_GivesTheLabels()
        {
            string path = Path.Combine(TestEnv.NewFolder(), "Line.gxw");
            var manager = new Gxw2Manager();

            // Round trip through a .gxw file: bStart comes back as an interface, and iSpeed, from
            // the constant globalVars list, comes back as a parameter with value 7.
            Assert.Equal(0, manager.ConvertXmlToGxw2Project(path, Xml));
            Assert.Equal(0, manager.ConvertGxw2ProjectToXml(path, out string xml));

            Assert.Equal(new[] { "bStart", "iSpeed=7" }, LabelNames(xml));
        }

        [Fact]
        public void ConvertXmlToGxw2Project_OnAnExistingFile_KeepsItsPlcType()
        {
            string path = Path.Combine(TestEnv.NewFolder(), "Line.gxw");
            var manager = new Gxw2Manager();
            Assert.Equal(0, manager.ConvertXmlToGxw2Project(path, Xml));
            using (var controller = new EZDuoProjectController(new EZDuoApplication()))
            {
                byte[] callID = Open(controller, path);
                // The PLC type is changed and then saved on close with HiddenOrSaveY, so the
                // import below has a stored type it must keep.
                Assert.Equal(0, controller.ChangePlcType(callID, "Q03UDE"));
                Assert.Equal(0, controller.CloseProject(callID, EZDuoProjectController.GXW2CloseOption.HiddenOrSaveY));
            }

            // Converting into the existing file again imports the XML without resetting the PLC
            // type saved above.
            Assert.Equal(0, manager.ConvertXmlToGxw2Project(path, Xml));

            using (var controller = new EZDuoProjectController(new EZDuoApplication()))
            {
                byte[] callID = Open(controller, path);
                Assert.Equal(0, controller.GetPlcType(callID, out string plcType));
                // The session is closed before the assertion, so a failure cannot leave it
                // registered for other tests.
                controller.CloseProject(callID, EZDuoProjectController.GXW2CloseOption.OnlyHidden);
                Assert.Equal("Q03UDE", plcType);
            }
        }

        [Fact]
        public void ConvertJobs_RejectBadArgumentsMissingAndOpenProjects()
        {
            string folder = TestEnv.NewFolder();
            string path = Path.Combine(folder, "Line.gxw");
            var manager = new Gxw2Manager();

            // A target not named .gxw gives 4, whitespace-only XML gives 5, and exporting a file
            // that does not exist gives 21.
            Assert.Equal(4, manager.ConvertXmlToGxw2Project(Path.Combine(folder, "Line.xml"), Xml));
            Assert.Equal(5, manager.ConvertXmlToGxw2Project(path, " "));
            Assert.Equal(21, manager.ConvertGxw2ProjectToXml(path, out _));

            Assert.Equal(0, manager.ConvertXmlToGxw2Project(path, Xml));
            using (var controller = new EZDuoProjectController(new EZDuoApplication()))
            {
                byte[] callID = Open(controller, path);
                // While the controller holds the project open, both conversion directions return
                // 44.
                Assert.Equal(44, manager.ConvertXmlToGxw2Project(path, Xml));
                Assert.Equal(44, manager.ConvertGxw2ProjectToXml(path, out _));
                controller.CloseProject(callID, EZDuoProjectController.GXW2CloseOption.OnlyHidden);
            }
        }

        [Fact]
        public void ConfigureProject_BuildsTheWorkspaceProjectFromTheTemplates()
        {
            string xml = Export(Configure(TestEnv.NewFolder(), "Line"));

            // Each generated name appears exactly once: one program per valve with UUU and EEE
            // replaced, the shared stValve type, each valve's labels, and the unit's single array
            // aU1_Items.
            foreach (string name in new[] { "pou name=\"P_U1_V1\"", "pou name=\"P_U1_V2\"", "dataType name=\"stValve\"", "\"bV1_Start\"", "\"stV2_Valve\"", "\"iV2_Param\"", "\"aU1_Items\"" })
            {
                Assert.Equal(1, Count(xml, name));
            }
            // No EEE placeholder is left anywhere in the output.
            Assert.DoesNotContain("EEE", xml);
            // The shared array, declared with bounds 0 to 0 in the template, is widened to 1 to 2
            // for the two valves.
            Assert.Contains("<dimension lower=\"1\" upper=\"2\" />", xml);
            Assert.Contains("[!!];", xml);
        }

        [Fact]
        public void ConfigureProject_AgainReplacesTheGeneratedObjectsAndKeepsTheUsers()
        {
            string root = TestEnv.NewFolder();
            Gxw2Project project = Configure(root, "Line");
            string userXml = Path.Combine(root, "user.xml");
            // A user program that no template generates is imported into the configured project
            // and saved on close.
            File.WriteAllText(userXml, UserProgram);
            using (var controller = new EZDuoProjectController(new EZDuoApplication()))
            {
                byte[] callID = Open(controller, project.GetPath());
                Assert.Equal(0, controller.ImportXml(callID, userXml));
                Assert.Equal(0, controller.CloseProject(callID, EZDuoProjectController.GXW2CloseOption.HiddenOrSaveY));
            }

            // Configuring again, without and then with regenerate, must leave a single copy of
            // each generated object; without regenerate, the imported P_User program also
            // survives.
            string again = Export(Configure(root, "Line"));
            string regenerated = Export(Configure(root, "Line", true));

            Assert.Equal(1, Count(again, "name=\"P_U1_V1\""));
            Assert.Equal(1, Count(again, "name=\"bV2_Start\""));
            Assert.Contains("name=\"P_User\"", again);
            Assert.Equal(1, Count(regenerated, "name=\"P_U1_V1\""));
            Assert.Equal(1, Count(regenerated, "name=\"aU1_Items\""));
        }

        [Fact]
        public void ConfigureProject_RefusesAnOpenProjectAnUnknownCpuAndNoTemplates()
        {
            string root = TestEnv.NewFolder();
            Gxw2Project project = Configure(root, "Line");
            var manager = new Gxw2Manager();

            // A new project with the CPU type Q99 is refused with 24.
            Assert.Equal(24, manager.ConfigureProject(new Gxw2Project { RootPath = root, WorkspaceName = "WS", ProjectName = "Other" }, Templates(Template, "V1", "V2"), Units(Template, "V1", "V2"), "", "Q99", false));
            // An empty template list is refused with 5.
            Assert.Equal(5, manager.ConfigureProject(project, new List<EquipmentTemplate>(), Units(Template, "V1"), "", "Q03UDE", false));
            using (var controller = new EZDuoProjectController(new EZDuoApplication()))
            {
                byte[] callID = Open(controller, project.GetPath());
                // While the project is held open elsewhere the job returns 44, and the session is
                // then closed by its holder.
                Assert.Equal(44, manager.ConfigureProject(project, Templates(Template, "V1", "V2"), Units(Template, "V1", "V2"), "", "Q03UDE", false));
                controller.CloseProject(callID, EZDuoProjectController.GXW2CloseOption.OnlyHidden);
            }
        }
    }
}
