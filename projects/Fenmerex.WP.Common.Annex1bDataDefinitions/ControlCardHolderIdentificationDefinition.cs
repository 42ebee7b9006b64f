/*
 * Holds a control card holder's identity as four typed parts: a control body name and address, a
 * holder name and a preferred language, each behind a read-write property.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class ControlCardHolderIdentificationDefinition : IControlCardHolderIdentificationDefinition
    {
        /// <summary>
        /// The body name uses NameDefinition while the person's name uses HolderNameDefinition, so
        /// the two are separate types and cannot be swapped.
        /// </summary>
        private NameDefinition controlBodyName;
        public NameDefinition ControlBodyName
        {
            get { return controlBodyName; }
            set { controlBodyName = value; }
        }
        private AddressDefinition controlBodyAddress;
        public AddressDefinition ControlBodyAddress
        {
            get { return controlBodyAddress; }
            set { controlBodyAddress = value; }
        }
        private HolderNameDefinition cardHolderName;
        public HolderNameDefinition CardHolderName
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

        /// <summary>
        /// The arguments are stored as given, without copying or null checks.
        /// </summary>
        public ControlCardHolderIdentificationDefinition(NameDefinition name, AddressDefinition address, HolderNameDefinition holderName,
            LanguageDefinition prefLang) 
        {
            this.controlBodyName = name;
            this.controlBodyAddress = address;
            this.cardHolderName = holderName;
            this.cardHolderPreferredLanguage = prefLang;
        }

        /// <summary>
        /// Creates a new object for each of the four parts, so a default instance has no null
        /// property.
        /// </summary>
        public ControlCardHolderIdentificationDefinition() 
        {
            this.controlBodyName = new NameDefinition();
            this.controlBodyAddress = new AddressDefinition();
            this.cardHolderName = new HolderNameDefinition();
            this.cardHolderPreferredLanguage = new LanguageDefinition();
        }
    }
}
