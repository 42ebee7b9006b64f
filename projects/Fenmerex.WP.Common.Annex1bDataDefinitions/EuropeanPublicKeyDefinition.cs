/*
 * Wraps a PublicKeyDefinition. The default constructor makes a new one, and the other keeps the
 * caller's instance by reference.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class EuropeanPublicKeyDefinition : MimicType<PublicKeyDefinition>
    {
        public EuropeanPublicKeyDefinition(PublicKeyDefinition initVal) 
        {
            this.Value = initVal;
        }

        public EuropeanPublicKeyDefinition()
        {
            this.Value = new PublicKeyDefinition();
        }
    }
}
