namespace EZSocketDuo
{
    /// <summary>
    /// Bits of BaseLabel.EditStatus, as BaseLabel's EditStatus* constants: 1 shows the monitoring
    /// setting, 2 the IO access setting.
    /// </summary>
    internal enum EditStatus
    {
        None = 0,
        InterfaceType = 1,
        InterfaceSubType = 2,
    }
}
