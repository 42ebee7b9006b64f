/*
 * Wraps a public key in MimicType. The parameterless constructor creates a new
 * PublicKeyDefinition, and the other constructor stores the given key.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class VuPublicKeyDefinition : BaseClasses.MimicType<PublicKeyDefinition>
    {
        public VuPublicKeyDefinition()
        {
            Value = new PublicKeyDefinition();
        }

        public VuPublicKeyDefinition(PublicKeyDefinition initVal)
        {
            Value = initVal;
        }
    }
}
