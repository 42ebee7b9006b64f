/*
 * Pairs a withdrawal time with a vehicle registration identification, both settable definition
 * objects.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IPreviousVehicleInfoDefinition
    {
        TimeRealDefinition CardWithdrawalTime { get; set; }
        VehicleRegistrationIdentificationDefinition VehicleRegistrationIdentification { get; set; }
    }
}
