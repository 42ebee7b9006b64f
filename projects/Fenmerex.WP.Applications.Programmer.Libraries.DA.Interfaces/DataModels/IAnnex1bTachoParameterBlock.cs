/*
 * Groups eight tachograph parameter values under one contract. Each value has its own definition
 * type from the Annex1bDataDefinitions namespace and can be read and set, so a holder can replace
 * any one of them without touching the others.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions;
using Fenmerex.WP.Common.XCut.DTO;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels
{
    public interface IAnnex1bTachoParameterBlock
    {
        WVehicleCharacteristicConstantDefinition WFactor { get; set; }
        KConstantOfRecordingEquipmentDefinition KFactor { get; set; }
        LTyreCircumferenceDefinition LFactor { get; set; }
        TyreSizeDefinition TyreSize { get; set; }
        VehicleIdentificationNumberDefinition Vin { get; set; }
        VehicleRegistrationNumberDefinition Vrn { get; set; }
        HighResOdometerDefinition Odometer { get; set; }
        SpeedAuthorisedDefinition SpeedAuthorised { get; set; }

    }
}
