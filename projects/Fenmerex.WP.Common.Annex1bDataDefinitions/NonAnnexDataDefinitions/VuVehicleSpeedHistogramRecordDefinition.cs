/*
 * Holds one vehicle speed histogram entry for a driver card: the full card number, the card
 * insertion and withdrawal times, and a list of TimeVehicleSpeedRangeDefinition values. The
 * parameterless constructor builds default objects and an empty list, so no property starts null.
 * The other constructor stores the given references directly, so any null passed in stays null.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.NonAnnexDataDefinitions.Interfaces;
using System.Collections.Generic;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions.NonAnnexDataDefinitions
{
	public class VuVehicleSpeedHistogramRecordDefinition : IVuVehicleSpeedHistogramRecordDefinition
	{
		FullCardNumberDefinition driverCardNumber;
		TimeRealDefinition cardInsertionTime;
		TimeRealDefinition cardWithdrawlTime;
        /// <summary>
        /// Each entry stores three-second units, and TimeInSeconds on an entry converts them to
        /// seconds. For example, a stored 20 reads as 60 seconds.
        /// </summary>
        List<TimeVehicleSpeedRangeDefinition> timeSpeedRanges;

		public FullCardNumberDefinition DriverCardNumber
		{
			get { return driverCardNumber; }
			set { driverCardNumber = value; }
		}
		public TimeRealDefinition CardInsertionTime
		{
			get { return cardInsertionTime; }
			set { cardInsertionTime = value; }
		}
		public TimeRealDefinition CardWithdrawlTime
		{
			get { return cardWithdrawlTime; }
			set { cardWithdrawlTime = value; }
		}
        public List<TimeVehicleSpeedRangeDefinition> TimeSpeedRanges
		{
            get { return timeSpeedRanges; }
            set { timeSpeedRanges = value; }
		}

		public VuVehicleSpeedHistogramRecordDefinition() 
		{
			this.driverCardNumber = new FullCardNumberDefinition();
			this.cardInsertionTime = new TimeRealDefinition();
			this.cardWithdrawlTime = new TimeRealDefinition();
            this.timeSpeedRanges = new List<TimeVehicleSpeedRangeDefinition>();
		}
		public VuVehicleSpeedHistogramRecordDefinition(FullCardNumberDefinition cardNum, TimeRealDefinition insertionTime, 
			TimeRealDefinition withdrawlTime, List<TimeVehicleSpeedRangeDefinition> speedRanges)
		{
			this.driverCardNumber = cardNum;
			this.cardInsertionTime = insertionTime;
			this.cardWithdrawlTime = withdrawlTime;
            this.timeSpeedRanges = speedRanges;
		}
	}
}
