/*
 * Holds a company card holder's identity as a name, an address and a preferred language, each a
 * typed part behind a read-write property.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class CompanyCardHolderIdentificationDefinition : ICompanyCardHolderIdentificationDefinition
    {
        private NameDefinition companyName;
        public NameDefinition CompanyName
        {
            get { return companyName; }
            set { companyName = value; }
        }
        private AddressDefinition companyAddress;
        public AddressDefinition CompanyAddress
        {
            get { return companyAddress; }
            set { companyAddress = value; }
        }
        private LanguageDefinition cardHolderPreferredLanguage;
        public LanguageDefinition CardHolderPreferredLanguage
        {
            get { return cardHolderPreferredLanguage; }
            set { cardHolderPreferredLanguage = value; }
        }

        /// <summary>
        /// Keeps the caller's name, address and language objects by reference, with no null check.
        /// </summary>
        public CompanyCardHolderIdentificationDefinition(NameDefinition name, AddressDefinition address, LanguageDefinition prefLang) 
        {
            this.companyName = name;
            this.companyAddress = address;
            this.cardHolderPreferredLanguage = prefLang;
        }

        /// <summary>
        /// Creates new empty name, address and language objects, so a default instance has no null
        /// property and each instance owns its own parts.
        /// </summary>
        public CompanyCardHolderIdentificationDefinition()
        {
            this.companyName = new NameDefinition();
            this.companyAddress = new AddressDefinition();
            this.cardHolderPreferredLanguage = new LanguageDefinition();
        }
    }
}
