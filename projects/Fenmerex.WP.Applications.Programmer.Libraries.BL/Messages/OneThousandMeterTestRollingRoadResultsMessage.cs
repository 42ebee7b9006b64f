/*
 * Extends the shared 1000 m results message with the distance measured on the rolling road and the
 * vehicle's VIN.
 */
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages
{
    /// <summary>
    /// Message class that is sent when the rolling road 1000m test is done.
    /// </summary>
    internal sealed class OneThousandMeterTestRollingRoadResultsMessage : OneThousandMeterTestResultsMessage, IOneThousandMeterTestRollingRoadResultsMessage
    {
        /// <summary>
        /// The odometer reading, travelled distance, accuracy and pass flag go to the base class.
        /// The measured distance is kept here, separate from the travelled one, and no relation
        /// between the two is checked.
        /// </summary>
        internal OneThousandMeterTestRollingRoadResultsMessage(decimal odometerAfterTest, decimal distanceMeasured, decimal distanceTravelled, decimal accuracy, bool passedTest, string vin)
            : base(odometerAfterTest, distanceTravelled, accuracy, passedTest)
        {
            DistanceMeasured = distanceMeasured;
            VIN = vin;
        }

        public decimal DistanceMeasured { get; private set; }

        public string VIN { get; private set; }
    }
}
