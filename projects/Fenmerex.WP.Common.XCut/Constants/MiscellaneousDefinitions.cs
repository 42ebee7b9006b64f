/*
 * Base of the constant chain; Iso14229Definitions and the classes below it inherit both bytes.
 */
namespace Fenmerex.WP.Common.XCut.Constants
{
    /// <summary>
    /// Miscellaneous Definitions
    /// </summary>
    public class MiscellaneousDefinitions
    {
        public const byte D_NA = 0xFA;
        public const byte ACKSBMSG = 0x83;
    }
}
