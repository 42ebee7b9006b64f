/*
 * Wraps a one-byte manual input flag in MimicType. It is zero unless a value is given.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
namespace Fenmerex.WP.Common.Annex1bDataDefinitions 
{
	public class ManualInputFlagDefinition : MimicType<byte>
	{
		public ManualInputFlagDefinition(byte initVal) 
		{
			this.Value = initVal;
		}
        public ManualInputFlagDefinition() 
		{
			this.Value = 0;
		}
	}
}
