/*
 * Holds two byte values: the weekly drive time and the availability added to rest time.
 */
namespace Kline.Parameters.Additional.CompoundParameters
{
    public class QUARIREXDutyParameters
    {
        public byte WeeklyDriveTime { get; set; }
        public byte AvailabilityAddedToRestTime { get; set; }
    }
}
