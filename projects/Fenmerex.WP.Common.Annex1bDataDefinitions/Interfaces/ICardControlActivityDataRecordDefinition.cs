namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    /// <summary>
    /// One control activity record held on a card; ControlVehicleRegistration applies only to
    /// record types 06 and 07.
    /// </summary>
    interface ICardControlActivityDataRecordDefinition
    {
        /// <summary>
        /// full identification of control card
        /// </summary>
        FullCardNumberDefinition ControlCardNumber { get; set; }
        /// <summary>
        /// time marking the beginning of the last downloading period
        /// </summary>
        TimeRealDefinition ControlDownloadPeriodBegin { get; set; }
        /// <summary>
        /// time of the end of the last downloading period
        /// </summary>
        TimeRealDefinition ControlDownloadPeriodEnd { get; set; }
        /// <summary>
        /// time when the control card has been inserted
        /// </summary>
        TimeRealDefinition ControlTime { get; set; }
        /// <summary>
        /// nature of control
        /// </summary>
        ControlTypeDefinition ControlType { get; set; }
        /// <summary>
        /// information about the vehicle from which the control have been downloaded 
        /// (only for record type 06 (vehicle unit downloading) or 07 (card downloading)
        /// </summary>
        VehicleRegistrationIdentificationDefinition ControlVehicleRegistration { get; set; }
    }
}
