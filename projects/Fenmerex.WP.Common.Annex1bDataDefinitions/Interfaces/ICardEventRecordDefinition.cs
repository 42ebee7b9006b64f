namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    /// <summary>
    /// One card event: begin and end time, type, and the vehicle it happened in.
    /// </summary>
    interface ICardEventRecordDefinition
    {
        /// <summary>
        /// real time stamp of event beginning
        /// </summary>
        TimeRealDefinition EventBeginTime { get; set; }
        /// <summary>
        /// real time stamp of event end
        /// </summary>
        TimeRealDefinition EventEndTime { get; set; }
        /// <summary>
        /// type (coding) of event
        /// </summary>
        EventFaultTypeDefinition EventType { get; set; }
        /// <summary>
        /// country and registration number of vehicle
        /// </summary>
        VehicleRegistrationIdentificationDefinition EventVehicleRegistration { get; set; }
    }
}
