/*
 * Holds one engine speed histogram entry for a driver card: the full card number, the card
 * insertion and withdrawal times, and a list of TimeEngineRPMRangesDefinition values. The
 * parameterless constructor creates default objects and an empty list, so no property starts null.
 * The other constructor stores the given references as they are, so any null passed in stays null.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.NonAnnexDataDefinitions.Interfaces;
using System.Collections.Generic;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions.NonAnnexDataDefinitions
{
	public class VuEngineSpeedHistogramRecordDefinition : IVuEngineSpeedHistogramRecordDefinition
	{
		FullCardNumberDefinition driverCardNumber;
		TimeRealDefinition cardInsertionTime;
		TimeRealDefinition cardWithdrawlTime;
        List<TimeEngineRPMRangesDefinition> timeRPMRanges;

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
        public List<TimeEngineRPMRangesDefinition> TimeRPMRanges
		{
            get { return timeRPMRanges; }
            set { timeRPMRanges = value; }
		}

		public VuEngineSpeedHistogramRecordDefinition() 
		{
			// A default FullCardNumberDefinition in turn allocates its own type, member state and
			// number parts.
			this.driverCardNumber = new FullCardNumberDefinition();
			this.cardInsertionTime = new TimeRealDefinition();
			this.cardWithdrawlTime = new TimeRealDefinition();
            this.timeRPMRanges = new List<TimeEngineRPMRangesDefinition>();
		}
		public VuEngineSpeedHistogramRecordDefinition(FullCardNumberDefinition cardNum, TimeRealDefinition insertionTime, 
			TimeRealDefinition withdrawlTime, List<TimeEngineRPMRangesDefinition> rpmRanges)
		{
			this.driverCardNumber = cardNum;
			this.cardInsertionTime = insertionTime;
			this.cardWithdrawlTime = withdrawlTime;
            this.timeRPMRanges = rpmRanges;
		}
	}
}
