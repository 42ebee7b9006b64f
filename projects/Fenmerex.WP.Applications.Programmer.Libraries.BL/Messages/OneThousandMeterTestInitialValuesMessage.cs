/*
 * Carries the values recorded at the start of a 1000 m test: the odometer reading before the test
 * and a K-factor, both read-only after construction.
 */
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages
{
    internal sealed class OneThousandMeterTestInitialValuesMessage : IOneThousandMeterTestInitialValuesMessage
    {
        /// <summary>
        /// The odometer-only constructor chains to the two-argument one, so KFactor is 0.
        /// </summary>
        internal OneThousandMeterTestInitialValuesMessage(decimal odo)
            : this(0, odo)
        {
        }

        internal OneThousandMeterTestInitialValuesMessage(ushort kfactor, decimal odo)
        {
            KFactor = kfactor;
            OdometerBeforeTest = odo;
        }

        public ushort KFactor { get; private set; }

        public decimal OdometerBeforeTest { get; private set; }
    }
}
