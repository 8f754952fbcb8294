/*
 * Parameter label with a value text. It shows DataType as a PrimitiveType and IsParameter as the
 * EquipmentParameter bit of InterfaceType.
 */
namespace EZSocketDuo
{
  public class ParameterLabel : BaseLabel
  {
    public string Value { get; set; }

    public new PrimitiveType DataType
    {
      get
      {
        // The cast throws InvalidCastException if the stored type is not a PrimitiveType.
        return (PrimitiveType)base.DataType;
      }
      set
      {
        base.DataType = value;
      }
    }

    public bool IsParameter
    {
      get
      {
        // Example: InterfaceType 5 (1|4) reads true; setting false gives 1, so the other bits are
        // kept.
        if ((InterfaceType & EquipmentParameter) != EquipmentParameter)
        {
          return false;
        }

        return true;
      }
      set
      {
        if (value)
        {
          InterfaceType |= EquipmentParameter;
        }
        else
        {
          InterfaceType &= ~EquipmentParameter;
        }
      }
    }
  }
}
