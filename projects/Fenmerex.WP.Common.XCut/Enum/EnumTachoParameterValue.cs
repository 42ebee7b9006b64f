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
        AdrBlank = Unknown,
        AdrFalse = False,
        AdrTrue = True,
        Maybe = Unknown,
        No = False,
        Yes = True,
    }
}
