/*
 * Holds a byte-array application identifier and an equipment type, each behind a read-write
 * property, filled from the caller's values or from defaults.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class CertificateHolderAuthorisationDefinition : ICertificateHolderAuthorisationDefinition
    {
        private byte[] tachographApplicationID;
        public byte[] TachographApplicationID
        {
            get { return tachographApplicationID; }
            set { tachographApplicationID = value; }
        }
        private EquipmentTypeDefinition equipmentType;
        public EquipmentTypeDefinition EquipmentType
        {
            get { return equipmentType; }
            set { equipmentType = value; }
        }

        /// <summary>
        /// Keeps the caller's array itself, so its length is not checked and later writes to it by
        /// the caller change this object.
        /// </summary>
        public CertificateHolderAuthorisationDefinition(byte[] taID, EquipmentTypeDefinition equip) 
        {
            this.tachographApplicationID = taID;
            this.equipmentType = equip;
        }

        public CertificateHolderAuthorisationDefinition() 
        {
            // The default identifier is six zero bytes.
            this.tachographApplicationID = new byte[6];
            this.equipmentType = new EquipmentTypeDefinition();
        }
    }
}
