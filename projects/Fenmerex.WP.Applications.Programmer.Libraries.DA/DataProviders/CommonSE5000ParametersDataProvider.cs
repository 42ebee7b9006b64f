/*
 * Builds the lists of ReadModify entries that each parameter group shows for this tachograph
 * family. Each Get...Parameters override takes the base class's list into the shared
 * _readModifyList field and then runs a fixed sequence of Add methods; each Add method reads a
 * value over InterfaceComms and appends or inserts an entry. A value is checked with
 * KLineMessageRoutines.CheckForParameterSupported before use. An unsupported value is either
 * skipped or reported through RaiseParameterReadException. Because every Add call writes into the
 * same _readModifyList field, one Get call has to finish before the next one starts.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    #region Usings

    using System;
    using System.Collections.Generic;
    using Common.Helpers.CaliburnMicroExtensions;
    using Common.Services.Libraries.IFBoardComms;
    using Common.Services.Libraries.KLine.Parameters.Additional;
    using Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters;
    using Common.Services.Libraries.KLine.Parameters.Legal;
    using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
    using Common.XCut.DTO;
    using Common.XCut.Enum;
    using Resources.Properties;
    using Interfaces.DataModels;
    using Common.Services.Libraries.KLine.Messaging;
    using Common.Controls.ControlsXCut.KeyBoardControl.Enums;
    using Common.Controls.ControlsXCut.CheckboxListControl;
    using Kline.Parameters.Additional.ValueLists;

    #endregion

    public abstract partial class CommonSE5000ParametersDataProvider : CommonDigitalParametersDataProvider
    {
        #region Constants

        /// <summary>
        /// These are protocol selector constants. MELLETOR hides a base class member with the same
        /// name.
        /// </summary>
        protected const int BRADETO = 1;
        protected const int ISO = 0;
        protected new const int MELLETOR = 2;
        protected const int TORRONIX = 3;

        #endregion

        #region Members

      
        /// <summary>
        /// Set by GetMainTachoParameters only when the device reports the identifier version as
        /// supported. An unsupported read leaves the previous value, which is 0 on a new instance.
        /// </summary>
        protected byte identifierVersion;
        /// <summary>
        /// Filled the same way as identifierVersion, from the DiagnosticVariant RDI, and exposed
        /// read-only through DiagnosticVariant.
        /// </summary>
        protected byte diagnosticVariant; 
        /// <summary>
        /// Speed mean filter preset whose SMFP holds a fixed 16-byte table, created with the
        /// instance.
        /// </summary>
        private Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters.SpeedMeanFilterParameters symerioSmfp = new SpeedMeanFilterParameters
            { SMFP = new byte[] { 10, 00, 13, 08, 16, 18, 19, 28, 21, 38, 23, 48, 25, 60, 0xFF, 72 } };
        #endregion


        #region Function

        /// <summary>
        /// Concrete subclasses must supply this flag; this class declares it but gives no body.
        /// </summary>
        protected abstract bool Se5000NewRdiFormat();

        /// <summary>
        /// Returns the last supported variant read by GetMainTachoParameters, or 0 if no such read
        /// has succeeded yet.
        /// </summary>
        public byte DiagnosticVariant => diagnosticVariant;

        /****************************************************
       **- Sequence of DigitalParameters Rdi's in Parameters for TCO1
       **- 64824 = Optional CAN messages 1
       **- 64850 = EEC1 source address
       **- 64898 = Min time between CFs TX	 (on A-CAN)
       **- 64904	 = Priority Level of TX USDT Frames (on C-CAN)
       **- 63759 = Priority level of TCO1 message
       **-
       **- 64837 = Diagnostic Variant
       **- 64833 = Driver 2-Pref Optional Broadcast
       **- 64834 = Optional CAN messages 5
       ****************************************************/
        protected CommonSE5000ParametersDataProvider(IInterfaceComms interfaceComms, ITachoType tachoType) :
            base(interfaceComms, tachoType)
        {
        }

        /// <summary>
        /// The setter is private, so only this class can store the original legislation value; it
        /// stays null until assigned.
        /// </summary>
        public Kline.Parameters.Additional.CompoundParameters.LegislationParameter LegislationOriginalValue { get; private set; }

        /// <summary>
        /// Starts as a default-constructed instance, so readers never see null before a device
        /// value is stored.
        /// </summary>
        public Kline.Parameters.Additional.CompoundParameters.SubsystemIdentificationParameter SubsystemIdentificationParameterOriginalValue { get; private set; } =
            new Kline.Parameters.Additional.CompoundParameters.SubsystemIdentificationParameter();

        /// <summary>
        /// Unlike the compound originals around it, this has no initializer and is null until
        /// assigned.
        /// </summary>
        public byte[] CanAnswerReqTimeoutsOriginalValue { get; private set; }

        public Kline.Parameters.Additional.CompoundParameters.DiagnosticStandardParameter DiagnosticStandardParameterOriginalValue { get; private set; } =
            new Kline.Parameters.Additional.CompoundParameters.DiagnosticStandardParameter();

        public Kline.Parameters.Additional.CompoundParameters.MSPowerParameter MSPowerOriginalValue { get; private set; } =
            new Kline.Parameters.Additional.CompoundParameters.MSPowerParameter();

        /// <summary>
        /// Starts as a PreOverspeed built with 0 rather than null.
        /// </summary>
        public Kline.Parameters.Additional.CompoundParameters.PreOverspeed PreOverspeedOriginalValue { get;  private set; } 
            = new Kline.Parameters.Additional.CompoundParameters.PreOverspeed(0);

        /// <summary>
        /// The base entries come first, and the six calibration entries follow in call order. If
        /// AddEcuInstallationDate or AddOutputShaftFactor cannot read their value, they raise a
        /// parameter read exception instead of adding an entry.
        /// </summary>
        public override List<ReadModify> GetCalibrationParameters()
        {
            _readModifyList = base.GetCalibrationParameters();
            AddEcuInstallationDate();
            AddOutputShaftFactor();
            AddRepairShopCode();
            AddProgrammingDate();
            AddCalibrationDate();
            AddCalibrationEquipmentSWNumber();


            return _readModifyList;
        }

        public override List<ReadModify> GetCanParameters()
        {
            var tachoParams = new TachoAuxParamProvider(TachoType, InterfaceComms).GetAllAuxParams();
            // The helper is rebuilt on every call from the current TachoType's id, version and
            // software build type, so it always matches the connected tachograph type.
            ValueListHelper = new ReadModifyValueListHelper(new ParameterMappings(TachoType.TachoId, ((ITachoTypeExt)TachoType).Version, ((ITachoTypeExt)TachoType).SoftwareBuildType));
            _readModifyList = base.GetCanParameters();
            // The counter must be reset after the base list is taken and before any inserting Add
            // call. Each inserting method puts its entry at this index and then increments it, so
            // CAN entries keep their call order and sit ahead of the base entries. Example: with
            // three base entries, a first insert lands at 0 and a second at 1, leaving the base
            // entries at 2 to 4. A stale index larger than the list's Count would make List.Insert
            // throw ArgumentOutOfRangeException.
            lastParameterIndex = 0;
            AddCanbusType();
            AddResetHeartbeat();
            AddCanTripResetServiceComponent();
            AddACanEnabled();
            AddACanType();
            AddACanDiagnostics();
            AddCanTermination();
            AddCCanEnabled();
            AddCCanType();
            AddCCanDiagnostics();
            AddDDSFormat();
            AddOptionalCanMessages1();
            AddOptionalCanMessages3();
            AddOptionalCanMessages4();
            AddOptionalCanMessages5();
            AddEEC1SourceAddress();
            AddPriorityLevelOfTco1Message();
            AddPriorityLevelOfTxUsdtFramesOnCCan();
            AddMinTimeBetweenCFsTransmissionOnACan();

            return _readModifyList;
        }

        /// <summary>
        /// Driver preference entries are added after the base list in the order of the calls below.
        /// Any per-entry read handling happens inside each Add method.
        /// </summary>
        public override List<ReadModify> GetDriverPrefParameters()
        {
            _readModifyList = base.GetDriverPrefParameters();

            AddLegislation();
            AddDDSWarnings();
            AddWorkingTimePeriods();
            AddWTFirstMinimumBreak();
            AddPeriodsOfAvailability();
            AddDriveRecognised();
            AddTachographCardSlot1();
            AddTachographCardSlot2();
            AddDriver1PrefLanguage();
            AddDriver2PrefLanguage();
            AddDefaultLanguage();
            AddActivityChangeAtKeyOnOff();
            AddActivityAtIgnitionOnOff();
            AddPreOverspeedWarning();
            AddPreNextCalibDateWarning();
            AddNextCalibWarningTimeDelay();
            AddAutoDaylightSaving();
            AddAdjustLocalMinuteOffset();
            AddAdjustLocalHourOffset();
            AddOutOfScope();
            AddServiceDelay();

            return _readModifyList;
        }

        /// <summary>
        /// Remote download entries follow the base list in call order.
        /// </summary>
        public override List<ReadModify> GetRemoteDownloadParameters()
        {
            _readModifyList = base.GetRemoteDownloadParameters();
            
            AddRemoteDownloadActivationStatus();
            AddRemoteDownloadCANConfig();
            AddRemoteDownloadACANConfig();
            AddRemoteDownloadCardWriting();
            AddShowRemoteDownload();
            AddRemoteDownloadCANWakeup();
            AddRemoteDownloadActivationCode();
            AddSerialDataOutput();
            AddCANAnswerReqEnable();
            AddCANAnswerReqTimeouts();
            AddCANAnswerReqMax();
            AddDriverCardDownloadTimePeriod();
            AddTachoDownloadTimePeriod();
            AddNextDriverCardDownloadWarningTimeDelay();
            AddNextTachographDownloadWarningTimeDelay();

            return _readModifyList;
        }

        /// <summary>
        /// Illumination entries follow the base list in call order.
        /// </summary>
        public override List<ReadModify> GetIlluminationParameters()
        {
            _readModifyList = base.GetIlluminationParameters();
            AddIlluminationInput();
            AddBacklightSelect();
            AddIlluminationOffset();
            AddIlluminationLevel();
            AddMilitaryBlackoutLightningMode();
            AddMinButtonIllumination();
            AddMaxButtonIllumination();
            AddMinDisplayIllumination();
            AddMaxDisplayIllumination();
            AddA2MinPwm();
            AddA2MaxPwm();
            AddA2ReostatVoltageDrop();
            AddMaxDisplayIlluminationDutyCycle();
            AddMaxButtonIlluminationDutyCycle();
            AddDisplayVariant();
            AddOptCanMessage2();

            return _readModifyList;
        }

        /// <summary>
        /// Protected and mutable, starting at 6.0, so derived types can read or change it.
        /// </summary>
        protected double tacho1BVersion = 6.0;

        /// <summary>
        /// Additional tachograph entries are appended after the base list in the fixed order below.
        /// </summary>
        public override List<ReadModify> GetAdditionalTachoParameters()
        {
            _readModifyList = base.GetAdditionalTachoParameters();

            AddD1D2Registration();
            AddEngineSpeedRegistration();
            AddVehicleSpeedRegistration();
            AddSpeedMeanFilterEnable();
            AddSpeedMeanFilter();
            AddNumberOfTeethOnPhonicWheel();
            AddIdentifierVersion();
            AddPriorityLevelOfTxUSDTFrames();
            AddQuitRemoteCommand();
            AddPrinterPowerState();
            AddMSPower();
            AddC1PinFunction();
            AddD7PinFunction();
            AddMercedesCarGroupHWPartNumber();
            AddMercedesTruckHWPartNumber();
            AddMercedesTruckSWPartNumber();
            AddHWVersionInformation();
            AddSWVersionInformation();
            AddHWSupplierInformation();
            AddSWSupplierInformation();
            AddSubsystemIdentification();
            AddECUSupplierNumber();
            AddECUProductionTestSystemNumber();
            AddASAMODXFileIdentifier();
            AddASAMODXFileVersion();
            AddVWFAZITIdentificationString();
            AddVWSupplierNumber();
            AddVWECUHardwareVersionNumber();
            AddVWWorkshopSystemName();
            AddVWDataSetNumber();
            AddVWDataSetVersionNumber();
            AddVURangesEngineSpeedData();
            AddVURangesVehicleSpeedData();

            return _readModifyList;
        }

        public override List<ReadModify> GetMainTachoParameters()
        {
            _readModifyList = base.GetMainTachoParameters();

            // Item1 is the byte value and Item2 is the error code of the single-byte read.
            var identifierResult = ((FormatDisplayParameters)MainParamsDataFormat).FormatDisplayDigitalSingleByteResponse(InterfaceComms,
                KlineDigitalRDITypes.IdentifierVersion);
            // Both cached fields are read before the main entries are added, so the Add methods
            // below already see the current identifier version and diagnostic variant.
            if (KLineMessageRoutines.CheckForParameterSupported(identifierResult.Item2))
            {
                identifierVersion = identifierResult.Item1;
            }

            var variantResult = ((FormatDisplayParameters)MainParamsDataFormat).FormatDisplayDigitalSingleByteResponse(InterfaceComms,
                KlineDigitalRDITypes.DiagnosticVariant);
            if (KLineMessageRoutines.CheckForParameterSupported(variantResult.Item2))
            {
                diagnosticVariant = variantResult.Item1;
            }

            AddD4PinFunction();
            AddD5PinFunction();
            AddD6PinFunction();
            AddPinD6();
            AddFilterPinB3();
            AddD6Factor();
            AddLowSpeedLimit();
            AddRevsInput();
            AddSleepActivation();
            AddAwakeWaitTimeout();
            AddAwakeWaitShortTimeout();
            AddRPMFactor();
            AddROELight();
            AddDM1Enabled();
            AddNonValidCardHandling();
            AddChassisIdent();
            AddDiagnosticStandardParameters();
            AddAppSwIdent();
            AddAppDataIdent();
            AddECUIdentification();
            AddActiveDiagnosticSession();
            AddVMSparePartNumber();
            AddVMECUSN();
            AddVMECUSVN();
            AddVMECUHN();
            AddSystemName();
            AddSystemSupplierIdentifier();
            AddSystemSupplierECUHardwareVersionNumber();

            return _readModifyList;
        }



        private void AddEcuInstallationDate()
        {
            // Customer types 4 and 71 select the old installation date format. Every other
            // customer type uses the current format.
            bool useOldFormat = ((ITachoTypeExt)TachoType).CustomerType == 4 || ((ITachoTypeExt)TachoType).CustomerType == 71;

            var ecuInstallationDate = calibrationDataFormat.FormatEcuInstallationDate(InterfaceComms, TachoType.TachoNameId, ((ITachoTypeExt)TachoType).Version, useOldFormat);

            // A null or empty result raises a parameter read exception and returns without adding
            // the installation date entry.
            if (string.IsNullOrEmpty(ecuInstallationDate))
            {
                RaiseParameterReadException();
                return;
            }

            // Dots in the formatted date are replaced by the configured separator. The metadata
            // allows 1 to 10 alpha characters with no numeric bounds (-1) and marks the entry
            // display-only, so it cannot be edited.
            _readModifyList.Add(new ReadModify(ReadModifyParameterType.EcuInstallationDate, WPResources.InstallDate, $"{ecuInstallationDate.ToString()}".Replace(".", separator), new ReadModifyParameterMetadata(KeyboardDataType.Alpha, 1, 10, -1.0, -1.0, KeyboardInputType.NO_CONTROL_DISPLAY_ONLY)));
        }

        private void AddRepairShopCode()
        {
            // Unlike the installation date and output shaft factor, this value is added without
            // any support or emptiness check.
            var repairShopCode = calibrationDataFormat.FormatRepairShopCode(InterfaceComms);

            _readModifyList.Add(new ReadModify(ReadModifyParameterType.RepairShopCode, WPResources.RepairShopCode,
                $"{repairShopCode.ToString()}"));
        }

        private void AddProgrammingDate()
        {
            // Added unconditionally with the formatted text as returned.
            var programmingDate = calibrationDataFormat.FormatProgrammingDate(InterfaceComms);

            _readModifyList.Add(new ReadModify(ReadModifyParameterType.ProgrammingDate,
                WPResources.ProgrammingDate, $"{programmingDate.ToString()}"));
        }

        private void AddCalibrationDate()
        {
            // Added unconditionally, like the repair shop code and programming date.
            var calibrationDate = calibrationDataFormat.FormatCalibrationDate(InterfaceComms);

            _readModifyList.Add(new ReadModify(ReadModifyParameterType.CalibDate, WPResources.CalibrationDate,
                $"{calibrationDate.ToString()}"));
        }

        private void AddCalibrationEquipmentSWNumber()
        {
            // Added unconditionally; the formatter's result is interpolated as text.
            var calibrationEquipmentSWNumber =
                calibrationDataFormat.FormatCalibrationEquipmentSWNumber(InterfaceComms);

            _readModifyList.Add(new ReadModify(ReadModifyParameterType.CalibEqSWNumber,
                WPResources.CalibEqSWN,
                $"{calibrationEquipmentSWNumber.ToString()}"));
        }


        private void AddOutputShaftFactor()
        {
            // Item1 holds the raw pulses-per-revolution value and Item2 the error code.
            var result = calibrationDataFormat.FormatPulsesPerRevOutputShaft(InterfaceComms, TachoType.TachoNameId);
            var singleValue = result.Item1;
            var errorCode = result.Item2;

            // A supported value becomes an entry; anything else raises a parameter read exception
            // and adds nothing.
            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                _readModifyList.Add(GetPulsesPerRevolutionOfOutputShaft(singleValue));
            }
            else
            {
                RaiseParameterReadException();
            }
        }

        private ReadModify GetPulsesPerRevolutionOfOutputShaft(ushort value)
        {
            // The raw value is in thousandths. For example, 1234 is shown as "1.234". Input is
            // limited to 0.001 to 64.255 with three decimal places.
            var metadata = new ReadModifyParameterMetadata(KeyboardDataType.Decimal, 1, 6, 0.001, 64.255, KeyboardInputType.DecimalNumeric) { Precision = 3 };
            return new ReadModify(ReadModifyParameterType.OutPulsesPerRevShaft, WPResources.OPerPShaftFactor, ((double)value / 1000).ToString(), metadata);
        }

        /// <summary>
        /// Sealed, so the K factor layout is fixed for every subclass. The base entry is kept, but
        /// its metadata is replaced with 4 to 5 numeric digits bounded by the TachoType's
        /// KFactorMin and KFactorMax.
        /// </summary>
        protected sealed override ReadModify GetKFactor(string value)
        {
            var param = base.GetKFactor(value);
            param.Metadata = new ReadModifyParameterMetadata(Common.Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.Numeric, 4, 5, (double)TachoType.KFactorMin, (double)TachoType.KFactorMax, Common.Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardInputType.DecimalNumeric);
            return param;
        }

        private void AddOptionalCanMessages1()
        {
            // Reads through illuminationDataFormat cast to FormatDisplayParameters, like the other
            // CAN single-byte reads below.
            var result = ((FormatDisplayParameters)illuminationDataFormat).FormatDisplayDigitalSingleByteResponse(InterfaceComms,
                KlineDigitalRDITypes.OptionalCanMessage1);
            var optionValue = result.Item1;
            var errorCode = result.Item2;
            // An unsupported value is skipped silently, with no exception and no change to
            // lastParameterIndex.
            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                var optionCanMessages1Param = GetOptionCanMessages1(optionValue);
                _readModifyList.Insert(lastParameterIndex, optionCanMessages1Param);
                lastParameterIndex++;
            }
        }

        /// <summary>
        /// Virtual, so subclasses can map this value differently. The byte is passed as a decimal
        /// string together with the OptionalCanMessage1 RDI number for the value-list lookup.
        /// </summary>
        protected virtual ReadModify GetOptionCanMessages1(byte value)
        {
            return GetParamFromValueList(value.ToString(), (ushort)KlineDigitalRDITypes.OptionalCanMessage1, ReadModifyParameterType.OptCanMessage1, WPResources.WPOptionalCANMessage1);
        }

        private void AddMinTimeBetweenCFsTransmissionOnACan()
        {
            var result = ((FormatDisplayParameters)illuminationDataFormat).FormatDisplayDigitalSingleByteResponse(InterfaceComms,
                KlineDigitalRDITypes.MinTimeBetweenCFsTXOnACAN);
            var optionValue = result.Item1;
            var errorCode = result.Item2;
            // Insertion and the index increment happen only when supported, so skipped parameters
            // leave no gap in the CAN ordering.
            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // Editable as up to 3 digits in the range 0 to 100.
                var metadata = new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 0, 3, 0.0, 100.0, KeyboardInputType.DecimalNumeric);
                var minTimeBetweenCFsParam = GetParamWithMetaData(optionValue.ToString(),
                    ReadModifyParameterType.MinTimeBetweenCFsTXOnACAN, WPResources.MinTimeBetweenCFsTransmissionOnACAN, metadata);

                _readModifyList.Insert(lastParameterIndex, minTimeBetweenCFsParam);
                lastParameterIndex++;
            }
        }

        private void AddPriorityLevelOfTxUsdtFramesOnCCan()
        {
            var result = ((FormatDisplayParameters)illuminationDataFormat).FormatDisplayDigitalSingleByteResponse(InterfaceComms,
                KlineDigitalRDITypes.PriorityLevelOfTXUSDTFramesCCAN);
            var optionValue = result.Item1;
            var errorCode = result.Item2;
            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // Editable as a single digit from 0 to 8.
                var metadata = new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 0, 1, 0.0, 8.0, KeyboardInputType.DecimalNumeric);

                var priorityLevelUSDTFramesParam = GetParamWithMetaData(optionValue.ToString(),
                    ReadModifyParameterType.PriorityLevelOfUSDTFramesCCAN, WPResources.PriorityLevelOfUSDTFramesCCAN, metadata);
                _readModifyList.Insert(lastParameterIndex, priorityLevelUSDTFramesParam);
                lastParameterIndex++;
            }
        }

        private void AddPriorityLevelOfTco1Message()
        {
            var result = ((FormatDisplayParameters)illuminationDataFormat).FormatDisplayDigitalSingleByteResponse(InterfaceComms,
                KlineDigitalRDITypes.PriorityLevelOfTCO1Message);
            var optionValue = result.Item1;
            var errorCode = result.Item2;
            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // Editable as a single digit from 0 to 7, one less than the C-CAN USDT priority
                // maximum.
                var metadata = new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 0, 1, 0.0, 7.0, KeyboardInputType.DecimalNumeric);

                var priorityLevelTco1Param = GetParamWithMetaData(optionValue.ToString(),
                    ReadModifyParameterType.PriorityLevelOfTCoMessage1,
                    WPResources.PriorityLevelOfTCO1Message, metadata);

                _readModifyList.Insert(lastParameterIndex, priorityLevelTco1Param);
                lastParameterIndex++;
            }
        }

        private void AddEEC1SourceAddress()
        {
            var result = ((FormatDisplayParameters)illuminationDataFormat).FormatDisplayDigitalSingleByteResponse(InterfaceComms,
                KlineDigitalRDITypes.EEC1SourceAddress);
            var optionValue = result.Item1;
            var errorCode = result.Item2;
            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // Up to 3 digits from 0 to 255, which covers every byte value.
                var metadata = new ReadModifyParameterMetadata(KeyboardDataType.Numeric, 0, 3, 0.0, 255.0, KeyboardInputType.DecimalNumeric);

                var eec1SourceAddressParam = GetParamWithMetaData(optionValue.ToString(),
                    ReadModifyParameterType.EEC1SourceAddress, WPResources.EEC1SourceAddress, metadata);
                _readModifyList.Insert(lastParameterIndex, eec1SourceAddressParam);
                lastParameterIndex++;
            }
        }

        private void AddOptionalCanMessages5()
        {
            var result = ((FormatDisplayParameters)illuminationDataFormat).FormatDisplayDigitalSingleByteResponse(InterfaceComms,
                KlineDigitalRDITypes.SE5000OptionalCanMessage5);
            var optionValue = result.Item1;
            var errorCode = result.Item2;
            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // Shown as two uppercase hex digits with no edit metadata. For example, 10 becomes
                // "0A".
                var optionCanMessages5Param = new ReadModify(ReadModifyParameterType.OptionalCanMessage5,
                    WPResources.WPOptionalCANMessage5, $"{optionValue.ToString("X2")}");
                _readModifyList.Insert(lastParameterIndex, optionCanMessages5Param);
                lastParameterIndex++;
            }
        }

        /// <summary>
        /// This is the insertion point shared by the CAN Add methods and is reset to 0 by each
        /// GetCanParameters call, so the first CAN entry goes to the head of the list returned by
        /// base.GetCanParameters.
        /// </summary>
        private int lastParameterIndex = 0;

        private void AddOptionalCanMessages4()
        {
            var result = ((FormatDisplayParameters)illuminationDataFormat).FormatDisplayDigitalSingleByteResponse(InterfaceComms,
                KlineDigitalRDITypes.SE5000OptionalCanMessage4);
            var optionValue = result.Item1;
            var errorCode = result.Item2;
            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // Each option is one bit of the byte: 1, 2 and 4. For example, a value of 5 checks
                // the drive times and drive/rest limits options and leaves break times unchecked.
                var checkboxList = new List<CheckboxData>
                {
                    new CheckboxData
                    {
                        OptionText = WPResources.WPBroadcastDriver2DriveTimes,
                        NumericValue = 1
                    },
                    new CheckboxData
                    {
                        OptionText = WPResources.WPBroadcastDriver2BreakTimes,
                        NumericValue = 2
                    },
                    new CheckboxData
                    {
                        OptionText = WPResources.WPBroadcastDriver2DriveRestLimits,
                        NumericValue = 4
                    }
                };
                // The raw byte is passed with the options so the checkbox states can be set from
                // its bits.
                var checkboxMetadata = new ReadModifyParameterMetadata(checkboxList, optionValue, 2, (List<CheckboxWarning>)null);

                // The current value is displayed as two hex digits, so a value of 5 shows as "05".
                var optionCanMessage4 = GetParamWithMetaData(optionValue.ToString("X2"),
                    ReadModifyParameterType.OptionalCANMessage4, WPResources.WPOptionalCANMessage4, checkboxMetadata);

                _readModifyList.Insert(lastParameterIndex, optionCanMessage4);
                lastParameterIndex++;
            }
        }

        #endregion
    }
}
