/*
 * Pairs a newest-record pointer of type NoOfCompanyActivityRecordsDefinition with a list of
 * CompanyActivityRecordDefinition entries. Nothing here checks that the pointer falls within the
 * list.
 */
using System.Collections.Generic;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    //ICompanyActivityData
    public class CompanyActivityDataDefinition : ICompanyActivityDataDefinition
    {
        private NoOfCompanyActivityRecordsDefinition companyPointerNewestRecord;
        public NoOfCompanyActivityRecordsDefinition CompanyPointerNewestRecord
        {
            get { return companyPointerNewestRecord; }
            set { companyPointerNewestRecord = value; }
        }

        private List<CompanyActivityRecordDefinition> companyActivityRecords;
        public List<CompanyActivityRecordDefinition> CompanyActivityRecords
        {
            get { return companyActivityRecords; }
            set { companyActivityRecords = value; }
        }

        /// <summary>
        /// Stores the given list by reference; a null list makes CompanyActivityRecords null.
        /// </summary>
        public CompanyActivityDataDefinition(NoOfCompanyActivityRecordsDefinition pointer, List<CompanyActivityRecordDefinition> actRecords)
        {
            this.companyPointerNewestRecord = pointer;
            this.companyActivityRecords = actRecords;
        }

        /// <summary>
        /// Builds an empty list and a fresh pointer, so neither property starts null.
        /// </summary>
        public CompanyActivityDataDefinition()
        {
            this.companyPointerNewestRecord = new NoOfCompanyActivityRecordsDefinition();
            this.companyActivityRecords = new List<CompanyActivityRecordDefinition>();
        }
    }
}
