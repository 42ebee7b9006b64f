/*
 * Collects three typed parts of a company card's application identification: a card type held as
 * EquipmentTypeDefinition, a card structure version and a count of company activity records. Each
 * is a read-write property filled by one of two constructors.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class CompanyCardApplicationIdentificationDefinition : ICompanyCardApplicationIdentificationDefinition
    {
        private EquipmentTypeDefinition typeOfTachographCardId;
        public EquipmentTypeDefinition TypeOfTachographCardId
        {
            get { return typeOfTachographCardId; }
            set { typeOfTachographCardId = value; }
        }
        private CardStructureVersionDefinition cardStructureVersion;
        public CardStructureVersionDefinition CardStructureVersion
        {
            get { return cardStructureVersion; }
            set { cardStructureVersion = value; }
        }
        /// <summary>
        /// Uses the same type as the newest-record pointer in CompanyActivityDataDefinition, but
        /// nothing here links this value to any list of records.
        /// </summary>
        private NoOfCompanyActivityRecordsDefinition noOfCompanyActivityRecords;
        public NoOfCompanyActivityRecordsDefinition NoOfCompanyActivityRecords
        {
            get { return noOfCompanyActivityRecords; }
            set { noOfCompanyActivityRecords = value; }
        }

        /// <summary>
        /// Stores the three references without copying them.
        /// </summary>
        public CompanyCardApplicationIdentificationDefinition(EquipmentTypeDefinition typOfTachCardID, CardStructureVersionDefinition cardStructVer,
            NoOfCompanyActivityRecordsDefinition noOfCompActRecords)
        {
            this.typeOfTachographCardId = typOfTachCardID;
            this.cardStructureVersion = cardStructVer;
            this.noOfCompanyActivityRecords = noOfCompActRecords;
        }

        /// <summary>
        /// Default construction gives new empty parts, so no property is null.
        /// </summary>
        public CompanyCardApplicationIdentificationDefinition()
        {
            this.typeOfTachographCardId = new EquipmentTypeDefinition();
            this.cardStructureVersion = new CardStructureVersionDefinition();
            this.noOfCompanyActivityRecords = new NoOfCompanyActivityRecordsDefinition();
        }
    }
}
