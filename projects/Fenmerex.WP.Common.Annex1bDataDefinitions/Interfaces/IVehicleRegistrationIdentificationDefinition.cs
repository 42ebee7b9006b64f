/*
 * Combines a registration nation with a registration number; the nation type is shared with
 * CardIssuingMemberState in IFullCardNumberDefinition.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IVehicleRegistrationIdentificationDefinition
    {
        NationNumericDefinition VehicleRegistrationNation { get; set; }
        VehicleRegistrationNumberDefinition VehicleRegistrationNumber { get; set; }
    }
}
