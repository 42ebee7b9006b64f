/*
 * Pairs a full card number with a place record for one daily-work-period entry of a vehicle unit.
 * Both properties are plain field accessors with no checks. The default constructor creates a new
 * value for each of the two fields, and the other constructor stores the two values it is given.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
  public class VuPlaceDailyWorkPeriodRecordDefinition : IVuPlaceDailyWorkPeriodRecordDefinition
  {
        private FullCardNumberDefinition fullCardNumber;
        private PlaceRecordDefinition placeRecord;

        public FullCardNumberDefinition FullCardNumber
        {
            get { return fullCardNumber; }
            set { fullCardNumber = value; }
        }
        public PlaceRecordDefinition PlaceRecord
        {
            get { return placeRecord; }
            set { placeRecord = value; }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <remarks>
        /// Re-assignment via properties is possible.
        /// </remarks>
        public VuPlaceDailyWorkPeriodRecordDefinition()
    {
      fullCardNumber = new FullCardNumberDefinition();
      placeRecord = new PlaceRecordDefinition();
    }

    /// <summary>
    /// Fully populating constructor
    /// </summary>
    public VuPlaceDailyWorkPeriodRecordDefinition(FullCardNumberDefinition cardNum, PlaceRecordDefinition place)
    {
        // The card number and the place are stored separately, so nothing here keeps them
        // consistent with each other.
        fullCardNumber = cardNum;
        placeRecord = place;
    }
  }
}
