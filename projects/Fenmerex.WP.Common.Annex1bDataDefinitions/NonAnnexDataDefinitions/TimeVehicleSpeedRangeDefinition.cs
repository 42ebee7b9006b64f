/*
 * Stores the time spent in a vehicle speed range as a 16-bit count of three-second units.
 * TimeInSeconds exposes it in seconds.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
using Fenmerex.WP.Common.Annex1bDataDefinitions.NonAnnexDataDefinitions.Interfaces;
using System;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions.NonAnnexDataDefinitions 
{
	public class TimeVehicleSpeedRangeDefinition : MimicType<UInt16>, ITimeVehicleSpeedRangeDefinition
	{
		public UInt32 TimeInSeconds
		{
			get { return Convert.ToUInt32(Value * 3); }
			// Integer division drops the remainder. For example, setting 100 seconds stores 33,
			// which reads back as 99.
			set { Value = (UInt16)(value / 3); }
		}

		public TimeVehicleSpeedRangeDefinition() 
		{
			this.Value = 0;
		}
		public TimeVehicleSpeedRangeDefinition(UInt16 initVal) 
		{
			this.Value = initVal;
		}
	}
}
