/*
 * Holds a card's identification: the issuing member state, the card number, the issuing authority
 * name and three times for issue, start of validity and expiry. The six-argument constructor
 * stores the parts as given. The parameterless one creates a default for each part, so a new card
 * number starts as sixteen zero bytes.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class CardIdentificationDefinition : ICardIdentificationDefinition
    {
        NationNumericDefinition cardIssuingMemberState;
        public NationNumericDefinition CardIssuingMemberState
        {
            get { return cardIssuingMemberState; }
            set { cardIssuingMemberState = value; }
        }

        CardNumberDefinition cardNumber;
        public CardNumberDefinition CardNumber
        {
            get { return cardNumber; }
            set { cardNumber = value; }
        }

        NameDefinition cardIssuingAuthorityName;
        public NameDefinition CardIssuingAuthorityName
        {
            get { return cardIssuingAuthorityName; }
            set { cardIssuingAuthorityName = value; }
        }

        TimeRealDefinition cardIssueDate;
        public TimeRealDefinition CardIssueDate
        {
            get { return cardIssueDate; }
            set { cardIssueDate = value; }
        }

        /// <summary>
        /// Validity begin and expiry are independent; nothing here checks that begin comes before
        /// expiry or that the issue date comes first.
        /// </summary>
        TimeRealDefinition cardValidityBegin;
        public TimeRealDefinition CardValidityBegin
        {
            get { return cardValidityBegin; }
            set { cardValidityBegin = value; }
        }

        TimeRealDefinition cardExpiryDate;
        public TimeRealDefinition CardExpiryDate
        {
            get { return cardExpiryDate; }
            set { cardExpiryDate = value; }
        }

        /// <summary>
        /// issue, begin and expiry share one type, so passing them in the wrong order still
        /// compiles and stores the dates in the wrong fields.
        /// </summary>
        public CardIdentificationDefinition(NationNumericDefinition memberState,
            CardNumberDefinition number,
            NameDefinition name,
            TimeRealDefinition issue,
            TimeRealDefinition begin,
            TimeRealDefinition expiry)
        {
            cardIssuingMemberState = memberState;
            cardNumber = number;
            cardIssuingAuthorityName = name;
            cardIssueDate = issue;
            cardValidityBegin = begin;
            cardExpiryDate = expiry;
        }

        /// <summary>
        /// Each time field gets its own instance, so editing one default date leaves the other two
        /// unchanged.
        /// </summary>
        public CardIdentificationDefinition()
        {
            cardIssuingMemberState = new NationNumericDefinition();
            cardNumber = new CardNumberDefinition();
            cardIssuingAuthorityName = new NameDefinition();
            cardIssueDate = new TimeRealDefinition();
            cardValidityBegin = new TimeRealDefinition();
            cardExpiryDate = new TimeRealDefinition();
        }
    }
}
