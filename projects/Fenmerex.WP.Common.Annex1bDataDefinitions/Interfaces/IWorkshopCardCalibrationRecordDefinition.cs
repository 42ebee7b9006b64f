/*
 * One workshop card calibration record with sixteen settable parts; it shares eleven with
 * IVuCalibrationRecordDefinition but replaces the four workshop fields with the K constant, sensor
 * serial number, VU part number and VU serial number.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IWorkshopCardCalibrationRecordDefinition
    {
        SpeedAuthorisedDefinition AuthorisedSpeed { get; set; }
        CalibrationPurposeDefinition CalibrationPurpose { get; set; }
        KConstantOfRecordingEquipmentDefinition KConstantOfRecordingEquipment { get; set; }
        LTyreCircumferenceDefinition LTyreCircumference { get; set; }
        OdometerShortDefinition NewOdometerValue { get; set; }
        TimeRealDefinition NewTimeValue { get; set; }
        TimeRealDefinition NextCalibrationDate { get; set; }
        OdometerShortDefinition OldOdometerValue { get; set; }
        TimeRealDefinition OldTimeValue { get; set; }
        SensorSerialNumberDefinition SensorSerialNumber { get; set; }
        TyreSizeDefinition TyreSize { get; set; }
        VehicleIdentificationNumberDefinition VehicleIdentificationNumber { get; set; }
        /// <summary>
        /// Same type as VehicleRegistrationIdentification in the VU calibration record, under a
        /// shorter property name.
        /// </summary>
        VehicleRegistrationIdentificationDefinition VehicleRegistration { get; set; }
        VuPartNumberDefinition VuPartNumber { get; set; }
        VuSerialNumberDefinition VuSerialNumber { get; set; }
        WVehicleCharacteristicConstantDefinition WVehicleCharacteristicConstant { get; set; }
    }
}
