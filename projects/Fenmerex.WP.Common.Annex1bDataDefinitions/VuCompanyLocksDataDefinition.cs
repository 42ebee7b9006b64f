/*
 * Holds a vehicle unit's company-lock block as a one-byte count and a list of lock records. The
 * count and the list are set separately, and nothing here ties NoOfLocks to the list's Count, so
 * whoever fills the object must keep them equal. A byte count holds at most 255.
 */
using System.Collections.Generic;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class VuCompanyLocksDataDefinition : IVuCompanyLocksDataDefinition
    {
        private byte noOfLocks;
        private List<VuCompanyLocksRecordDefinition> vuCompanyLocksRecords;

        public byte NoOfLocks
        {
            get { return noOfLocks; }
            set { noOfLocks = value; }
        }

        // There is no range check here as this field is an explicit count field
        public List<VuCompanyLocksRecordDefinition> VuCompanyLocksRecords
        {
            get { return vuCompanyLocksRecords; }
            set { vuCompanyLocksRecords = value; }
        }

        // Fully populating constructor
        public VuCompanyLocksDataDefinition(byte number, List<VuCompanyLocksRecordDefinition> records)
        {
            noOfLocks = number;
            // Stores the caller's List object itself, so later edits to that list show through
            // VuCompanyLocksRecords.
            vuCompanyLocksRecords = records;
        }

        // Default constructor
        public VuCompanyLocksDataDefinition()
        {
        NoOfLocks = 0;
        VuCompanyLocksRecords = new List<VuCompanyLocksRecordDefinition>();
      }
  }
}
