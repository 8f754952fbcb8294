/*
 * Describes one equipment with its interface and parameter label lists, its index and an update
 * flag. Template label names become instance names by swapping the placeholder for the equipment
 * name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace EZSocketDuo
{
  public class Equipment
  {
    internal const string TemplateEquipmentName = "EEE";

    public string         Name          { get; set; }
    public List<InterfaceLabel> InterfaceList { get; set; }
    public List<ParameterLabel> ParameterList { get; set; }

    public int Index { get; set; }
    public bool Updated { get; set; }

    /// <summary>
    /// Any throws ArgumentNullException while InterfaceList is null; an empty list gives false.
    /// </summary>
    public bool IsArrayTemplate { get { return InterfaceList.Any(x => x.IsArrayTemplate); } }

    public override string ToString()
    {
      return Name;
    }

    internal static string ConvertLabelName(string templateLabelName, string equipmentName)
    {
      if (templateLabelName == null || equipmentName == null)
      {
        return string.Empty;
      }
      // Every occurrence is replaced: "EEE_Start" with "Pump1" gives "Pump1_Start". A null
      // argument gives an empty string.
      return templateLabelName.Replace(TemplateEquipmentName, equipmentName);
    }
  }
}
