/*
 * Wraps an RSAKeyPrivateExponentDefinition: either the one passed in, kept as is, or a new default
 * from the parameterless constructor.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class CardPrivateKeyDefinition : MimicType<RSAKeyPrivateExponentDefinition>
    {
        public CardPrivateKeyDefinition(RSAKeyPrivateExponentDefinition privateKey)
        {
            Value = privateKey;
        }

        public CardPrivateKeyDefinition()
        {
            Value = new RSAKeyPrivateExponentDefinition();
        }
    }
}
