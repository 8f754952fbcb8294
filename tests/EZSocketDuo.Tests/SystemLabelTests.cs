/*
 * Tests OPC tag address lookup and system label cleanup on projects built with the
 * Gxw2ManagerTests helpers. GetOpcTagAddresses fills the Address of each interface label, or of
 * each member for structure and array-of-structure labels. For an unknown project it leaves the
 * addresses empty, and for a relative root it returns 4. CleanupLabels on a project whose folder
 * was deleted should leave only the other project's labels in the store. StoredLabels reads those
 * labels back through the label controller.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace EZSocketDuo.Tests
{
    // The system labels a configured workspace project leaves: OPC tag addresses and their cleanup.
    public class SystemLabelTests
    {
        /// <summary>
        /// Searches only the first unit. Single fails the test if the equipment or label name is
        /// missing or repeated.
        /// </summary>
        static InterfaceLabel Label(List<Unit> units, string equipment, string name)
        {
            return units[0].EquipmentList.Single(x => x.Name == equipment).InterfaceList.Single(x => x.Name == name);
        }

        static string[] Members(InterfaceLabel label)
        {
            // A structure label holds its members directly, while an array label holds them in its
            // base type. Any other data type makes the cast throw.
            var type = label.DataType as StructureType ?? (StructureType)((ArrayType)label.DataType).BaseType;
            return type.LabelList.Select(x => x.Address).ToArray();
        }

        // The labels of a workspace's store and the projects they belong to.
        static Dictionary<string, string> StoredLabels(Gxw2Workspace workspace)
        {
            using (var controller = new EZDuoMSFSystemLabelController(new EZDuoApplication(), 2304))
            {
                Assert.Equal(0, controller.OpenMMS(workspace, out int instance));
                Assert.Equal(0, controller.GetProjects(instance, out ST_MSF_SYSTEMLBL_PR_INFO[] projects));
                Assert.Equal(0, controller.GetAllSystemLabels(instance, out ST_MSF_SYSTEMLBL_SL_INFO[] labels));
                // Closes the opened instance before the using block disposes the controller.
                controller.CloseMMS(instance, 2304);
                // Joins each label to its project by ProjectID. ToDictionary throws if two stored
                // labels share a name.
                return labels.ToDictionary(x => x.LabelName, x => projects.FirstOrDefault(p => p.ProjectID == x.ProjectID).ProjectName);
            }
        }

        [Fact]
        public void GetOpcTagAddresses_GivesEachInterfaceLabelItsDevices()
        {
            Gxw2Project project = Gxw2ManagerTests.Configure(TestEnv.NewFolder(), "Line");
            List<Unit> units = Gxw2ManagerTests.Units(Gxw2ManagerTests.Template, "V1", "V2");

            Assert.Equal(0, new OpcManager().GetOpcTagAddresses(project, units));

            // Addresses rise across equipment: V1 takes M0 for its start bit and M1 and D0 for its
            // valve members, and V2's start bit lands on M4.
            Assert.Equal("M0", Label(units, "V1", "bEEE_Start").Address);
            Assert.Equal(new[] { "M1", "D0" }, Members(Label(units, "V1", "stEEE_Valve")));
            Assert.Equal("M4", Label(units, "V2", "bEEE_Start").Address);
            // For an array label, the members of its base structure carry the addresses.
            Assert.Equal(new[] { "M3", "D2" }, Members(Label(units, "V2", "aUUU_Items")));
        }

        [Fact]
        public void GetOpcTagAddresses_LeavesAnUnknownProjectAloneAndRefusesAnInvalidOne()
        {
            string root = TestEnv.NewFolder();
            Gxw2ManagerTests.Configure(root, "Line");
            List<Unit> units = Gxw2ManagerTests.Units(Gxw2ManagerTests.Template, "V1", "V2");
            var manager = new OpcManager();

            // The project name "Other" was never configured, so the call succeeds and assigns
            // nothing, which the next line checks.
            Assert.Equal(0, manager.GetOpcTagAddresses(new Gxw2Project { RootPath = root, WorkspaceName = "WS", ProjectName = "Other" }, units));
            Assert.All(units[0].EquipmentList.SelectMany(x => x.InterfaceList), x => Assert.Empty(x.Address));
            Assert.Equal(4, manager.GetOpcTagAddresses(new Gxw2Project { RootPath = "relative", WorkspaceName = "WS", ProjectName = "Line" }, units));
        }

        [Fact]
        public void CleanupLabels_DropsTheLabelsOfARemovedProjectOnly()
        {
            string root = TestEnv.NewFolder();
            Gxw2Project line = Gxw2ManagerTests.Configure(root, "Line");
            Gxw2ManagerTests.Configure(root, "Other", false, "U2", "W1", "W2");
            // Deleting only Line's folder leaves its stored labels without a project while Other
            // stays intact.
            Directory.Delete(line.GetPath(), true);

            Assert.Equal(0, new Gxw2Manager().CleanupLabels(line));

            Dictionary<string, string> labels = StoredLabels(line);
            // The expected survivors are exactly the labels built for Other's units U2, W1 and W2.
            Assert.Equal(new[] { "aU2_Items", "bW1_Start", "bW2_Start", "stW1_Valve", "stW2_Valve" }, labels.Keys.OrderBy(x => x));
            Assert.All(labels.Values, x => Assert.Equal("Other", x));
        }
    }
}
