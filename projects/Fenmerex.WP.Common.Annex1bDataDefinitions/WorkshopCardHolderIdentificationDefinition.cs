/*
 * Identifies a workshop card's holder: the workshop's name and address, plus the holder's personal
 * name and preferred language. The parameterless constructor gives each field a new default
 * instance. The four-argument constructor stores workshop name, address, holder name and language,
 * in that order, without checks.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class WorkshopCardHolderIdentificationDefinition : IWorkshopCardHolderIdentificationDefinition
    {
        private NameDefinition workshopName;
        public NameDefinition WorkshopName
        {
            get { return workshopName; }
            set { workshopName = value; }
        }

        /// <summary>
        /// An AddressDefinition, which according to IAddressDefinition carries the address bytes
        /// plus a code page byte.
        /// </summary>
        private AddressDefinition workshopAddress;
        public AddressDefinition WorkshopAddress
        {
            get { return workshopAddress; }
            set { workshopAddress = value; }
        }

        /// <summary>
        /// A HolderNameDefinition, the type IControlCardHolderIdentificationDefinition also uses
        /// for CardHolderName, kept separate from the NameDefinition used for the workshop.
        /// </summary>
        private HolderNameDefinition cardHolderName;
        public  HolderNameDefinition CardHolderName
        {
            get { return cardHolderName; }
            set { cardHolderName = value; }
        }

        private LanguageDefinition cardHolderPreferredLanguage;
        public LanguageDefinition CardHolderPreferredLanguage
        {
            get { return cardHolderPreferredLanguage; }
            set { cardHolderPreferredLanguage = value; }
        }

        public WorkshopCardHolderIdentificationDefinition(NameDefinition wsName, AddressDefinition address, HolderNameDefinition holderName, LanguageDefinition language)
        {
            this.workshopName = wsName;
            this.workshopAddress = address;
            this.cardHolderName = holderName;
            this.cardHolderPreferredLanguage = language;
        }

        public WorkshopCardHolderIdentificationDefinition()
        {
            this.workshopName = new NameDefinition();
            this.workshopAddress = new AddressDefinition();
            this.cardHolderName = new HolderNameDefinition();
            this.cardHolderPreferredLanguage = new LanguageDefinition();
        }
    }
}
