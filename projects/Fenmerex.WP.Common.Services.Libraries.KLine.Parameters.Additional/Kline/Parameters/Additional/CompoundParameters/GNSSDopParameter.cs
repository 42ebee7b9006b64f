/*
 * Holds the GDOP, PDOP, TDOP, VDOP and HDOP values as plain decimal properties, with no logic.
 */
namespace Kline.Parameters.Additional.CompoundParameters
{
    public class GNSSDopParameter
    {
        public decimal GDOP { get; set; }
        public decimal PDOP { get; set; }
        public decimal TDOP { get; set; }
        public decimal VDOP { get; set; }
        public decimal HDOP { get; set; }
    }
}
