/*
 * Wraps a nation code as bytes, three zero bytes by default. KeyIdentifierDefinition reads indexes
 * 0 to 2.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
namespace Fenmerex.WP.Common.Annex1bDataDefinitions 
{
	public class NationAlphaDefinition : MimicType<byte[]>
	{
		public NationAlphaDefinition() 
		{
			this.Value = new byte[3];
		}
		public NationAlphaDefinition(byte[] initVal) 
		{
			this.Value = initVal;
		}
	}
}
