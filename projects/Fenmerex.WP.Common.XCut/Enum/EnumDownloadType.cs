namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    ///     Enumeration of tags to indicate the files data within each file in a download
    /// </summary>
    public enum EnumDownloadType : byte
    {
        /// <summary>
        ///     Dumps all the file data for the overview screens
        /// </summary>
        Overview = 0x01,

        /// <summary>
        ///     Dumps all the file data for the activities file
        /// </summary>
        Activities = 0x02,

        /// <summary>
        ///     Dumps all file data for the events and faults file
        /// </summary>
        EventsAndFaults = 0x03,

        /// <summary>
        ///     Dumps file data for the detailed speed file
        /// </summary>
        DetailedSpeed = 0x04,

        /// <summary>
        ///     Dumps all file data for the tech data file
        /// </summary>
        TechnicalData = 0x05,

        /// <summary>
        ///     Dumps all file data for the card download file
        /// </summary>
        CardDownload = 0x06,

        /// <summary>
        ///     Dumps vehicle speed only
        /// </summary>
        VehicleSpeed = 0x11,

        /// <summary>
        ///     Dumps engine speed only
        /// </summary>
        EngineSpeed = 0x13,

        /// <summary>
        ///     Dumps the D1/D2 status
        /// </summary>
        D1D2Status = 0x14,

        /// <summary>
        ///     Dumps all the file data for the special events and faults file (only supported from v7.4 CU)
        /// </summary>
        EventsD1D2SRE = 0xe0,

        /// <summary>
        ///     Dumps Engine speed data for the special engine speed file (only supported fro v7.4 CU)
        /// </summary>
        EngineSpeedSRE = 0xe1,

        /// <summary>
        /// Dumps Vehicle speed data for the special vehicle speed file (only supported from v7.4 and CU)
        /// </summary>
        VehicleSpeedSRE = 0xe2,
        Activities_deprecated = 227,
        D1D2_SRE = 228,
        D1D2_deprecated = 229,
        EngineSpeed_SRE = 230,
        EngineSpeed_deprecated = 231,
        VehicleSpeed_SRE = 232,
        VehicleSpeed_deprecated = 233,
    }
}
