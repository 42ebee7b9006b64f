using System.Collections.Generic;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    /// <summary>
    /// Holds the count of place records and the records that go with it.
    /// </summary>
    public class VuPlaceDailyWorkPeriodDataDefinition : IVuPlaceDailyWorkPeriodDataDefinition
  {
        private byte noOfPlaceRecords;
        private List<VuPlaceDailyWorkPeriodRecordDefinition> vuPlaceDailyWorkPeriodRecords;

        /// <summary>
        /// Number of records following
        /// </summary>
        public byte NoOfPlaceRecords
        {
            get { return noOfPlaceRecords; }
            set { noOfPlaceRecords = value; }
        }

        /// <summary>
        /// Place where the driver started or ended the daily work period
        /// </summary>
        public List<VuPlaceDailyWorkPeriodRecordDefinition> VuPlaceDailyWorkPeriodRecords
        {
            get { return vuPlaceDailyWorkPeriodRecords; }
            set { vuPlaceDailyWorkPeriodRecords = value; }
        }

    /// <summary>
    /// Default constructor
    /// </summary>
    public VuPlaceDailyWorkPeriodDataDefinition()
    {
      // An empty record starts with a count of zero and an empty list.
      noOfPlaceRecords = 0;
      vuPlaceDailyWorkPeriodRecords = new List<VuPlaceDailyWorkPeriodRecordDefinition>();
    }

    /// <summary>
    /// Fully populating constructor
    /// </summary>
    /// <param name="noOfRecords">Number of records following</param>
    /// <param name="records">Place where the driver started or ended the daily work period</param>
    public VuPlaceDailyWorkPeriodDataDefinition(byte noOfRecords, List<VuPlaceDailyWorkPeriodRecordDefinition> records)
    {
      // The list is kept by reference, not copied.
      noOfPlaceRecords = noOfRecords;
      vuPlaceDailyWorkPeriodRecords = records;
    }
  }
}
