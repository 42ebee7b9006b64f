namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    /// <summary>
    /// Card chip identification; ClockStop 0xFF means clock stop mode is not implemented.
    /// </summary>
    interface ICardIccIdentificationDefinition
    {
        /// <summary>
        /// In compliance with domestic law
        /// </summary>
        CardApprovalNumberDefinition CardApprovalNumber { get; set; }
        /// <summary>
        /// card serial number, port of the card manufacturing code in accordance with
        /// ISO/IEC 7816-4, in accordance with remark 5 pt. 5.8
        /// </summary>
        ExtendedSerialNumberDefinition CardExtendedSerialNumber { get; set; }
        /// <summary>
        /// unique number of card personaliser
        /// </summary>
        byte CardPersonaliserID { get; set; }
        /// <summary>
        /// indicates number of usage of clock stop mode, value of 0xFF indicates not 
        /// implemented
        /// </summary>
        byte ClockStop { get; set; }
        /// <summary>
        /// identification of the IC embedder
        /// </summary>
        byte[] EmbedderIcAssemblerId { get; set; }
        /// <summary>
        /// identification of the (U)SIM/card IC used over time
        /// </summary>
        byte[] IcIdentifier { get; set; }
    }
}
