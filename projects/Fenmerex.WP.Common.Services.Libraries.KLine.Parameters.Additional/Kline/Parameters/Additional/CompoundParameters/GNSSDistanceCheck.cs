/*
 * Carries four unsigned 16-bit values for a GNSS distance check, among them the odometer
 * difference and the adjusted odometer distance.
 */
namespace Kline.Parameters.Additional.CompoundParameters
{
    public class GNSSDistanceCheck
    {
        public ushort GNSSDistance { get; set; }
        public ushort OdometerDifference { get; set; }
        public ushort TFerryTrain { get; set; }
        public ushort AdjustedOdometerDistance { get; set; }
    }
}
