namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    ///     Enumeration of logging entry types
    /// </summary>
    public enum EnumLogEntryType
    {
        /// <summary>
        ///     General error detected
        /// </summary>
        Error = 0x01,

        /// <summary>
        ///     General error warning
        /// </summary>
        Warning = 0x02,

        /// <summary>
        ///     Information of something that happened in the app (this is basically the general log)
        /// </summary>
        Information = 0x04,
        Event = 5,
        Exception = 6,
        InternalDebug = 7,
        InternalInformation = 9,
        Trace = 10,
    }
}
