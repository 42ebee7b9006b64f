/*
 * Wraps a one-byte count of calibration records, so it holds 0 to 255, starting at zero.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
namespace Fenmerex.WP.Common.Annex1bDataDefinitions 
{
	public class NoOfCalibrationRecordsDefinition : MimicType<byte>
	{
		public NoOfCalibrationRecordsDefinition(byte initVal) 
		{
			this.Value = initVal;
		}
        public NoOfCalibrationRecordsDefinition() 
		{
			this.Value = 0;
		}
	}
}
