/*
 * Wraps a one-byte faults-per-type count in MimicType, from 0 to 255 and starting at zero.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
namespace Fenmerex.WP.Common.Annex1bDataDefinitions 
{
	public class NoOfFaultsPerTypeDefinition : MimicType<byte>
	{
		public NoOfFaultsPerTypeDefinition(byte initVal) 
		{
			this.Value = initVal;
		}
        public NoOfFaultsPerTypeDefinition() 
		{
			this.Value = 0;
		}
	}
}
