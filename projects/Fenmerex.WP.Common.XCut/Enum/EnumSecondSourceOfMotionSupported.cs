namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    /// Status of CAN channels as it pertains to second source of motion.
    /// </summary>
    /// <remarks>
    ///
    /// By the time the flag ends up in the tacho it will bit packed into one parameter, combined with the units, etc.
    /// "Fenmerex.LV.ActivCanStack.API.XCut.Enum.EnumSecondSourceOfMotionSupported"
    /// </remarks>
    public enum EnumSecondSourceOfMotionSupported
    {
        // Note: only to be used for WP Import Test(no CAN message) and TestBench(no CAN message) sources (3 bits)
        /// <summary>
        /// Explicitly set 2nd source to unsupported ('Disabled')
        /// </summary>
        [System.ComponentModel.Description("Disabled")]
        Unsupported   = 0x00,
        
        /// <summary>
        /// CAN2 Supported 2nd source of motion
        /// </summary>
        [System.ComponentModel.Description("ACANONLY")]
        SupportedACAN = 0x01,

        /// <summary>
        /// CAN1 Supported 2nd source of motion
        /// </summary>
        [System.ComponentModel.Description("CCANONLY")]
        SupportedCCAN = 0x02,

        /// <summary>
        /// Both CANs can be used for 2nd source of motion
        /// </summary>
        [System.ComponentModel.Description("ACANAndCCAN")]
        SupportedACANandCCAN = 0x03,
    
        /// <summary>
        /// C3 Supported 2nd source of motion
        /// </summary>
        [System.ComponentModel.Description("C3ENABLED")]
        SupportedC3 = 0x04,
        // The names the sensor settings page writes and reads, with their members' texts (the page's text lookup goes
        // by the value's name, which may be either).
        [System.ComponentModel.Description("ACANAndCCAN")]
        ACANAndCCAN = SupportedACANandCCAN,
        [System.ComponentModel.Description("ACANONLY")]
        ACANOnly = SupportedACAN,
        [System.ComponentModel.Description("C3ENABLED")]
        C3Mode = SupportedC3,
        [System.ComponentModel.Description("CCANONLY")]
        CCANOnly = SupportedCCAN,
        [System.ComponentModel.Description("Disabled")]
        Disabled = Unsupported,
        NOT_SUPPORTED = 10,
    }
}
