namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    /// <summary>
    /// The card's open session: when it started and in which vehicle.
    /// </summary>
    interface ICardCurrentUseDefinition
    {
        /// <summary>
        /// real time stamp of beginning of card insertion duration 
        /// </summary>
        TimeRealDefinition SessionOpenTime { get; set; }
        /// <summary>
        /// the registration number of vehicle to which the card was inserted
        /// </summary>
        VehicleRegistrationIdentificationDefinition SessionOpenVehicle { get; set; }
    }
}
