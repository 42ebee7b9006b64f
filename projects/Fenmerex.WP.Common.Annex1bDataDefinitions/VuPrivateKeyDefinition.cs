/*
 * Wraps an RSA private exponent in the MimicType base. The parameterless constructor supplies a
 * new exponent, so Value starts non-null.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class VuPrivateKeyDefinition : BaseClasses.MimicType<RSAKeyPrivateExponentDefinition>
    {
        public VuPrivateKeyDefinition()
        {
            Value = new RSAKeyPrivateExponentDefinition();
        }

        public VuPrivateKeyDefinition(RSAKeyPrivateExponentDefinition initVal)
        {
            Value = initVal;
        }
    }
}
