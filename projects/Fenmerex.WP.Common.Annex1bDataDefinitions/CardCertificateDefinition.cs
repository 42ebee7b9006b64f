/*
 * Wraps a CertificateDefinition, building a new one through its parameterless constructor when
 * none is passed, otherwise keeping the given instance.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class CardCertificateDefinition : MimicType<CertificateDefinition>
    {
        public CardCertificateDefinition()
        {
            Value = new CertificateDefinition();
        }

        public CardCertificateDefinition(CertificateDefinition initVal)
        {
            Value = initVal;
        }
    }
}
