/*
 * Exercises CreateMxOpcServerSetting, which returns a status code and passes the settings text
 * out. On success it returns 0 and a text with a parameter block naming the workspace's full path
 * and this machine, then one channel row per cell. A null cell list gives 5 with null text. A null
 * or relative workspace gives 4, and a null server name gives 6.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace EZSocketDuo.Tests
{
    public class OpcManagerTests
    {
        /// <summary>
        /// Adds a trailing newline so the expected text matches output whose every row ends with
        /// one.
        /// </summary>
        static string Lines(params string[] lines)
        {
            return string.Join(Environment.NewLine, lines) + Environment.NewLine;
        }

        [Fact]
        public void CreateMxOpcServerSetting_NamesTheWorkspacePath_AndWritesOneChannelRowPerCell()
        {
            string root = TestEnv.NewFolder();
            var opc = new OpcManager();

            Assert.Equal(0, opc.CreateMxOpcServerSetting(new Gxw2Workspace { RootPath = root, WorkspaceName = "WS" },
                new List<string> { "Cell1", null, "Cell2" }, "OPC1", out string text));
            Assert.Equal(Lines("#MXChange_Params;", "\"ParamName\",\"ParamVal\"", "\"MXCenabled\",\"Y2\"",
                "\"DatabaseName\",\"" + Path.Combine(root, "WS") + "\"", "\"ServerName\",\"" + Environment.MachineName + "\"",
                "\"ServerAddr\",\"\"", "", "#MX_Channel_Devices;", "\"Name\",\"Description\",\"PRM_SetupName\"",
                "\"Cell1\",\"\",\"__WIZARD\"", "\"\",\"\",\"__WIZARD\"", "\"Cell2\",\"\",\"__WIZARD\"", ""), text);

            // An IQwWorkspace with the same root and name fields gives the same layout.
            var workspace3 = new IQwWorkspace { RootPath = root, WorkspaceName = "WS3" };
            Assert.Equal(0, opc.CreateMxOpcServerSetting(workspace3, new List<string> { "Cell3" }, "OPC1", out text));
            Assert.Contains(Lines("\"DatabaseName\",\"" + Path.Combine(root, "WS3") + "\""), text);
            Assert.EndsWith(Lines("\"Name\",\"Description\",\"PRM_SetupName\"", "\"Cell3\",\"\",\"__WIZARD\"", ""), text);
            Assert.Equal(5, opc.CreateMxOpcServerSetting(workspace3, null, "OPC1", out text));
            Assert.Null(text);
        }

        [Fact]
        public void CreateMxOpcServerSetting_RejectsAMissingOrRelativeWorkspaceWith4_AndANullServerNameWith6()
        {
            var opc = new OpcManager();
            var cells = new List<string> { "Cell1" };

            // The cast picks the IQwWorkspace overload for the null argument.
            Assert.Equal(4, opc.CreateMxOpcServerSetting((IQwWorkspace)null, cells, "OPC1", out _));
            Assert.Equal(4, opc.CreateMxOpcServerSetting(new Gxw2Workspace { RootPath = "relative", WorkspaceName = "WS" }, cells, "OPC1", out _));
            // TestEnv.Root is absolute, so only the null server name can cause the 6.
            Assert.Equal(6, opc.CreateMxOpcServerSetting(new Gxw2Workspace { RootPath = TestEnv.Root, WorkspaceName = "WS" }, cells, null, out _));
        }
    }
}
