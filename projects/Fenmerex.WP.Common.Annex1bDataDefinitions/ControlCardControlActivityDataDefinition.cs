/*
 * Pairs a newest-record pointer, the property spelled ControlPointerNewsetRecord, with a list of
 * ControlActivityRecordDefinition entries. Nothing here checks the pointer against the list.
 */
using System.Collections.Generic;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class ControlCardControlActivityDataDefinition : IControlCardControlActivityDataDefinition
    {
        private NoOfControlActivityRecordsDefinition controlPointerNewsetRecord;
        public NoOfControlActivityRecordsDefinition ControlPointerNewsetRecord
        {
            get { return controlPointerNewsetRecord; }
            set { controlPointerNewsetRecord = value; }
        }
        private List<ControlActivityRecordDefinition> controlActivityRecords;
        public List<ControlActivityRecordDefinition> ControlActivityRecords
        {
            get { return controlActivityRecords; }
            set { controlActivityRecords = value; }
        }

        /// <summary>
        /// Both arguments are kept by reference, so the list stays the caller's and later changes
        /// to it appear here.
        /// </summary>
        public ControlCardControlActivityDataDefinition(NoOfControlActivityRecordsDefinition pointer,
            List<ControlActivityRecordDefinition> records) 
        {
            this.controlPointerNewsetRecord = pointer;
            this.controlActivityRecords = records;
        }

        /// <summary>
        /// Gives an empty list and a new pointer, so neither property starts null.
        /// </summary>
        public ControlCardControlActivityDataDefinition()
        {
            this.controlPointerNewsetRecord = new NoOfControlActivityRecordsDefinition();
            this.controlActivityRecords = new List<ControlActivityRecordDefinition>();
        }
    }
}
