namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    /// Status of CAN channels as it pertains to second source of motion.
    /// </summary>
    /// <remarks>
    ///
    /// By the time the flag ends up in the tacho it will bit packed into one parameter, combined with the units, etc.
    /// "Fenmerex.LV.ActivCanStack.API.BFAL.Enum.EnumSecondSourceOfMotionUpdate"
    /// </remarks>
    public enum EnumSecondSourceOfMotionUpdate
    {
        /// <summary>
        /// Setting Flags that are not required to be set
        /// </summary>
        None  = 0x0000,
        
        /// <summary>
        /// 254EF0h Update (Second Source of Motion Enum)
        /// </summary>
        SecondSourceOfMotion = 0xFDA0,

        /// <summary>
        /// CAN Message Select (File Message static communication)
        /// </summary>
        CANMessage = 0xFDA3,

        /// <summary>
        /// Speed Factor
        /// - Set the C3 Speed Factor
        /// </summary>
        C3Speed = 0xFDA4,

        /// <summary>
        /// IMS Enable enum
        /// </summary>
        IMSEnable = 0xFD99,

        /// <summary>
        /// IMS Source
        /// </summary>
        IMSSource = 0xFD96,

        /// <summary>
        /// IMS Adaption Factor
        /// </summary>
        IMSAdaptionFactor  = 0xFD95,
        // The names the sensor settings pages write under; each writes the record the page reads its value back from
        // (CANBusMessageUpdate the second source choice, R39CANMessageUpdate the CAN message's vehicle type).
        C3SpeedFactorUpdate = C3Speed,
        CANBusMessageUpdate = SecondSourceOfMotion,
        R39CANMessageUpdate = CANMessage,
        SecondSourceOfMotionAdaptionFactorParameter = IMSAdaptionFactor,
        SecondSourceOfMotionIMSEnableParameter = IMSEnable,
        SecondSourceOfMotionIMSUpdate = IMSSource,

    }
}
