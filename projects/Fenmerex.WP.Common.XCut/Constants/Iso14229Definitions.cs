/*
 * Holds byte constants only, as const fields, and extends MiscellaneousDefinitions, so those two
 * constants are also reachable through this class and through the classes derived from it.
 */
namespace Fenmerex.WP.Common.XCut.Constants
{
    /// <summary>
    /// ISO-14229
    /// </summary>
    public class Iso14229Definitions : MiscellaneousDefinitions
    {
        public const byte RSDBI = 0x24;
        public const byte LC = 0x87;
        public const byte SIDNR = 0x7f;
        public const byte IMLOIF = 0x13;
        public const byte VBTWFBR = 0x01;
        public const byte VBTWSBR = 0x02;
        public const byte TB = 0x03;
        public const byte RESPREQ_Y = 0x01;
        public const byte RESPREQ_NO = 0x02;
    }
}
