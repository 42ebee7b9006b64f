namespace Fenmerex.WP.Applications.SensorTest.Libraries.DA.Interfaces.Enums
{
    /// <summary>
    /// The sensor pulse divider ratio, sent to the interface box as one byte (SetSensorDivider); the box answers a 0
    /// with the ratio in use (SensorDividerDataProvider.GetDivider), so a ratio is never 0. No part names a ratio:
    /// the members, each valued as its divisor, are this project's (README).
    /// </summary>
    public enum EnumSensorDividerRatio : byte
    {
        DivideBy1 = 1,
        DivideBy2 = 2,
        DivideBy4 = 4,
        DivideBy8 = 8,
    }
}
