namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    /// Types of formats of real time and persistent data clock configuration outside of the normal config file,
    /// these can be used to determine how the configuration information is to be parsed.
    /// </summary>
    public enum EnumSE5000ConfigFormat : byte
    {
        /// <summary>
        /// Receiving software version (sub-board) is pre-7.6
        /// </summary>
        ConfigFormatPre7_6 = 0x00,

        /// <summary>
        /// Receiving software version (sub-board) is post-7.6
        /// </summary>
        ConfigFormatPost7_6 = 0x01,
   
        /// <summary>
        /// Generic config data is to be interrogated, see other SE5000 values to know what value the flash check sum is on.
        /// </summary>
        GenericConfigFormat = 0xFF,
    }
}
