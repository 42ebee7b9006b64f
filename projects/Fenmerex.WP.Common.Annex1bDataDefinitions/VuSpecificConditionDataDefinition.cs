/*
 * Keeps a unit's specific condition records in a list, alongside a separate ushort count of them
 * that can range from 0 to 65535. The count is stored as given and is not computed from the list.
 * The two agree only if the code that fills them keeps them in step.
 */
using System.Collections.Generic;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class VuSpecificConditionDataDefinition : IVuSpecificConditionDataDefinition
    {
        private ushort noOfSpecificCondtionRecords;
        public ushort NoOfSpecificCondtionRecords
        {
            get { return noOfSpecificCondtionRecords; }
            set { noOfSpecificCondtionRecords = value; }
        }

        private List<SpecificConditionRecordDefinition> specificConditionRecords;
        public  List<SpecificConditionRecordDefinition> SpecificConditionRecords
        {
            get { return specificConditionRecords; }
            set { specificConditionRecords = value; }
        }

        public VuSpecificConditionDataDefinition(ushort noOfRecords, List<SpecificConditionRecordDefinition> records)
        {
            this.noOfSpecificCondtionRecords = noOfRecords;
            this.specificConditionRecords = records;
        }

        /// <summary>
        /// Starts empty, with the count at 0 and a new list, so the list is not null after this
        /// constructor.
        /// </summary>
        public VuSpecificConditionDataDefinition()
        {
            this.noOfSpecificCondtionRecords = 0;
            this.specificConditionRecords = new List<SpecificConditionRecordDefinition>();
        }
    }
}
