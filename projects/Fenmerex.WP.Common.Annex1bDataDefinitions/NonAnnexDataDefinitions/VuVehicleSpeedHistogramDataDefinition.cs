/*
 * Holds a vehicle speed histogram as a record count plus a list of per-card records, each carrying
 * three-second time units per speed range. The count is kept separately from the list, and neither
 * constructor checks that they match. The parameterless constructor gives zero and an empty list.
 * The other constructor keeps the caller's list reference, so later changes to that list appear
 * here.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.NonAnnexDataDefinitions.Interfaces;
using System;
using System.Collections.Generic;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions.NonAnnexDataDefinitions
{
	public class VuVehicleSpeedHistogramDataDefinition : IVuVehicleSpeedHistogramDataDefinition
	{
		UInt16 noOfVuVehicleSpeedHistogramRecords;
		List<VuVehicleSpeedHistogramRecordDefinition> vuVehicleSpeedHistogramRecords;

		public UInt16 NoOfVuVehicleSpeedHistogramRecords
		{
			get { return noOfVuVehicleSpeedHistogramRecords; }
			set { noOfVuVehicleSpeedHistogramRecords = value; }
		}
		public List<VuVehicleSpeedHistogramRecordDefinition> VuVehicleSpeedHistogramRecords
		{
			get { return vuVehicleSpeedHistogramRecords; }
			set { vuVehicleSpeedHistogramRecords = value; }
		}

		public VuVehicleSpeedHistogramDataDefinition() 
		{
			this.noOfVuVehicleSpeedHistogramRecords = 0;
			this.vuVehicleSpeedHistogramRecords = new List<VuVehicleSpeedHistogramRecordDefinition>();
		}
		public VuVehicleSpeedHistogramDataDefinition(UInt16 noOfRanges, List<VuVehicleSpeedHistogramRecordDefinition> records)
		{
			this.noOfVuVehicleSpeedHistogramRecords = noOfRanges;
			this.vuVehicleSpeedHistogramRecords = records;
		}
	}
}
