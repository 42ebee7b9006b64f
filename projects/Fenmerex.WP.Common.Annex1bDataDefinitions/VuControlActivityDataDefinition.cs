/*
 * Holds a vehicle unit's control-activity block as a one-byte count and a list of control records.
 * The count and the list are set separately, and nothing here ties NoOfControls to the list's
 * Count, so whoever fills the object must keep them equal. A byte count holds at most 255.
 */
using System.Collections.Generic;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
  public class VuControlActivityDataDefinition : IVuControlActivityDataDefinition
  {
        private byte noOfControls;
        private List<VuControlActivityRecordDefinition> vuControlActivityRecords;

        public byte NoOfControls
        {
            get { return noOfControls; }
            set { noOfControls = value; }
        }

        // There is no range check here as this field is an explicit count field
        public List<VuControlActivityRecordDefinition> VuControlActivityRecords
        {
            get { return vuControlActivityRecords; }
            set { vuControlActivityRecords = value; }
        }

        // Fully populating constructor
        public VuControlActivityDataDefinition(byte number, List<VuControlActivityRecordDefinition> records)
        {
            noOfControls = number;
            // Stores the caller's List object itself, so later edits to that list show through
            // VuControlActivityRecords.
            vuControlActivityRecords = records;
        }

        // Default constructor
        public VuControlActivityDataDefinition()
        {
        NoOfControls = 0;
        VuControlActivityRecords = new List<VuControlActivityRecordDefinition>();
      }
    }
}
