namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    /// Enumeration used for interpretting values of second source of motion.
    /// Axle Speed
    ///    +1 = C1
    ///    +2 = C2
    /// IMS version
    ///    0 = Version 2
    ///   +4 = Version 3
    /// Axle Speed + IMS
    ///   + (Bit 4)
    /// e.g. To create the full hex string       Axle Speed Version 3 by CAN2 -> 1 + 4 + 2
    /// ----------------
    /// Geolocation
    ///   +32 = Axle Speed Correction(for speed derived from Geolocation)
    /// e.g. To create the full hex string       IMS Version 3 by CAN1 + Correction -> 4 + 1 + 32
    /// </summary>
    public enum EnumSecondSourceOfMotionIMSOptions
    {
        /// <summary>
        /// IMS enabled by CAN1 Axle Speed (Version 2)
        /// </summary>
        CAN1AxleSpeed = 0x01,

        /// <summary>
        /// IMS enabled by CAN2 Axle Speed (Version 2)
        /// </summary>
        CAN2AxleSpeed = 0x02,

        /// <summary>
        /// IMS enabled by CAN1 Axle Speed (Version 3)
        /// </summary>
        CAN1AxleSpeedV3 = 0x05,

        /// <summary>
        /// IMS enabled by CAN2 Axle Speed (Version 3)
        /// </summary>
        CAN2AxleSpeedV3 = 0x06,

        /// <summary>
        /// IMS enabled by CAN1 Geolocation (Version 2)
        /// </summary>
        CAN1Geoloc = 0x21,

        /// <summary>
        /// IMS enabled by CAN2 Geolocation (Version 2)
        /// </summary>
        CAN2Geoloc = 0x22,

        /// <summary>
        /// IMS enabled by CAN1 Geolocation (Version 3)
        /// </summary>
        CAN1GeolocV3 = 0x25,

        /// <summary>
        /// IMS enabled by CAN2 Geolocation (Version 3)
        /// </summary>
        CAN2GeolocV3 = 0x26,
        // The names the 1381 sensor settings page sends (the OutputXmlLabel codes to version 3 tachographs) and shows.
        SecondSourceOfMotionIMSOptionDSI = CAN1AxleSpeed,
        SecondSourceOfMotionIMSOptionDSIOutputXmlLabel = CAN1AxleSpeedV3,
        SecondSourceOfMotionIMSOptionExtendedDSI = CAN2AxleSpeed,
        SecondSourceOfMotionIMSOptionExtendedDSIOutputXmlLabel = CAN2AxleSpeedV3,
        SecondSourceOfMotionIMSOptionGeoDSI = CAN1Geoloc,
        SecondSourceOfMotionIMSOptionGeoDSIOutputXmlLabel = CAN1GeolocV3,
        SecondSourceOfMotionIMSOptionGeoExtendedDSI = CAN2Geoloc,
        SecondSourceOfMotionIMSOptionGeoExtendedDSIOutputXmlLabel = CAN2GeolocV3,
    }
}
