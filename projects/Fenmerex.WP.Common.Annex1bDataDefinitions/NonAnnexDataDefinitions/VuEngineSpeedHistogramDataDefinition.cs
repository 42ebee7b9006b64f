/*
 * Holds an engine speed histogram as a record count plus a list of per-card records, each carrying
 * its own list of time values per engine speed range. The count is stored independently of the
 * list, and neither constructor compares the two. The parameterless constructor starts with zero
 * and an empty list. The other constructor stores the given list reference, so the caller and this
 * object share it.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.NonAnnexDataDefinitions.Interfaces;
using System;
using System.Collections.Generic;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions.NonAnnexDataDefinitions
{
	public class VuEngineSpeedHistogramDataDefinition : IVuEngineSpeedHistogramDataDefinition
	{
		UInt16 noOfEngineSpeedHistogramRecords;
		List<VuEngineSpeedHistogramRecordDefinition> vuEngineSpeedHistogramRecords;

		public UInt16 NoOfEngineSpeedHistogramRecords
		{
			get { return noOfEngineSpeedHistogramRecords; }
			set { noOfEngineSpeedHistogramRecords = value; }
		}
		public List<VuEngineSpeedHistogramRecordDefinition> VuEngineSpeedHistogramRecords
		{
			get { return vuEngineSpeedHistogramRecords; }
			set { vuEngineSpeedHistogramRecords = value; }
		}

		public VuEngineSpeedHistogramDataDefinition() 
		{
			this.noOfEngineSpeedHistogramRecords = 0;
			this.vuEngineSpeedHistogramRecords = new List<VuEngineSpeedHistogramRecordDefinition>();
		}
		public VuEngineSpeedHistogramDataDefinition(UInt16 noOfRanges, List<VuEngineSpeedHistogramRecordDefinition> records)
		{
			this.noOfEngineSpeedHistogramRecords = noOfRanges;
			this.vuEngineSpeedHistogramRecords = records;
		}
	}
}
