/*
 * Wraps an RSA modulus as bytes: 128 zero bytes by default, or the given array unchanged.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
namespace Fenmerex.WP.Common.Annex1bDataDefinitions 
{
	public class RSAKeyModulusDefinition : MimicType<byte[]>
	{
		public RSAKeyModulusDefinition() 
		{
			this.Value = new byte[128];
		}
		public RSAKeyModulusDefinition(byte[] initVal) 
		{
			this.Value = initVal;
		}
	}
}
