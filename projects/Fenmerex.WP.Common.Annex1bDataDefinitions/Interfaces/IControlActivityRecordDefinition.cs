/*
 * Declares one control activity record: when the control happened and its type, the controlled
 * card and vehicle, and the begin and end of the downloaded period.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    interface IControlActivityRecordDefinition
    {
        TimeRealDefinition ControlDownloadPeriodBegin { get; set; }
        TimeRealDefinition ControlDownloadPeriodEnd { get; set; }
        FullCardNumberDefinition ControlledCardNumber { get; set; }
        VehicleRegistrationIdentificationDefinition ControlledVehicleRegistration { get; set; }
        TimeRealDefinition ControlTime { get; set; }
        ControlTypeDefinition ControlType { get; set; }
    }
}
