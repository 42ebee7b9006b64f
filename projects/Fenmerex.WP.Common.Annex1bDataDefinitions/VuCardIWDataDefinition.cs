/*
 * Keeps card records in a list with a separate ushort count. The two are stored independently, so
 * the count can disagree with the list length unless callers keep them in step. A default instance
 * has a count of 0 and an empty list.
 */
using System.Collections.Generic;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class VuCardIWDataDefinition : IVuCardIWDataDefinition
    {
        private ushort noOfIWRecords;
        public ushort NoOfIWRecords
        {
            get { return noOfIWRecords; }
            set { noOfIWRecords = value; }
        }

        private List<VuCardIWRecordDefinition> vuCardIWRecords;
        public List<VuCardIWRecordDefinition> VuCardIWRecords
        {
            get { return vuCardIWRecords; }
            set { vuCardIWRecords = value; }
        }

        public VuCardIWDataDefinition(ushort noOfRecords, List<VuCardIWRecordDefinition> records)
        {
            NoOfIWRecords = noOfRecords;
            VuCardIWRecords = records;
        }

        public VuCardIWDataDefinition()
        {
            noOfIWRecords = 0;
            vuCardIWRecords = new List<VuCardIWRecordDefinition>();
        }
    }
}
