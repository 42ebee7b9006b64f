/*
 * Holds three byte-sized settings named DDS, WTD and DDSWarnings, with no behaviour.
 */
namespace Kline.Parameters.Additional.CompoundParameters
{
    public class LegislationParameter
    {
        public byte DDS { get; set; }
        public byte WTD { get; set; }
        public byte DDSWarnings { get; set; }
    }
}
