/*
 * Holds a driver card holder's identity as a holder name, a birth date and a preferred language,
 * each a typed part behind a read-write property.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class DriverCardHolderIdentificationDefinition : IDriverCardHolderIdentificationDefinition
    {
        private HolderNameDefinition cardHolderName;
        public HolderNameDefinition CardHolderName
        {
            get { return cardHolderName; }
            set { cardHolderName = value; }
        }
        /// <summary>
        /// The birth date is a DatefDefinition, so its year, month and day can be read or set
        /// separately.
        /// </summary>
        private DatefDefinition cardHolderBirthDate;
        public DatefDefinition CardHolderBirthDate
        {
            get { return cardHolderBirthDate; }
            set { cardHolderBirthDate = value; }
        }
        private LanguageDefinition cardHolderPreferredLanguage;
        public LanguageDefinition CardHolderPreferredLanguage
        {
            get { return cardHolderPreferredLanguage; }
            set { cardHolderPreferredLanguage = value; }
        }

        /// <summary>
        /// Stores the three references as given, sharing them with the caller.
        /// </summary>
        public DriverCardHolderIdentificationDefinition(HolderNameDefinition name, DatefDefinition birthDate, LanguageDefinition prefLang)
        {
            this.cardHolderName = name;
            this.cardHolderBirthDate = birthDate;
            this.cardHolderPreferredLanguage = prefLang;
        }

        /// <summary>
        /// Creates new parts; the default birth date has a zero year, month and day.
        /// </summary>
        public DriverCardHolderIdentificationDefinition() 
        {
            this.cardHolderName = new HolderNameDefinition();
            this.cardHolderBirthDate = new DatefDefinition();
            this.cardHolderPreferredLanguage = new LanguageDefinition();
        }
    }
}
