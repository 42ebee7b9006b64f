/*
 * Holds a unit's time adjustment records in a list together with a byte count, so the count can
 * only represent 0 to 255. The count is a separate field, set as given, and is not derived from
 * the list's length.
 */
using System.Collections.Generic;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class VuTimeAdjustmentDataDefinition : IVuTimeAdjustmentDataDefinition
    {
        private byte noOfVuTimeAdjRecords;
        public byte NoOfVuTimeAdjRecords
        {
            get { return noOfVuTimeAdjRecords; }
            set { noOfVuTimeAdjRecords = value; }
        }

        private List<VuTimeAdjustmentRecordDefinition> vuTimeAdjustmentRecords;
        public  List<VuTimeAdjustmentRecordDefinition> VuTimeAdjustmentRecords
        {
            get { return vuTimeAdjustmentRecords; }
            set { vuTimeAdjustmentRecords = value; }
        }

        public VuTimeAdjustmentDataDefinition(byte noOfRecords, List<VuTimeAdjustmentRecordDefinition> records)
        {
            this.noOfVuTimeAdjRecords = noOfRecords;
            this.vuTimeAdjustmentRecords = records;
        }

        /// <summary>
        /// The default state is an empty, non-null list with the count at 0.
        /// </summary>
        public VuTimeAdjustmentDataDefinition()
        {
            this.noOfVuTimeAdjRecords = 0;
            this.vuTimeAdjustmentRecords = new List<VuTimeAdjustmentRecordDefinition>();
        }
    }
}
