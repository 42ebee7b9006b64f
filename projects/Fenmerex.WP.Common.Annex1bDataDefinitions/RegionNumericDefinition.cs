/*
 * Wraps a one-byte numeric region code, zero by default. PlaceRecordDefinition uses it for the
 * daily work period region.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
namespace Fenmerex.WP.Common.Annex1bDataDefinitions 
{
	public class RegionNumericDefinition : MimicType<byte>
	{
		public RegionNumericDefinition(byte initVal) 
		{
			this.Value = initVal;
		}
        public RegionNumericDefinition() 
		{
			this.Value = 0;
		}
	}
}
