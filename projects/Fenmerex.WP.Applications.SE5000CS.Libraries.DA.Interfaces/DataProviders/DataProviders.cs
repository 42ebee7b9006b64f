/*
 * Declares the SE5000 data-provider contracts: catalogue lookups of manufacturers and vehicles
 * filtered by tachograph model and hardware properties, serial-number verification, tachograph
 * comms and writes, OEM part-number read/modify, current settings, configuration creation, and
 * user-config files. The comms methods take an IInterfaceComms supplied by the caller, and the ref
 * overloads of OpenComms and CloseComms can replace the caller's comms and message-routine
 * references. Long operations take a CancellationTokenSource, so the callee can check for
 * cancellation and can also trigger it itself. Most catalogue queries come in parallel variants
 * per tachograph family, each with its own filter parameters.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using Fenmerex.WP.Common.Services.Libraries.SE5000ConfigurationFileParser;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using IKLineMessageRoutines = Fenmerex.WP.Common.Services.Libraries.KLine.Messaging.IKLineMessageRoutines;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataProviders
{
    // Written from the implementers in part 162 (DataProviders/*.cs) and their callers in 183/177/138/031.
    public enum EnumOEMPartNumberDataProviderSaveSingleParameterResult
    {
        /// <summary>
        /// Success is the zero value, so a default-initialised result reads as Success.
        /// </summary>
        Success,
        Failure
    }

    public interface IManufacturerDataProvider
    {
        /// <summary>
        /// The config format is selected by a byte, not by an enum.
        /// </summary>
        List<IManufacturer> GetAllManufacturersSE5000(bool isAdr, byte newConfigFormat);
        /// <summary>
        /// canType defaults to null, so callers may leave it out.
        /// </summary>
        List<IManufacturer> GetAllManufacturersSE5000Connekt(bool isAdr, bool isTachoRevB, ushort? canType = null);
        List<IManufacturer> GetAllManufacturersSmart2(bool isAdr, int version, ushort? canType = null);
        /// <summary>
        /// The three version flags default to false and follow four required bools of the same
        /// type, so a positional call can swap flags silently; the vehicle query
        /// GetVehiclesByManufacturerAndQUARIREX1381TachoProperties repeats the same list.
        /// </summary>
        List<IManufacturer> GetAllManufacturersQUARIREX1381(bool twelveVolt, bool adrZone1, bool adrZone2, bool terminationResistor, string hwNumber, bool v2point2 = false, bool v3point0 = false, bool v4point0 = false);
        List<IManufacturer> GetAllManufacturersQUARIREX1381RegardlessOfTachoHw();
        /// <summary>
        /// The hardware number is passed as text here, as it is in the QUARIREX1381 filters.
        /// </summary>
        int GetTachoVehicleConfigurationCount(string hwNumber);
        IManufacturer GetManufacturer(short id);
    }

    public interface IVehicleDataProvider
    {
        /// <summary>
        /// The progress callback is optional and defaults to null.
        /// </summary>
        void ProcessSmart2Configs(Action<string> reportProgress = null);
        void ProcessSE5000ConnektConfigs(Action<string> reportProgress = null);
        List<IVehicle> GetVehiclesByManufacturerAndQUARIREX1381TachoProperties(short manufacturerId, bool twelveVolt, bool adrZone1, bool adrZone2, bool terminationResistor, string hwNumber, bool v2point2 = false, bool v3point0 = false, bool v4point0 = false);
        List<IVehicle> GetVehiclesByManufacturerQUARIREX1381RegardlessOfTachoHw(short manufacturerId);
        List<IVehicle> GetVehiclesByManufacturerSE5000(EnumSupportedTachographModel tachoId, short manufacturerId, bool isTachoAdr, byte newConfigFormat);
        List<IVehicle> GetAllVehiclesSE5000Connekt();
        List<IVehicle> GetVehiclesByManufacturerSE5000Connekt(short manufacturerId, bool isTachoAdr, bool isTachoRevB, ushort? canType = null);
        List<IVehicle> GetAllVehiclesSmart2();
        List<IVehicle> GetVehiclesByManufacturerSmart2(short manufacturerId, bool isTachoAdr, int version, ushort? canType = null);
        IVehicle GetVehicleSE5000(EnumSupportedTachographModel tachoId, int vehicleId);
        /// <summary>
        /// The setter returns an IVehicle and takes the CAN type as a byte, while IVehicle.CANType
        /// is a nullable int.
        /// </summary>
        IVehicle SetVehicleSE5000CANType(EnumSupportedTachographModel tachoId, int vehicleId, byte canType);
        IVehicle GetVehicleQUARIREX1381(int vehicleId);
    }

    public interface IVerifyTachoDataProvider
    {
        /// <summary>
        /// Serial numbers are accepted either as an int or as a string, and UpdateDB has the same
        /// pair of overloads.
        /// </summary>
        IVehicle VerifySE5000SerialData(EnumSupportedTachographModel tachoId, int serialNumber);
        IVehicle VerifySE5000SerialData(EnumSupportedTachographModel tachoId, string serialNumber);
        IVehicle VerifyQUARIREX1381SerialData(int serialNumber);
    }

    public interface IConfigureTachoDataProvider
    {
        /// <summary>
        /// The timeout is passed through as an int, with no unit shown here.
        /// </summary>
        bool StartComms(IInterfaceComms interfaceComms, EnumSupportedTachographModel tacho, KlineMessageTypes sessionType, bool fingerPrint, int timeOut);
        bool CloseComms(IInterfaceComms interfaceComms);
        /// <summary>
        /// This overload takes both references by ref, so the provider can clear or replace them
        /// for the caller.
        /// </summary>
        bool CloseComms(ref IInterfaceComms interfaceComms, ref IKLineMessageRoutines kLineMessageRoutines);
        /// <summary>
        /// OpenComms also works through ref parameters, so after the call the caller's comms and
        /// routines may refer to different objects than before.
        /// </summary>
        bool OpenComms(ref IInterfaceComms interfaceComms, EnumSupportedTachographModel tacho, ref IKLineMessageRoutines kLineMessageRoutines, KlineMessageTypes sessionType, bool fingerPrint, int timeout);
        bool IsTachoActivated(IInterfaceComms interfaceComms);
        /// <summary>
        /// The whole CancellationTokenSource is passed in rather than a token.
        /// </summary>
        bool WriteDataToTacho(IInterfaceComms interfaceComms, CancellationTokenSource cancellationToken, BlockData parameterData);
        bool ResetDigitalTacho(IInterfaceComms interfaceComms, CancellationTokenSource cancellationToken, KlineMessageTypes resetType);
        bool PrintQUARIREX1381Ticket(IInterfaceComms interfaceComms, CancellationTokenSource cancellationToken);
        void UpdateDB(int vehicleId, int serialNumber, string tachoPartNumber);
        void UpdateDB(int vehicleId, string serialNumber, string tachoPartNumber);
    }

    public interface IOEMPartNumberDataProvider
    {
        ITachographInformation TachoType { get; set; }
        /// <summary>
        /// The open-comms state is exposed both as a bool and through the IOEMPartNumberComms
        /// object, which has its own CommsOpen.
        /// </summary>
        bool CommsOpen { get; set; }
        IOEMPartNumberComms CommsState { get; set; }
        int IndexOfLastEditedSubParameter { get; set; }
        List<ReadModify> GetAllReadModifyParameters();
        /// <summary>
        /// The result is the two-value enum declared above, not a bool as SaveReadModifyParams
        /// returns.
        /// </summary>
        EnumOEMPartNumberDataProviderSaveSingleParameterResult SaveSingleReadModifyParameter(List<ReadModify> oemPartNumberParams, ReadModifyParameterType type);
        /// <summary>
        /// It takes a comms state and returns one, so callers can carry the state forward from call
        /// to call; InitialiseCommsForSaving also takes the state together with a fingerprint.
        /// </summary>
        IOEMPartNumberComms StopCommsResources(IOEMPartNumberComms commState);
        bool SaveReadModifyParams(List<ReadModify> oemPartNumberParams);
        /// <summary>
        /// Opening comms returns the K-line response message rather than a bool.
        /// </summary>
        KlineHeader.responseMesssage OpenComms();
        void InitialiseCommsForSaving(IOEMPartNumberComms commsState, IKLineFingerprint fingerprint);
    }

    public interface ISettingsDataProvider
    {
        /// <summary>
        /// Several settings appear twice, as a full object and as separate shortcut values such as
        /// its id or culture code.
        /// </summary>
        ILanguageType CurrentLanguage { get; }
        EnumSupportedLanguage CurrentLanguageId { get; }
        string CurrentLanguageCultureCode { get; }
        ICountryType CurrentCountry { get; }
        EnumSupportedCountry CurrentCountryId { get; }
        ITachoType CurrentTacograph { get; }
        string CurrentTacographTachoNameId { get; }
        EnumSupportedTachographModel CurrentTacographTachoId { get; }
        bool CurrentTachographIsDigital { get; }
        bool CurrentTachographIsAnalogue { get; }
        bool CurrentTachographIsRadioStyle { get; }
        bool CurrentTachographHasDilSwitches { get; }
        IRollingRoadDetails CurrentRollingRoadDetails { get; }
        EnumRollingRoadType CurrentRollingRoadTypeId { get; }
        short CurrentRollingRoadTestSpeed { get; }
        int CurrentRollingRoadKFactor { get; }
        int CurrentRollingRoadMultiplicationFactor { get; }
        int CurrentRollingRoadMaxLError { get; }
        int CurrentRollingRoadNumLMeasures { get; }
        int CurrentRollingRoadMaxDiscardPercentage { get; }
        /// <summary>
        /// The workshop calibration values are also exposed directly below, and
        /// FixedDistance2TrackLength has no counterpart in IWorkshopCalibrationSettings.
        /// </summary>
        IWorkshopCalibrationSettings WorkshopCalibrationSettings { get; }
        IWorkshopSettings WorkshopSettings { get; }
        int FixedDistanceTrackLength { get; }
        int FixedDistance1NumberOfRuns { get; }
        int FixedDistance2TrackLength { get; }
        int FixedDistance2NumberOfRuns { get; }
        int RpmSensorTestRpm { get; }
        List<ICountryType> GetAllSupportedCountry();
        List<ILanguageType> GetAllSupportedLanguage();
        ICountryType GetSupportedCountryByCountryId(EnumSupportedCountry countryId);
        ILanguageType GetSupportedLanguageByLanguageId(EnumSupportedLanguage languageId);
        /// <summary>
        /// The sensor pulses per revolution is a method, not a property like the other current
        /// settings.
        /// </summary>
        EnumSupportedSensorPulsesPerRevType CurrentSensorPulsesPerRev();
    }

    public interface ISE5000CreateNewConfigurationDataProvider
    {
        /// <summary>
        /// Reading needs an open IInterfaceComms from the caller, and saving reports both the total
        /// count and the success count.
        /// </summary>
        List<ISE5000ConfigurationParameter> GetAllConfigurationParameters(IInterfaceComms interfaceComms);
        (int total, int success) SaveAllConfigurationParameters(IInterfaceComms interfaceComms, List<ISE5000ConfigurationParameter> parameters);
    }

    public interface ISE5000UserConfigsDataProvider
    {
        string UserConfigsFolderPath { get; }
        List<ISE5000UserConfig> GetUserConfigs();
        /// <summary>
        /// Import takes a list of paths and returns an IEnumerable, while GetUserConfigs returns a
        /// List.
        /// </summary>
        IEnumerable<ISE5000UserConfig> ImportUserConfigs(IList<string> ugcPaths);
        /// <summary>
        /// Saving and deleting report the outcome only as a bool.
        /// </summary>
        bool SaveUserConfig(ISE5000UserConfig userConfig, IList<ISE5000ConfigurationParameter> parameters);
        bool DeleteUserConfig(ISE5000UserConfig userConfig);
    }
}
