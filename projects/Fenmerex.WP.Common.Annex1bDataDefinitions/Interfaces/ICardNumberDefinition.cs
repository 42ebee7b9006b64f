namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    /// <summary>
    /// Card number parts; DriverIdentification is used for driver cards and OwnerIdentification for
    /// workshop, control or company cards.
    /// </summary>
    interface ICardNumberDefinition
    {
        /// <summary>
        /// holder or (company) card number consecutive index
        /// </summary>
        CardConsecutiveIndexDefinition CardConsecutiveIndex { get; set; }
        /// <summary>
        /// card renewal index
        /// </summary>
        CardRenewalIndexDefinition CardRenewalIndex { get; set; }
        /// <summary>
        /// card replacement index
        /// </summary>
        CardReplacementIndexDefinition CardReplacementIndex { get; set; }
        /// <summary>
        /// driver card number
        /// </summary>
        byte[] DriverIdentification { get; set; }
        /// <summary>
        /// workshop, control or company card number
        /// </summary>
        byte[] OwnerIdentification { get; set; }
    }
}
