/*
 * Wraps a one-byte count of card place records in MimicType, ranging from 0 to 255 and zero by
 * default.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
namespace Fenmerex.WP.Common.Annex1bDataDefinitions 
{
	public class NoOfCardPlaceRecordsDefinition : MimicType<byte>
	{
		public NoOfCardPlaceRecordsDefinition(byte initVal) 
		{
			this.Value = initVal;
		}
        public NoOfCardPlaceRecordsDefinition() 
		{
			this.Value = 0;
		}
	}
}
