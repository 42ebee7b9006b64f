/*
 * Holds a lower and an upper current limit, both as floats.
 */
namespace Kline.Parameters.Additional.CompoundParameters
{
    public class MSPowerParameter
    {
        public float MSUnderCurrentLimit { get; set; }
        public float MSOverCurrentLimit { get; set; }
    }
}
