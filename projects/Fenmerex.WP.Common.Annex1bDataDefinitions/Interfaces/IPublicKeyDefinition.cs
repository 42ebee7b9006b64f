/*
 * Splits a public key into separate modulus and public exponent definition objects, each set on
 * its own.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IPublicKeyDefinition
    {
        RSAKeyModulusDefinition RsaKeyModulus { get; set; }
        RSAKeyPublicExponentDefinition RsaKeyPublicExponent { get; set; }
    }
}
