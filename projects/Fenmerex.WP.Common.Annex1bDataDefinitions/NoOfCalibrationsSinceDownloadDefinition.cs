/*
 * Wraps a 16-bit count of calibrations since the last download, ranging from 0 to 65535 and
 * starting at zero.
 */
using System;
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
namespace Fenmerex.WP.Common.Annex1bDataDefinitions 
{
	public class NoOfCalibrationsSinceDownloadDefinition : MimicType<UInt16>
	{
		public NoOfCalibrationsSinceDownloadDefinition(UInt16 initVal) 
		{
			this.Value = initVal;
		}
        public NoOfCalibrationsSinceDownloadDefinition() 
		{
			this.Value = 0;
		}
	}
}
