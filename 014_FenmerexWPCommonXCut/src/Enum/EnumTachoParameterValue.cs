namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    /// Additional Definition for EnumTachoParameterValue.
    /// </summary>
    public enum EnumTachoParameterValue
    {
        /// <summary>
        /// The true
        /// </summary>
        True,

        /// <summary>
        /// The false
        /// </summary>
        False,

        /// <summary>
        /// The unknown
        /// </summary>
        Unknown,
        AdrBlank = 3,
        AdrFalse = 4,
        AdrTrue = 5,
        Maybe = 6,
        No = 7,
        Yes = 8,
    }
}
