/*
 * Wraps a CertificateDefinition as a Vu certificate: either the caller's object itself, or a
 * freshly built default one from the parameterless constructor.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class VuCertificateDefinition : MimicType<CertificateDefinition>
    {
        public VuCertificateDefinition(CertificateDefinition initVal)
        {
            Value = initVal;
        }

        public VuCertificateDefinition()
        {
            Value = new CertificateDefinition();
        }
    }
}
