/*
 * Wraps one 16-bit time value for an engine speed range. VuEngineSpeedHistogramRecordDefinition
 * keeps a list of these.
 */
using System;
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.NonAnnexDataDefinitions 
{
	public class TimeEngineRPMRangesDefinition : MimicType<UInt16>
	{
		public TimeEngineRPMRangesDefinition() 
		{
			this.Value = 0;
		}
		public TimeEngineRPMRangesDefinition(UInt16 initVal) 
		{
			this.Value = initVal;
		}
	}
}
