namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    /// <summary>
    /// One vehicle use on a card: first and last use, odometer at begin and end, registration and
    /// unit block counter.
    /// </summary>
    interface ICardVehicleRecordDefinition
    {
        /// <summary>
        /// real time stamp of beginning of vehicle record
        /// </summary>
        TimeRealDefinition VehicleFirstUse { get; set; }
        /// <summary>
        /// real time stamp of end of vehicle record
        /// </summary>
        TimeRealDefinition VehicleLastUse { get; set; }
        /// <summary>
        /// total distance travelled (odometer value - vehicule beginning of recording)
        /// </summary>
        OdometerShortDefinition VehicleOdometerBegin { get; set; }
        /// <summary>
        /// total distance traveled (odometer value - end of recording
        /// </summary>
        OdometerShortDefinition VehicleOdometerEnd { get; set; }
        /// <summary>
        /// country and registration number of vehicle
        /// </summary>
        VehicleRegistrationIdentificationDefinition VehicleRegistration { get; set; }
        /// <summary>
        /// reference - infringement VU data block counter for traceability reference
        /// </summary>
        VuDataBlockCounterDefinition VuDataBlockCounter { get; set; }
    }
}
