/*
 * Wraps a certificate as a byte array: 194 zeroed bytes by default, otherwise the caller's array
 * kept as is, whatever its length.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    //ICertificate
    public class CertificateDefinition : MimicType<byte[]>
    {
        public CertificateDefinition()
        {
            this.Value = new byte[194];
        }

        public CertificateDefinition(byte[] initVal)
        {
            this.Value = initVal;
        }
    }
}
