/*
 * Wraps a region code as bytes: three zero bytes by default, or the given array as it is.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
namespace Fenmerex.WP.Common.Annex1bDataDefinitions 
{
	public class RegionAlphaDefinition : MimicType<byte[]>
	{
		public RegionAlphaDefinition() 
		{
			this.Value = new byte[3];
		}
		public RegionAlphaDefinition(byte[] initVal) 
		{
			this.Value = initVal;
		}
	}
}
