namespace Fenmerex.WP.Applications.SensorTest.Libraries.DA.Interfaces.Enums
{
    /// <summary>
    /// The sensor pulse divider ratio, sent to the interface box as one byte. No caller names a member.
    /// </summary>
    public enum EnumSensorDividerRatio : byte
    {
    }
}
