namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    /// Update kinds to apply to a device's settings. Values count up rather than being single bits,
    /// so C3SpeedFactor (3) equals SecondSourceSupported | CANMessage; compare them, don't combine
    /// them.
    /// </summary>
    public enum EnumSettingsUpdateTypes
    {
        /// <summary>
        /// Flags that are not required to be set.
        /// </summary>
        None = 0x0000,
        
        /// <summary>
        /// CAN1 and CAN2 Supported (Does device support the change in second source)
        /// </summary>
        SecondSourceSupported = 0x0001,

        /// <summary>
        /// CAN Message (Static typing of engine messages)
        /// </summary>
        CANMessage = 0x0002,

        /// <summary>
        /// Speed Factor (Test Bench Device)
        /// </summary>
        C3SpeedFactor = 0x0003,

        /// <summary>
        /// Sensor Type (Pulses per metre/kilometre)
        /// </summary>
        SensorType = 0x0004,

    }
}
