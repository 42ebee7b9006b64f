/*
 * Groups an RSA modulus and a public exponent. By default the modulus is 128 zero bytes and the
 * exponent a fresh default object. The other constructor stores the given objects by reference, so
 * the modulus length is whatever the caller supplied.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
	public class PublicKeyDefinition : IPublicKeyDefinition
	{
		RSAKeyModulusDefinition rsaKeyModulus;
		RSAKeyPublicExponentDefinition rsaKeyPublicExponent;

		public RSAKeyModulusDefinition RsaKeyModulus
		{
			get { return rsaKeyModulus; }
			set { rsaKeyModulus = value; }
		}
		public RSAKeyPublicExponentDefinition RsaKeyPublicExponent
		{
			get { return rsaKeyPublicExponent; }
			set { rsaKeyPublicExponent = value; }
		}

		public PublicKeyDefinition(RSAKeyModulusDefinition modulus, RSAKeyPublicExponentDefinition exponent) 
		{
			this.rsaKeyModulus = modulus;
			this.rsaKeyPublicExponent = exponent;
		}
		public PublicKeyDefinition() 
		{
			this.rsaKeyModulus = new RSAKeyModulusDefinition();
			this.rsaKeyPublicExponent = new RSAKeyPublicExponentDefinition();
		}
	}
}
