namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    /// <summary>
    /// Card number, issuing state and authority, and the issue, validity begin and expiry times.
    /// </summary>
    interface ICardIdentificationDefinition
    {
        /// <summary>
        /// time of expiry of the card
        /// </summary>
        TimeRealDefinition CardExpiryDate { get; set; }
        /// <summary>
        /// time and date when the card was issued
        /// </summary>
        TimeRealDefinition CardIssueDate { get; set; }
        /// <summary>
        /// alphanumeric, left justified, padding with spaces
        /// </summary>
        NameDefinition CardIssuingAuthorityName { get; set; }
        /// <summary>
        /// numeric coding identifying the memba state
        /// </summary>
        NationNumericDefinition CardIssuingMemberState { get; set; }
        /// <summary>
        /// full card number that uniquely identifies each card
        /// </summary>
        CardNumberDefinition CardNumber { get; set; }
        /// <summary>
        /// time of validity of the card (not before)
        /// </summary>
        TimeRealDefinition CardValidityBegin { get; set; }
    }
}
