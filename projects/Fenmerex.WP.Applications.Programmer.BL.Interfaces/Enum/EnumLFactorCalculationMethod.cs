namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum
{
    /// <summary>
    /// An enumeration to define the methods of calculating an l-factor
    /// based on the full circumference of a tyre (from hub centre) on a rolling road or
    /// a simulation of rolling road l-factor (rim diameter)
    /// </summary>
    public enum EnumLFactorCalculationMethod
    {
        /// <summary>
        /// Measures the full tyre circumference on a rolling road.
        /// </summary>
        HubCentre,
        /// <summary>
        /// Simulates a rolling road measurement from the rim diameter.
        /// </summary>
        WheelRim,
        FromCenter = HubCentre,
        FromCircumference = WheelRim,
    }
}
