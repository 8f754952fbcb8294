/*
 * Holds a name, XML text, a list of equipment names and a maximum index, with no logic of its own.
 */
namespace EZSocketDuo
{
	public class EquipmentTemplate
	{
		// Properties

		public System.Collections.Generic.List<string> EquipmentNameList  { get; set; }

		public int MaxIndex  { get; set; }

		public string Name  { get; set; }

		public string Xml  { get; set; }


		// Constructors

        public EquipmentTemplate()
        {
        }
	}
}
