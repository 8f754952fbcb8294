/*
 * Holds the fields every label shares: name, comment, data type and list membership, plus internal
 * interface and edit-status codes. IsArrayTemplate is always false here.
 */
namespace EZSocketDuo
{
  public abstract class BaseLabel
  {
    public string Name { get; set; }
    public string RealName { get; set; }
    public string Comment { get; set; }
    public BaseLabelType DataType { get; set; }

    public bool IsGlobalLabel { get; set; }
    public string LabelListName { get; set; }

    internal string CompiledName { get; set; }
    internal int InterfaceType { get; set; } 

    internal bool IsArrayTemplate
    {
      get
      {
        return false;
      }
    }
    internal int EditStatus { get; set; }
    /// <summary>
    /// Interface values are bit flags (1, 2, 4) that are OR-ed into InterfaceType; ParameterLabel
    /// tests bit 4.
    /// </summary>
    public const int UnknownInterface = 0;
    public const int MonitoringInterface = 1;
    public const int IOAccessInterface = 2;
    public const int EquipmentParameter = 4;

    /// <summary>
    /// Edit status 3 is monitoring (1) plus IO (2).
    /// </summary>
    public const int EditStatusAllInvisibility  = 0;
    public const int EditStatusMonitoringVisibility  = 1;
    public const int EditStatusIOVisibility = 2;
    public const int EditStatusAllvisibility = 3;
  }
}
