namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    ///     Contains all supported fixed distance methods
    /// </summary>
    public enum EnumFixedDistanceMethodType
    {
        /// <summary>
        ///     Fixed Distance 1
        /// </summary>
        FixedDistance = 1,

        /// <summary>
        ///     Fixed distance method for Swedish radio style testers
        /// </summary>
        FixedDistanceSwedenRadioStyle,

        /// <summary>
        ///     Fixed distance method for Swedish non-radio style testers
        /// </summary>
        FixedDistanceSwedishNonRadioStyle,

        /// <summary>
        ///     Fixed Distance method for Dutch testers
        /// </summary>
        FixedDistanceDutchStyle,

        /// <summary>
        ///     Fixed Distance method for Ixladex testers
        /// </summary>
        FixedDistanceIxladexStyle,

        /// <summary>
        /// Fixed distance method for Danish style testers
        /// </summary>
        FixedDistanceDanishStyle
    }
}
