/*
 * Holds a record count and a list of D1/D2 status records. The count is a separate field that
 * neither constructor checks against the list length, so the two agree only if callers keep them
 * in step. The default is zero with an empty list. The other constructor stores the given list
 * reference, so later changes to that list show here.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.NonAnnexDataDefinitions.Interfaces;
using System;
using System.Collections.Generic;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions.NonAnnexDataDefinitions
{
	public class VuD1D2StatusDataDefinition : IVuD1D2StatusDataDefinition
	{
		UInt16 noOfVuD1D2StatusRecords;
		List<VuD1D2StatusRecordDefinition> vuD1D2StatusRecords;

		public UInt16 NoOfVuD1D2StatusRecords
		{
			get { return noOfVuD1D2StatusRecords; }
			set { noOfVuD1D2StatusRecords = value; }
		}
		public List<VuD1D2StatusRecordDefinition> VuD1D2StatusRecords
		{
			get { return vuD1D2StatusRecords; }
			set { vuD1D2StatusRecords = value; }
		}

		public VuD1D2StatusDataDefinition() 
		{
			this.noOfVuD1D2StatusRecords = 0;
			this.vuD1D2StatusRecords = new List<VuD1D2StatusRecordDefinition>();
		}
		public VuD1D2StatusDataDefinition(UInt16 noOfRecords, List<VuD1D2StatusRecordDefinition> records)
		{
			this.noOfVuD1D2StatusRecords = noOfRecords;
			this.vuD1D2StatusRecords = records;
		}
	}
}
