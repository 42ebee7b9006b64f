namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    /// <summary>
    /// One company card procedure: card, time, type, download period and vehicle.
    /// </summary>
    interface ICompanyActivityRecordDefinition
    {
        /// <summary>
        /// full identification of company or driver card
        /// </summary>
        FullCardNumberDefinition CardNumberInformation { get; set; }
        /// <summary>
        /// time at which procedure take place
        /// </summary>
        TimeRealDefinition CompanyActivityTime { get; set; }
        /// <summary>
        /// type of procedure
        /// </summary>
        CompanyActivityTypeDefinition CompanyActivityType { get; set; }
        /// <summary>
        /// time marking the beginning of the most recently downloaded period
        /// </summary>
        TimeRealDefinition DownloadPeriodBegin { get; set; }
        /// <summary>
        /// time of the end of the most recently downloaded period
        /// </summary>
        TimeRealDefinition DownloadPeriodEnd { get; set; }
        /// <summary>
        /// registration information of the vehicle 
        /// </summary>
        VehicleRegistrationIdentificationDefinition VehicleRegistrationInformation { get; set; }
    }
}
