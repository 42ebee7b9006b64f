/*
 * Wraps a one-byte overspeed number in MimicType, from 0 to 255 and zero by default.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
namespace Fenmerex.WP.Common.Annex1bDataDefinitions 
{
	public class OverspeedNumberDefinition : MimicType<byte>
	{
		public OverspeedNumberDefinition(byte initVal) 
		{
			this.Value = initVal;
		}
        public OverspeedNumberDefinition() 
		{
			this.Value = 0;
		}
	}
}
