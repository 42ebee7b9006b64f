/*
 * Gathers one calibration record's sixteen settable parts: old and new time and odometer values,
 * the next calibration date, vehicle and tyre data, and the workshop's name, address, card number
 * and card expiry.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IVuCalibrationRecordDefinition
    {
        SpeedAuthorisedDefinition AuthorisedSpeed { get; set; }
        CalibrationPurposeDefinition CalibrationPurpose { get; set; }
        LTyreCircumferenceDefinition LTyreCircumference { get; set; }
        /// <summary>
        /// Old and new odometer values share OdometerShortDefinition, and old and new time values
        /// share TimeRealDefinition, so each before-and-after pair has matching types.
        /// </summary>
        OdometerShortDefinition NewOdometerValue { get; set; }
        TimeRealDefinition NewTimeValue { get; set; }
        TimeRealDefinition NextCalibrationDate { get; set; }
        OdometerShortDefinition OldOdometerValue { get; set; }
        TimeRealDefinition OldTimeValue { get; set; }
        TyreSizeDefinition TyreSize { get; set; }
        VehicleIdentificationNumberDefinition VehicleIdentificationNumber { get; set; }
        VehicleRegistrationIdentificationDefinition VehicleRegistrationIdentification { get; set; }
        AddressDefinition WorkshopAddress { get; set; }
        /// <summary>
        /// The card expiry is held as a TimeRealDefinition, the same type as the calibration times.
        /// </summary>
        TimeRealDefinition WorkshopCardExpiryDate { get; set; }
        FullCardNumberDefinition WorkshopCardNumber { get; set; }
        NameDefinition WorkshopName { get; set; }
        WVehicleCharacteristicConstantDefinition WVehicleCharacteristicConstant { get; set; }
    }
}
