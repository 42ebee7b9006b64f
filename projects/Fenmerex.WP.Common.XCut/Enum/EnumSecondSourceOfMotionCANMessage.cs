using System.ComponentModel;
namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    /// Enumerator of messages known to be used as a second source of motion of a WP Heavy or Light Vehicle. (First sources will be added later)
    /// </summary>
    public enum EnumSecondSourceOfMotionCANMessage
    {
        /// <summary>
        /// WP Heavy Vehicle
        /// </summary>
        [Description("WPHeavyVehicle")]
        HeavyVehicle = 0x00,

        /// <summary>
        /// C1 MET2 as second source of motion
        /// </summary>
        [Description("0x01 METMSG2")]
        METMSG2_0x01 = 0x01,

        /// <summary>
        /// C1 ESPs SBC
        /// </summary>
        [Description("0x02 ESP_SBC")]
        ESP_SBC_0x02 = 0x02,

        /// <summary>
        /// C1 WHL_STAT2 as second source of motion
        /// </summary>
        [Description("0x03 WHL_STAT2")]
        WHL_STAT2_0x03 = 0x03,

        /// <summary>
        /// WP Light Vehicle
        /// </summary>
        [Description("WPLightVehicle")]
        LightVehicle = 0x04,

        /// <summary>
        /// C1 GW71_ESP as second source of motion
        /// </summary>
        [Description("0x05 GW71_ESP")]
        GW71_ESP_0x05 = 0x05,

        /// <summary>
        /// C2 EBC2 as second source of motion
        /// </summary>
        [Description("0x81 EBC2")]
        EBC2_0x81 = 0x81,

        /// <summary>
        /// C2 MET2 as second source of motion
        /// </summary>
        [Description("0x82 METMSG2")]
        METMSG2_0x82 = 0x82,

        /// <summary>
        /// C2 ESPs SBC
        /// </summary>
        [Description("0x83 ESP_SBC")]
        ESP_SBC_0x83 = 0x83,

        /// <summary>
        /// C2 WHL_STAT2 as second source of motion
        /// </summary>
        [Description("0x84 WHL_STAT2")]
        WHL_STAT2_0x84 = 0x84,

        /// <summary>
        /// C2 KOMBI_412h as second source of motion
        /// </summary>
        [Description("0x85 KOMBI_412h")]
        KOMBI_412h_0x85 = 0x85,

        /// <summary>
        /// C2 GW71_ESP as second source of motion
        /// </summary>
        [Description("0x86 GW71_ESP")]
        GW71_ESP_0x86 = 0x86,

        /// <summary>
        /// WP Invalid
        /// </summary>
        [Description("WPInvalid")]
        Invalid = 0xFF,
        [Description("WPHeavyVehicle")]
        HeavyVehicles = HeavyVehicle,
        [Description("WPLightVehicle")]
        LightVehicles = LightVehicle,
    }
}
