/*
 * Carries the seconds left in a running 1000 m test as a read-only value; the constructor stores
 * any int, negative included.
 */
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages
{
    internal sealed class OneThousandMeterTestInProgressMessage : IOneThousandMeterTestInProgressMessage
    {
        public OneThousandMeterTestInProgressMessage(int value)
        {
            SecondsRemaining = value;
        }

        public int SecondsRemaining { get; private set; }
    }
}
