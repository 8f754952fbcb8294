/*
 * Describes a unit by name, equipment list and update flag, and builds concrete label names from
 * templates: the unit-name placeholder is replaced first, then Equipment's own conversion fills in
 * the equipment name.
 */
using System;
using System.Collections.Generic;

namespace EZSocketDuo
{
    public class Unit
    {
        internal const string TemplateUnitName = "UUU";

        public string Name { get; set; }

        public List<Equipment> EquipmentList { get; set; }

        public bool Updated { get; set; }

        internal static string ConvertLabelName(
            string templateLabelName, string unitName, string equipmentName)
        {
            string convertedLabelName = ConvertLabelName(templateLabelName, unitName);
            convertedLabelName = Equipment.ConvertLabelName(convertedLabelName, equipmentName);

            return convertedLabelName;
        }
        /// <summary>
        /// Replaces every occurrence of the placeholder, so "UUU_A_UUU" with unit "U1" becomes
        /// "U1_A_U1".
        /// </summary>
        internal static string ConvertLabelName(string templateLabelName, string unitName)
        {
            return templateLabelName.Replace(TemplateUnitName, unitName);
        }
    }
}
