/*
 * Drives GenericUtility's offline label and path jobs on the shared sample project XML, and checks
 * most results by round trip. Labels are extracted, edited in the returned lists, written back
 * with UpdateXml or UpdateXmlGxw3, then extracted again so the edits can be compared. Several
 * tests place or move a PLC list file next to the library assembly, where GetPlcTypeList and
 * GetPlcTypeListGxw3 look for it, and restore it in a finally block. One test switches tracing on
 * through a registry value the logger reads and then parses the log it writes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using Xunit;

namespace EZSocketDuo.Tests
{
    // GenericUtility's offline jobs, called as a caller calls them, on the sample XML of Gxw2XmlTests/Gxw3XmlTests.
    public class GenericUtilityTests
    {
        /// <summary>
        /// xUnit builds a new test class instance for each test, so this utility never carries
        /// state from one test to another.
        /// </summary>
        readonly GenericUtility utility = new GenericUtility();

        /// <summary>
        /// Resolves a file name against the folder holding the GenericUtility assembly, turning the
        /// assembly's CodeBase URI into a local path; the PLC list files are read from that folder.
        /// </summary>
        static string BesideDll(string fileName)
        {
            return Path.Combine(Path.GetDirectoryName(new Uri(typeof(GenericUtility).Assembly.CodeBase).LocalPath), fileName);
        }

        /// <summary>
        /// Flattens a PlcInfo to Series/Name/InternalName so an entry compares as one string; a
        /// Name that holds a slash, such as L26-BT/L26-PBT, gives four parts.
        /// </summary>
        static string Text(PlcInfo plc)
        {
            return plc.Series + "/" + plc.Name + "/" + plc.InternalName;
        }

        [Fact]
        public void TraceLog_WithLogPathSet_ACallWritesItsStartArgumentsAndNamedReturn()
        {
            // The key the library's logger reads.
            string keyName = (string)typeof(EZSocketDuoLogger).GetField("EZSocketDuoRegistryKey", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            // A fresh folder, so the single *_Trace.log found later can only come from this test.
            string logDir = TestEnv.NewFolder();
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(keyName))
                key.SetValue("LogPath", logDir);
            // The LogPath value is deleted in finally, so a failing call does not leave tracing
            // switched on for later tests.
            try
            {
                // Two calls are traced: the first is checked line by line, and the second only for
                // the first byte of its dumped plcInfoList.
                Assert.Equal(0, new GenericUtility().ExtractLabel(Gxw2XmlTests.Sample, out _, out _));
                Assert.Equal(0, new GenericUtility().GetPlcTypeList(out _));
            }
            finally
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(keyName))
                    key.DeleteValue("LogPath", false);
            }

            // Each log line starts with a bracketed prefix followed by four spaces; the regex
            // strips it so only the message text is compared.
            string[] lines = File.ReadAllLines(Directory.GetFiles(logDir, "*_Trace.log").Single())
                .Select(l => Regex.Replace(l, @"^\[[^\]]*\]    ", "")).ToArray();
            // Expected entry layout: a rule of 79 # characters, the Class.Method header, the
            // folders for input and output arguments, then the return code with its name.
            Assert.Equal(new string('#', 79), lines[0]);
            Assert.Equal("GenericUtility.ExtractLabel( )", lines[1]);
            Assert.Matches("^Output arguments to \"[0-9_]+_ExtractLabel_In\"$", lines[2]);
            Assert.Matches("^Output arguments to \"[0-9_]+_ExtractLabel_Out\"$", lines[3]);
            Assert.Equal("Return ResultSuccess(0)", lines[4]);
            // The quoted part of the _Out line is a folder name relative to the log folder; it
            // holds one file per out argument, each starting with the list name and its count,
            // which is 4 interfaces and 3 parameters for the sample.
            string outFolder = Path.Combine(logDir, lines[3].Split('"')[1]);
            Assert.StartsWith("InterfaceLabelList,Count : 4", File.ReadAllText(Path.Combine(outFolder, "interfaceList")));
            Assert.StartsWith("ParameterLabelList,Count : 3", File.ReadAllText(Path.Combine(outFolder, "parameterList")));
            // An argument dumped as XML starts with its declaration, not a byte order mark.
            string plcFolder = Path.Combine(logDir, lines.Last(l => l.StartsWith("Output arguments")).Split('"')[1]);
            // The last Output arguments line in the log belongs to the later GetPlcTypeList call,
            // so this reads the plcInfoList that call dumped.
            Assert.Equal((byte)'<', File.ReadAllBytes(Path.Combine(plcFolder, "plcInfoList"))[0]);
        }

        [Fact]
        public void GetPlcTypeList_WithoutAListFile_GivesTheBuiltInQAndLCpus()
        {
            // Precondition: no plcInfoList.xml beside the assembly; the theory below deletes the
            // file it writes, so the built-in list is what this call returns.
            Assert.False(File.Exists(BesideDll("plcInfoList.xml")));

            Assert.Equal(0, utility.GetPlcTypeList(out List<PlcInfo> list));

            // The built-in list has 29 entries, beginning with a Q-mode QCPU and ending with an
            // LCPU whose Name holds two models.
            Assert.Equal(29, list.Count);
            Assert.Equal("QCPU (Q Mode)/Q00J/Q00J", Text(list[0]));
            Assert.Equal("LCPU/L26-BT/L26-PBT/L26-BT", Text(list[28]));
        }

        [Theory]
        [InlineData("<PlcInfo><Series>QCPU (Q Mode)</Series><Name>Q03UDE</Name><InternalName>Q03UDE</InternalName></PlcInfo>"
            + "<PlcInfo><Series>LCPU</Series><Name>L02/L02-P</Name><InternalName>L02</InternalName></PlcInfo>",
            2, "LCPU/L02/L02-P/L02")]
        [InlineData("", 29, "LCPU/L26-BT/L26-PBT/L26-BT")]
        public void GetPlcTypeList_TakesPlcInfoListXmlBesideTheDll_UnlessItIsEmpty(string entries, int count, string last)
        {
            // This is the folder the previous test expects to hold no list file, so the deletion
            // in finally keeps the two tests independent.
            string file = BesideDll("plcInfoList.xml");
            // With two PlcInfo entries the file replaces the built-in list (count 2, last entry
            // L02); an empty ArrayOfPlcInfo falls back to the 29 built-in entries.
            File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"utf-8\"?><ArrayOfPlcInfo>" + entries + "</ArrayOfPlcInfo>");
            try
            {
                Assert.Equal(0, utility.GetPlcTypeList(out List<PlcInfo> list));
                // Comparing count and last entry as one tuple reports both values when either one
                // differs.
                Assert.Equal((count, last), (list.Count, Text(list.Last())));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void GetPlcTypeListGxw3_GivesTheShippedList()
        {
            Assert.Equal(0, utility.GetPlcTypeListGxw3(out List<PlcInfo> list));

            // The plcInfoListGXW3.xml shipped beside the assembly lists four RCPU models and one
            // FX5CPU, returned in file order.
            Assert.Equal(new[] { "RCPU/R04/R04", "RCPU/R08/R08", "RCPU/R16/R16", "RCPU/R08P(Redundant)/R08P(Redundant)", "FX5CPU/FX5U/FX5U" },
                list.Select(Text));
        }

        [Fact]
        public void GetPlcTypeListGxw3_Gives55AndNoList_WithoutTheListFile()
        {
            string file = BesideDll("plcInfoListGXW3.xml");
            // The file is moved aside rather than deleted, so the finally block can put it back
            // for the other tests that read it.
            File.Move(file, file + ".away");
            try
            {
                // Without the file the call returns 55 and leaves the out list null; unlike
                // GetPlcTypeList it has no built-in list to fall back on.
                Assert.Equal(55, utility.GetPlcTypeListGxw3(out List<PlcInfo> list));
                Assert.Null(list);
            }
            finally
            {
                File.Move(file + ".away", file);
            }
        }

        [Fact]
        public void ExtractLabel_UpdateXml_Gxw2_EditsComeBack_AndAddressesAreCleared()
        {
            // The Gxw2 sample yields four interface labels and three parameters, in the order they
            // appear in the XML.
            Assert.Equal(0, utility.ExtractLabel(Gxw2XmlTests.Sample, out var interfaces, out var parameters));
            Assert.Equal(new[] { "bEEE_Start", "stEEE_Data", "aEEE_Values", "aEEE_Items" }, interfaces.Select(x => x.Name));
            Assert.Equal(new[] { "iEEE_Param", "iLocalParam", "iLocalMax" }, parameters.Select(x => x.Name));
            // UpdateXml writes back the changes made to the extracted objects: a comment, a
            // monitor flag, two parameter values and one parameter comment.
            interfaces[0].Comment = "go";
            interfaces[0].IsMonitor = false;
            parameters[0].Value = "250";
            parameters[1].Value = "6";
            parameters[1].Comment = "New limit";

            // UpdateXml also strips device addresses: the sample's M0 address and all
            // structMemberAddress entries are absent from the output.
            Assert.Equal(0, utility.UpdateXml(Gxw2XmlTests.Sample, interfaces, parameters, out string xml));
            Assert.DoesNotContain("address=\"M0\"", xml);
            Assert.DoesNotContain("structMemberAddress", xml);

            // Extracting the output again is the real check: the start label keeps IO access, the
            // Write right and the real name Start, and the unedited third parameter still reads 9
            // with an empty comment.
            Assert.Equal(0, utility.ExtractLabel(xml, out interfaces, out parameters));
            var start = interfaces[0];
            Assert.Equal(("go", false, true, TagAccessRights.Write, "Start"),
                (start.Comment, start.IsMonitor, start.IsIOAccess, start.AccessRight, start.RealName));
            Assert.Equal(new[] { "250", "6", "9" }, parameters.Select(x => x.Value));
            Assert.Equal(new[] { "Speed", "New limit", "" }, parameters.Select(x => x.Comment));
        }

        [Fact]
        public void UpdateXml_Gxw2_KeepsEachStructureMembersAccessAndIo_AndNeverMakesAnArrayIo()
        {
            utility.ExtractLabel(Gxw2XmlTests.Sample, out var interfaces, out var parameters);
            var members = ((StructureType)interfaces[1].DataType).LabelList;   // wCount R IO, bReady W IO
            // The first member is changed to Write without IO, and the second is widened to
            // ReadWrite while keeping its IO.
            members[0].AccessRight = TagAccessRights.Write;
            members[0].IsIOAccess = false;
            members[1].AccessRight = TagAccessRights.ReadWrite;
            // Requesting IO on an array label has no effect: its remark is written as attr=R with
            // no IO marker, and extracting it again gives IsIOAccess false.
            interfaces[2].IsIOAccess = true;                                     // aEEE_Values

            utility.UpdateXml(Gxw2XmlTests.Sample, interfaces, parameters, out string xml);
            Assert.Contains(">attr=R;name=a_Values</xhtml>", xml);

            utility.ExtractLabel(xml, out interfaces, out _);
            members = ((StructureType)interfaces[1].DataType).LabelList;
            Assert.Equal(new[] { ("wCount", TagAccessRights.Write, false), ("bReady", TagAccessRights.ReadWrite, true) },
                members.Select(m => (m.Name, m.AccessRight, m.IsIOAccess)));
            Assert.False(interfaces[2].IsIOAccess);
        }

        [Fact]
        public void ExtractLabelGxw3_UpdateXmlGxw3_EditsComeBackThroughComment5_AndAddressesAreCleared()
        {
            // The Gxw3 sample gives three interfaces and two parameters, with names that carry no
            // Gxw2-style type prefix.
            Assert.Equal(0, utility.ExtractLabelGxw3(Gxw3XmlTests.Sample, out var interfaces, out var parameters));
            Assert.Equal(new[] { "EEE_Start", "EEE_Motor", "EEE_Data" }, interfaces.Select(x => x.Name));
            Assert.Equal(new[] { "EEE_Param", "LocalParam" }, parameters.Select(x => x.Name));
            interfaces[0].Comment = "go";
            interfaces[0].IsIOAccess = false;
            parameters[0].Value = "77";
            parameters[1].Value = "200";

            // The Gxw3 writer keeps a label's settings in an x:html remark, here
            // type=M;attr=RW;name=Start with no IO after the edit, and it clears the X0 address.
            Assert.Equal(0, utility.UpdateXmlGxw3(Gxw3XmlTests.Sample, interfaces, parameters, out string xml));
            Assert.Contains(">type=M;attr=RW;name=Start</x:html>", xml);
            Assert.DoesNotContain("address=\"X0\"", xml);

            // Extracting again shows the comment, the monitor flag and the dropped IO preserved,
            // along with the ReadWrite right and the real name Start.
            Assert.Equal(0, utility.ExtractLabelGxw3(xml, out interfaces, out parameters));
            var start = interfaces[0];
            Assert.Equal(("go", true, false, TagAccessRights.ReadWrite, "Start"),
                (start.Comment, start.IsMonitor, start.IsIOAccess, start.AccessRight, start.RealName));
            Assert.Equal(new[] { "77", "200" }, parameters.Select(x => x.Value));
        }

        [Fact]
        public void UpdateXmlGxw3_KeepsEachStructureMembersAccessAndIo_AndNeverMakesAnArrayIo()
        {
            utility.ExtractLabelGxw3(Gxw3XmlTests.Sample, out var interfaces, out var parameters);
            var members = ((StructureType)interfaces[1].DataType).LabelList;   // Run R, Speed RW IO
            members[0].AccessRight = TagAccessRights.Write;
            // Here the first member gains IO and the second loses it, the reverse of the Gxw2
            // test, so both directions are covered.
            members[0].IsIOAccess = true;
            members[1].AccessRight = TagAccessRights.Read;
            members[1].IsIOAccess = false;
            // As with Gxw2, IO is refused for the array: EEE_Data is written as
            // type=M;attr=R;name=_Data and reads back without IO.
            interfaces[2].IsIOAccess = true;                                     // EEE_Data

            utility.UpdateXmlGxw3(Gxw3XmlTests.Sample, interfaces, parameters, out string xml);
            Assert.Contains(">type=M;attr=R;name=_Data</x:html>", xml);

            utility.ExtractLabelGxw3(xml, out interfaces, out _);
            members = ((StructureType)interfaces[1].DataType).LabelList;
            Assert.Equal(new[] { ("Run", TagAccessRights.Write, true), ("Speed", TagAccessRights.Read, false) },
                members.Select(m => (m.Name, m.AccessRight, m.IsIOAccess)));
            Assert.False(interfaces[2].IsIOAccess);
        }

        [Theory]
        [InlineData(" ", 4)]
        [InlineData("<project xmlns=\"http://www.plcopen.org/xml/tc6_0201\"><types>", 23)]
        public void LabelCalls_RejectBlankXmlWith4_AndMalformedXmlWith23(string xml, int expected)
        {
            // Empty lists rather than null, so the update calls get as far as checking the XML;
            // null lists give -1, as the next test shows.
            var none = new List<InterfaceLabel>();
            var noParameters = new List<ParameterLabel>();

            // All four calls return the same code for the same bad input: 4 for whitespace only
            // and 23 for an unclosed document; the extract calls leave the interface list null and
            // the update calls return an empty string.
            Assert.Equal(expected, utility.ExtractLabel(xml, out var interfaces, out _));
            Assert.Null(interfaces);
            Assert.Equal(expected, utility.ExtractLabelGxw3(xml, out interfaces, out _));
            Assert.Null(interfaces);
            Assert.Equal(expected, utility.UpdateXml(xml, none, noParameters, out string updated));
            Assert.Equal("", updated);
            Assert.Equal(expected, utility.UpdateXmlGxw3(xml, none, noParameters, out updated));
            Assert.Equal("", updated);
        }

        [Fact]
        public void UpdateXml_WithoutLabelLists_GivesTheUnexpectedError()
        {
            // With valid XML but null label lists, both update calls return -1, the code whose
            // text is An unexpected error occurred.
            Assert.Equal(-1, utility.UpdateXml(Gxw2XmlTests.Sample, null, null, out _));
            Assert.Equal(-1, utility.UpdateXmlGxw3(Gxw3XmlTests.Sample, null, null, out _));
        }

        /// <summary>
        /// Builds unit U1 with one equipment holding a single interface label; the path tests vary
        /// the equipment name and index, which default to Pump and 3.
        /// </summary>
        static Unit UnitWith(InterfaceLabel label, string equipment = "Pump", int index = 3)
        {
            return new Unit { Name = "U1", EquipmentList = new List<Equipment> {
                new Equipment { Name = equipment, Index = index, InterfaceList = new List<InterfaceLabel> { label } } } };
        }

        [Fact]
        public void GetLabelOpcPath_GivesThePrimitiveStructureAndArrayTemplatePaths_ForBothProjectKinds()
        {
            utility.ExtractLabel(Gxw2XmlTests.Sample, out var interfaces, out _);
            // Renaming the first label with the UUU and EEE placeholders shows both being filled
            // in, from the unit name and the equipment name: bU1_Pump_Start.
            interfaces[0].Name = "bUUU_EEE_Start";
            // Labels 0, 1 and 3 of the sample are a primitive, a structure and a structure array.
            var units = new[] { 0, 1, 3 }.Select(i => UnitWith(interfaces[i])).ToList();
            string root = TestEnv.NewFolder();
            // Each path starts with the project name; a structure adds its member
            // (stPump_Data.wCount), and an array template goes through the equipment name, the
            // index 3 written as _03, and the first member.
            var expected = new[] { "Line1.bU1_Pump_Start", "Line1.stPump_Data.wCount", "Line1.Pump.aEEE_Items._03.wCount" };

            Assert.Equal(expected, units.Select(u => utility.GetLabelOpcPath(
                new Gxw2Project { RootPath = root, WorkspaceName = "WS", ProjectName = "Line1" }, u, 12)));
            // An IQwProject with the same root, workspace and project names gives the same three
            // paths.
            Assert.Equal(expected, units.Select(u => utility.GetLabelOpcPath(
                new IQwProject { RootPath = root, WorkspaceName = "WS", ProjectName = "Line1" }, u, 12)));
            // A missing project name, or a relative root path, yields an empty string instead of a
            // path.
            Assert.Equal("", utility.GetLabelOpcPath(new Gxw2Project { RootPath = root, WorkspaceName = "WS" }, units[0], 12));
            Assert.Equal("", utility.GetLabelOpcPath(new IQwProject { RootPath = "relative", WorkspaceName = "WS", ProjectName = "Line1" }, units[0], 12));
        }

        [Theory]
        [InlineData("", 3)]
        [InlineData("Pump", 13)]
        public void GetLabelOpcPath_GivesEmpty_ForABlankEquipmentName_OrAnIndexAboveMaxIndex(string equipment, int index)
        {
            utility.ExtractLabel(Gxw2XmlTests.Sample, out var interfaces, out _);
            var project = new Gxw2Project { RootPath = TestEnv.Root, WorkspaceName = "WS", ProjectName = "Line1" };

            // A blank equipment name, or an index of 13 above the maximum index of 12, gives an
            // empty path.
            Assert.Equal("", utility.GetLabelOpcPath(project, UnitWith(interfaces[0], equipment, index), 12));
        }
    }
}
