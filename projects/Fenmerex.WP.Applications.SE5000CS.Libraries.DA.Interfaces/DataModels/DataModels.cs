/*
 * Declares the data-model contracts that the SE5000 data providers hand back and accept:
 * manufacturers, vehicles, configuration parameters and user configs, OEM part-number comms state
 * and parameter groups, and the language, country, rolling-road and workshop settings. They carry
 * data only, and ISE5000UserConfig.GetParameters is the only method. Identifiers such as
 * ManufacturerID, VehicleID, LanguageId and CountryId are get-only, so code working through these
 * interfaces cannot reassign an object's identity, while most descriptive fields are settable.
 */
using System;
using System.Collections.Generic;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataProviders;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels
{
    // Written from the implementers in part 162 (DataModels/*.cs) and their callers.
    public interface IManufacturer
    {
        /// <summary>
        /// It is a short, matching the manufacturer id type that
        /// IManufacturerDataProvider.GetManufacturer and the vehicle queries take.
        /// </summary>
        short ManufacturerID { get; }
        string Name { get; set; }
        string ResourceID { get; set; }
        string ButtonImage { get; set; }
        string LogoImage { get; set; }
    }

    public interface IVehicle
    {
        /// <summary>
        /// It is an int, matching the vehicleId that GetVehicleSE5000 and UpdateDB take.
        /// </summary>
        int VehicleID { get; }
        string ManufacturerName { get; set; }
        string ModelName { get; set; }
        string ModelYear { get; set; }
        string VehicleManufacturer { get; set; }
        string ConfigSheetFilePath { get; set; }
        bool IsAdr { get; set; }
        int Version { get; set; }
        /// <summary>
        /// The CAN type is nullable, so a vehicle may have none; the vehicle filters take a
        /// nullable ushort and SetVehicleSE5000CANType takes a byte, so values pass between three
        /// integer types.
        /// </summary>
        int? CANType { get; set; }
    }

    public interface ISE5000ConfigurationParameter
    {
        string Name { get; set; }
        string Value { get; set; }
        ushort RDI { get; set; }
    }

    public interface ISE5000UserConfig
    {
        string FilePath { get; set; }
        string Manufacturer { get; set; }
        string Model { get; set; }
        string Year { get; set; }
        string Engine { get; set; }
        string Gearbox { get; set; }
        /// <summary>
        /// Parameters come from a method rather than the descriptive properties, and SaveUserConfig
        /// receives the parameter list separately from the config.
        /// </summary>
        IList<ISE5000ConfigurationParameter> GetParameters();
    }

    public interface IOEMPartNumberComms
    {
        bool SaveInitialised { get; set; }
        bool CommsOpen { get; set; }
    }

    public interface IOEMPartNumberParameterGroup
    {
        ReadModifyParameterGroupType Type { get; }
        string Name { get; }
        /// <summary>
        /// Each group refers back to its provider interface, whose GetAllReadModifyParameters
        /// returns the same ReadModify type the group holds.
        /// </summary>
        IOEMPartNumberDataProvider DataProvider { get; }
        List<ReadModify> Parameters { get; set; }
        /// <summary>
        /// IsLoaded is read-only here even though Parameters can be replaced.
        /// </summary>
        bool IsLoaded { get; }
    }

    public interface ILanguageType
    {
        EnumSupportedLanguage LanguageId { get; }
        string Description { get; }
        string CultureCode { get; }
        string ResourceId { get; }
        bool IsSupported { get; }
    }

    public interface ICountryType
    {
        EnumSupportedCountry CountryId { get; }
        string AlphaRefTag { get; }
        string Description { get; }
        bool IsSupported { get; }
    }

    public interface IRollingRoadDetails
    {
        EnumRollingRoadType RollingRoadTypeId { get; }
        string RollingRoadName { get; }
        short CurrentRollingRoadTestSpeed { get; }
        int CurrentRollingRoadKFactor { get; }
        int CurrentRollingRoadMultiplicationFactor { get; }
        int CurrentRollingRoadMaxLError { get; }
        int CurrentRollingRoadNumLMeasures { get; }
        int CurrentRollingRoadMaxDiscardPercentage { get; }
    }

    public interface IWorkshopCalibrationSettings
    {
        int TestSpeed { get; }
        int TyreCorrectionFactor { get; }
        int FixedDistanceTrackLength { get; }
        int FixedDistance1NumberOfRuns { get; }
        int FixedDistance2NumberOfRuns { get; }
        int RpmSensorTestRpm { get; }
    }

    public interface IWorkshopSettings
    {
        string StationNumber { get; set; }
        /// <summary>
        /// The dates are DateTime values, while IWorkshopSettings keeps most numeric settings as
        /// strings, unlike the int values of IWorkshopCalibrationSettings.
        /// </summary>
        DateTime DateOfAproval { get; set; }
        string StationSealNumber { get; set; }
        string WarningCalibrationDue { get; set; }
        DateTime DateCalibrationDue { get; set; }
        string TyreCorrectionFactor { get; set; }
        string RollingRoadType { get; set; }
        string RollingRoadTestSpeed { get; set; }
        string FixedDistanceLength { get; set; }
        string FixedDistance1NumberOfRuns { get; set; }
        string FixedDistance2NumberOfRuns { get; set; }
    }
}
