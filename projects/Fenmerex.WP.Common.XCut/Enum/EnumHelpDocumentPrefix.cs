namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    ///     Defines the prefixes for all the help documents
    /// </summary>
    public enum EnumHelpDocumentPrefix
    {
        /// <summary>
        ///     Prefix to help for all custom bench test pages
        /// </summary>
        CustomBenchTest = 0,
        CBT = 1,
        WPHELPPDF = 2,
    }
}
