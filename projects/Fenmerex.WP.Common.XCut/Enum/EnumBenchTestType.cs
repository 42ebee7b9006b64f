namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    /// Bench Test - Test Type
    /// </summary>
    public enum EnumBenchTestType : int
    {
        /// <summary>
        /// Custom Application Testing
        /// </summary>
        Custom = 6,
        Test = 7,
    }
}
