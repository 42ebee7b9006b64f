using System.ComponentModel;

namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    /// List of K-Line Sensor Types
    /// </summary>
    public enum KLineSensorTypes : byte
    {
        /// <summary>
        /// 3 Wire sensor
        /// </summary>
        [Description("Str3Wire")]
        Wire3,

        /// <summary>
        /// 4 Wire sensor
        /// </summary>
        [Description("Str4Wire")]
        Wire4,

        /// <summary>
        /// Encrypted sensor
        /// </summary>
        [Description("Encrypted")]
        Encrypted,

        /// <summary>
        /// Proximity sensor
        /// </summary>
        [Description("Proximity")]
        Proximity,

        /// <summary>
        /// NONE
        /// </summary>
        [Description(" ")]
        None,
        // The digital units' sensor (the digital page offers only the encrypted type), with its member's text.
        [Description("Encrypted")]
        ASC_250 = Encrypted,
        [Description("Encrypted")]
        Digital = Encrypted,
        // The 2400 sensor page's names, with their members' texts (the pages' text lookup goes by the value's name).
        [Description("Str3Wire")]
        KLineSensor3Wire = Wire3,
        [Description("Str4Wire")]
        KLineSensor4Wire = Wire4,
        [Description("Encrypted")]
        KLineSensorEncrypted = Encrypted,
        [Description("Proximity")]
        KLineSensorProximity = Proximity,
    }
}
