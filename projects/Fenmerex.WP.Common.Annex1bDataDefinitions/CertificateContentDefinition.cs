/*
 * Groups the parts of a certificate's content: a one-byte profile identifier, authority and holder
 * key identifiers, a holder authorisation, an end-of-validity time and a public key. Each part
 * sits in a private field behind a read-write property, and the type is exposed through
 * ICertificateContentDefinition. Two constructors fill it either from the caller's parts or from
 * fresh defaults.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class CertificateContentDefinition : ICertificateContentDefinition
    {
        /// <summary>
        /// A plain byte, so any value from 0 to 255 is accepted; nothing checks it against a known
        /// set of profiles.
        /// </summary>
        private byte certificateProfileIdentifier;
        public byte CertificateProfileIdentifier
        {
            get { return certificateProfileIdentifier; }
            set { certificateProfileIdentifier = value; }
        }
        private KeyIdentifierDefinition certificationAuthorityReference;
        public KeyIdentifierDefinition CertificationAuthorityReference
        {
            get { return certificationAuthorityReference; }
            set { certificationAuthorityReference = value; }
        }
        private CertificateHolderAuthorisationDefinition certificateHolderAuthorisation;
        public CertificateHolderAuthorisationDefinition CertificateHolderAuthorisation
        {
            get { return certificateHolderAuthorisation; }
            set { certificateHolderAuthorisation = value; }
        }
        private TimeRealDefinition certificateEndOfValidity;
        public TimeRealDefinition CertificateEndOfValidity
        {
            get { return certificateEndOfValidity; }
            set { certificateEndOfValidity = value; }
        }
        private KeyIdentifierDefinition certificateHolderReference;
        public KeyIdentifierDefinition CertificateHolderReference
        {
            get { return certificateHolderReference; }
            set { certificateHolderReference = value; }
        }
        private PublicKeyDefinition publicKey;
        public PublicKeyDefinition PublicKey
        {
            get { return publicKey; }
            set { publicKey = value; }
        }

        /// <summary>
        /// Assigns the six arguments directly. Reference arguments are shared with the caller, and
        /// a null one is stored as null.
        /// </summary>
        public CertificateContentDefinition(byte profileIdent, KeyIdentifierDefinition authRef,
            CertificateHolderAuthorisationDefinition holderAuth, TimeRealDefinition eov, 
            KeyIdentifierDefinition holderRef, PublicKeyDefinition pubKey) 
        {
            this.certificateProfileIdentifier = profileIdent;
            this.certificationAuthorityReference = authRef;
            this.certificateHolderAuthorisation = holderAuth;
            this.certificateEndOfValidity = eov;
            this.certificateHolderReference = holderRef;
            this.publicKey = pubKey;
        }

        /// <summary>
        /// Sets the profile identifier to 0 and creates two new, separate KeyIdentifierDefinition
        /// instances for the authority and the holder, so changing one reference never changes the
        /// other.
        /// </summary>
        public CertificateContentDefinition() 
        {
            this.certificateProfileIdentifier = 0;
            this.certificationAuthorityReference = new KeyIdentifierDefinition();
            this.certificateHolderAuthorisation = new CertificateHolderAuthorisationDefinition();
            this.certificateEndOfValidity = new TimeRealDefinition();
            this.certificateHolderReference = new KeyIdentifierDefinition();
            this.publicKey = new PublicKeyDefinition();
        }
    }
}
