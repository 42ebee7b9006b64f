/*
 * Immutable result of a 1000 meter test: the odometer reading after the test, the distance
 * travelled, the accuracy and a pass flag, all set once by the internal constructor. Only code in
 * this assembly can create it, and other code reads it through
 * IOneThousandMeterTestResultsMessage.
 */
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages
{
    internal class OneThousandMeterTestResultsMessage : IOneThousandMeterTestResultsMessage
    {
        #region Constructors
		internal OneThousandMeterTestResultsMessage(decimal odometerAfterTest, decimal distanceTravelled, 
			decimal accuracy, bool passedTest)
        {
            OdometerAfterTest = odometerAfterTest;
            DistanceTravelled = distanceTravelled;
            Accuracy = accuracy;
            PassedTest = passedTest;
        }
        #endregion

		#region Properties
	    public decimal OdometerAfterTest { get; private set; }
        public decimal DistanceTravelled { get; private set; }
        public decimal Accuracy { get; private set; }
        public bool PassedTest { get; private set; }
		#endregion
    }
}
