namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    /// <summary>
    /// One card fault: begin and end time, type, and the vehicle it happened in.
    /// </summary>
    interface ICardFaultRecordDefinition
    {
        /// <summary>
        /// real time stamp of fault beginning
        /// </summary>
        TimeRealDefinition FaultBeginTime { get; set; }
        /// <summary>
        /// real time stamp of fault end
        /// </summary>
        TimeRealDefinition FaultEndTime { get; set; }
        /// <summary>
        /// type (coding) of fault
        /// </summary>
        EventFaultTypeDefinition FaultType { get; set; }
        /// <summary>
        /// country and registration number of vehicle
        /// </summary>
        VehicleRegistrationIdentificationDefinition FaultVehicleRegistration { get; set; }
    }
}
