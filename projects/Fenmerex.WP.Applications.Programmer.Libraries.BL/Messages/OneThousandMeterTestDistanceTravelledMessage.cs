/*
 * Reports the distance travelled in a 1000 m test, converting the millimetres passed in to metres
 * on construction; for example, 1,234,500 mm becomes 1234.5 m.
 */
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages
{
    public sealed class OneThousandMeterTestDistanceTravelledMessage : IOneThousandMeterTestDistanceTravelledMessage
    {
        public OneThousandMeterTestDistanceTravelledMessage(decimal distanceInMillimeters)
        {
            DistanceInMeters = distanceInMillimeters / 1000M;
        }

        public decimal DistanceInMeters { get; private set; }
    }
}
