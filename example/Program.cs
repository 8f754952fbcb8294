/*
 * Does a converter's part once: configures a GXW2 workspace project with one unit of two
 * equipments from an equipment template, reads the OPC tag addresses back and prints each
 * interface label with its address and OPC path.
 * Usage: example <root folder> <workspace> <project> <CPU name> <template XML file>
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EZSocketDuo;

/// <summary>
/// The program exits with 2 when the argument count is wrong, with 1 when any of the three API
/// calls reports a nonzero result, and with 0 after printing every label.
/// </summary>
internal static class Program
{
    private static int Main(string[] args)
    {
        if (args.Length != 5)
        {
            Console.Error.WriteLine("usage: example <root folder> <workspace> <project> <CPU name> <template XML file>");
            return 2;
        }
        // The root folder is turned into an absolute path, so a relative argument resolves against
        // the current directory.
        var project = new Gxw2Project { RootPath = Path.GetFullPath(args[0]), WorkspaceName = args[1], ProjectName = args[2] };
        // The template text is read once and serves both as the input to label extraction and as
        // the template's Xml.
        string xml = File.ReadAllText(args[4]);

        var utility = new GenericUtility();
        var unit = new Unit { Name = "Unit1", EquipmentList = new List<Equipment>() };
        foreach (string name in new[] { "Pump1", "Pump2" })
        {
            // Extraction runs again for each equipment, so each Equipment keeps the lists returned
            // by its own call. A nonzero result stops the program before the project is touched.
            int extracted = utility.ExtractLabel(xml, out List<InterfaceLabel> interfaces, out List<ParameterLabel> parameters);
            if (extracted != 0)
            {
                return Fail(utility, "ExtractLabel", extracted);
            }
            // Index counts from 1 in the order of adding, so Pump1 gets 1 and Pump2 gets 2.
            unit.EquipmentList.Add(new Equipment { Name = name, Index = unit.EquipmentList.Count + 1, InterfaceList = interfaces, ParameterList = parameters });
        }
        var units = new List<Unit> { unit };
        // MaxIndex equals the equipment count, which is 2 here, and the name list is Pump1 and
        // Pump2 in the same order.
        var template = new EquipmentTemplate { Name = "Pump", EquipmentNameList = unit.EquipmentList.Select(x => x.Name).ToList(), MaxIndex = unit.EquipmentList.Count, Xml = xml };

        var manager = new Gxw2Manager();
        int result = manager.ConfigureProject(project, new List<EquipmentTemplate> { template }, units, "Example", args[3], false);
        if (result != 0)
        {
            return Fail(manager, "ConfigureProject", result);
        }
        var opc = new OpcManager();
        // This call runs only after ConfigureProject succeeds, on the same project and unit list.
        result = opc.GetOpcTagAddresses(project, units);
        if (result != 0)
        {
            return Fail(opc, "GetOpcTagAddresses", result);
        }

        foreach (Equipment equipment in unit.EquipmentList)
        {
            foreach (InterfaceLabel label in equipment.InterfaceList)
            {
                // A unit holding only this equipment, with its own Index, and only this label lets
                // GetLabelOpcPath answer for that single label.
                var one = new Unit { Name = unit.Name, EquipmentList = new List<Equipment> { new Equipment { Name = equipment.Name, Index = equipment.Index, InterfaceList = new List<InterfaceLabel> { label } } } };
                Console.WriteLine("{0} {1} {2} {3}", equipment.Name, label.Name, Address(label), utility.GetLabelOpcPath(project, one, template.MaxIndex));
            }
        }
        return 0;
    }

    // A label's device, or its members' devices.
    private static string Address(InterfaceLabel label)
    {
        // A label typed as a structure, or as an array of structures, shows its members' addresses
        // as name=address pairs joined by commas, such as "a=x,b=y". Any other type, including an
        // array of a non-structure type, shows the label's own Address.
        var structure = label.DataType as StructureType ?? (label.DataType as ArrayType)?.BaseType as StructureType;
        return structure == null ? label.Address : string.Join(",", structure.LabelList.Select(x => x.Name + "=" + x.Address));
    }

    private static int Fail(EZSocketDuoBase api, string job, int result)
    {
        // The detail message is looked up on the same API object that returned the code.
        Console.Error.WriteLine("{0} returned {1}: {2}", job, result, api.GetDetailErrorMessage(result));
        return 1;
    }
}
