/*
 * Array label type: the element type and one range. A structure array whose Lower and Upper are
 * both 0 is an array template, sized per equipment later.
 */
namespace EZSocketDuo
{
	public class ArrayType : BaseLabelType
	{
		public BaseLabelType BaseType { get; set; }

		public int Lower { get; set; }

		public int Upper { get; set; }

		public ArrayType()
		{
			this.Type = LabelTypes.Array;
		}
	}
}
