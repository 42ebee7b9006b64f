namespace Fenmerex.WP.Common.PowerManagement.Enum
{
    /// <summary>The battery charge status of a BatteryStatus; no caller reads a member of it.</summary>
    public enum BatteryFlag : byte
    {
    }

    /// <summary>The power line status, numbered as Windows reports the AC line status.</summary>
    public enum PowerSourceType : byte
    {
        Battery = 0,
        PluggedIn = 1,
    }
}
