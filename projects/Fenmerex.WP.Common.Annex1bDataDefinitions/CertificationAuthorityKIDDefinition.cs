/*
 * Describes a certification authority key identifier built from a numeric and an alphabetic nation
 * code, a key serial number, additional information bytes and a one-byte authority identifier,
 * each behind a read-write property.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class CertificationAuthorityKIDDefinition : ICertificationAuthorityKIDDefinition
    {
        /// <summary>
        /// The numeric and alphabetic nation fields are set separately, and nothing here checks
        /// that they name the same nation.
        /// </summary>
        private NationNumericDefinition nationNumeric;
        public NationNumericDefinition NationNumeric
        {
            get { return nationNumeric; }
            set { nationNumeric = value; }
        }
        private NationAlphaDefinition nationAlpha;
        public NationAlphaDefinition NationAlpha
        {
            get { return nationAlpha; }
            set { nationAlpha = value; }
        }
        private byte keySerialNumber;
        public byte KeySerialNumber
        {
            get { return keySerialNumber; }
            set { keySerialNumber = value; }
        }
        private byte[] additionalInfo;
        public byte[] AdditionalInfo
        {
            get { return additionalInfo; }
            set { additionalInfo = value; }
        }
        private byte caIdentifier;
        public byte CaIdentifier
        {
            get { return caIdentifier; }
            set { caIdentifier = value; }
        }

        /// <summary>
        /// Copies no data: the two nation objects and the additional-info array are the caller's
        /// instances, held by reference.
        /// </summary>
        public CertificationAuthorityKIDDefinition(NationNumericDefinition natNum, NationAlphaDefinition natAlpha, byte keySrNum, byte[] addInfo, byte caId) 
        {
            this.nationNumeric = natNum;
            this.nationAlpha = natAlpha;
            this.keySerialNumber = keySrNum;
            this.additionalInfo = addInfo;
            this.caIdentifier = caId;
        }

        /// <summary>
        /// The defaults are zero for both single bytes, two zero bytes of additional information
        /// and new empty nation objects.
        /// </summary>
        public CertificationAuthorityKIDDefinition() 
        {
            this.nationNumeric = new NationNumericDefinition();
            this.nationAlpha = new NationAlphaDefinition();
            this.keySerialNumber = 0;
            this.additionalInfo = new byte[2];
            this.caIdentifier = 0;
        }


    }
}
