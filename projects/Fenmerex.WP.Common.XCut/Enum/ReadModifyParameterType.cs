namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    /// Type for read-modify dialog input fields.
    /// </summary>
    public enum ReadModifyParameterGroupType
    {
        /// <summary>
        /// Group type of Identify Tachograph
        /// </summary>
        IdentifyTacho,

        /// <summary>
        /// Annex 1B group type
        /// </summary>
        Annex1B,

        /// <summary>
        /// Tachograph Identification group type
        /// </summary>
        TachoIdentification,

        /// <summary>
        /// The CAN group type
        /// </summary>
        CAN,

        /// <summary>
        /// Illumination group type.
        /// </summary>
        Illumination,

        /// <summary>
        /// Output group type.
        /// </summary>
        Output,

        /// <summary>
        /// Settings and service group type.
        /// </summary>
        SettingsAndService,

        /// <summary>
        /// The remote download
        /// </summary>
        RemoteDownload,

        /// <summary>
        /// The second source of motion
        /// </summary>
        SecondSourceOfMotion,

        /// <summary>
        /// The additional record
        /// </summary>
        AdditionalRecord,

        /// <summary>
        /// The warranty
        /// </summary>
        Warranty,

        /// <summary>
        /// The tachograph specific
        /// </summary>
        TachoSpecific,

        /// <summary>
        /// The write fingerprint data
        /// </summary>
        WriteFingerprintData,

        /// <summary>
        /// The SE5000 configuration station
        /// </summary>
        SE5000ConfigStation,

        /// <summary>
        /// The tacho seal
        /// </summary>
        TachoSeal,

        /// <summary>
        /// The GNSS
        /// </summary>
        GNSS,
        AdditionalRecordParameters = 16,
        Calibration = 17,
        CanBusParameters = 18,
        DigitalTachograph = 19,
        GNSSParameters = 20,
        IlluminationParameters = 21,
        OutputParameters = 22,
        PREPROG_CALIB = 23,
        RemoteDownloadParameters = 24,
        SettingsandServicesParameters = 25,
        TachoSealParameters = TachoSeal,
        TachoSpecificParameter = 27,
        WarrantyParamters = 28,
        WpAdditionalRecordParameters = 29,
        WpCANParameters = 30,
        WpIlluminationParameters = 31,
        WpLegalParameters = 32,
        WpOutputParameters = 33,
        WpRemoteDownloadParameters = 34,
        WpSettingsAndServiceParameters = 35,
        WpTachographSpecificParameters = 36,
        WpWarrantyParameters = 37,
    }

    /// <summary>
    /// Type for read-modify dialog input fields.
    /// </summary>
    public enum ReadModifyParameterType
    {
        /// <summary>
        /// Parameter type of W P W Factor
        /// </summary>
        WPWFactor,

        /// <summary>
        /// Parameter type of W P K Factor
        /// </summary>
        WPKFactor,

        /// <summary>
        /// Parameter type of Odometer
        /// </summary>
        Odometer,

        /// <summary>
        /// Parameter type of W P Time
        /// </summary>
        WPTime,

        /// <summary>
        /// Parameter type of W P Date
        /// </summary>
        WPDate,

        /// <summary>
        /// Parameter type of Time Offset
        /// </summary>
        TimeOffset,

        /// <summary>
        /// Parameter type of W P L Factor
        /// </summary>
        WPLFactor,

        /// <summary>
        /// Parameter type of W P Tyre Size
        /// </summary>
        WPTyreSize,

        /// <summary>
        /// Parameter type of Next Calibration Date
        /// </summary>
        NextCalibrationDate,

        /// <summary>
        /// Parameter type of Veh Reg Nation
        /// </summary>
        VehRegNation,

        /// <summary>
        /// Parameter type of W P V R N
        /// </summary>
        WPVRN,

        /// <summary>
        /// Parameter type of Speed Authorisation
        /// </summary>
        SpeedAuthorisation,

        /// <summary>
        /// Parameter type of W P V I N
        /// </summary>
        WPVIN,

        /// <summary>
        /// Parameter type of W P Dsrc Serial Number
        /// </summary>
        WPDsrcSerialNumber,

        /// <summary>
        /// Parameter type of W P Ms Serial Number
        /// </summary>
        WPMsSerialNumber,

        /// <summary>
        /// Parameter type of Calibration Date
        /// </summary>
        CalibrationDate,

        /// <summary>
        /// Parameter type of Calibration Ident
        /// </summary>
        CalibrationIdent,

        /// <summary>
        /// Parameter type of Clock Speed
        /// </summary>
        ClockSpeed,

        /// <summary>
        /// Parameter type of Economy Band
        /// </summary>
        EconomyBand,

        /// <summary>
        /// Parameter type of Ignition On Record
        /// </summary>
        IgnitionOnRecord,

        /// <summary>
        /// Parameter type of InstallDate
        /// </summary>
        InstallDate,

        /// <summary>
        /// Parameter type of Low Power Band
        /// </summary>
        LowPowerBand,

        /// <summary>
        /// Parameter type of Overspeed
        /// </summary>
        Overspeed,

        /// <summary>
        /// Parameter type of Poor Economy Band
        /// </summary>
        PoorEconomyBand,

        /// <summary>
        /// Parameter type of Pulses Per Rev
        /// </summary>
        PulsesPerRev,

        /// <summary>
        /// Parameter type of Scale Type
        /// </summary>
        ScaleType,

        /// <summary>
        /// Parameter type of Speed Units
        /// </summary>
        SpeedUnits,

        /// <summary>
        /// Parameter type of Tacho Name
        /// </summary>
        TachoNameId,

        /// <summary>
        /// Parameter type of Division Ratio
        /// </summary>
        DivisionRatio,

        /// <summary>
        /// Parameter type of programming device identification
        /// </summary>
        ProgrammingDeviceIdentification,

        /// <summary>
        /// Parameter type of PCB serial number
        /// </summary>
        PCBSerialNumber,

        /// <summary>
        /// Parameter type of M1 N1 unit serial number.
        /// </summary>
        M1N1UnitSerialNumber,

        /// <summary>
        /// Parameter type of program identity number
        /// </summary>
        ProgramIdentityNumber,

        /// <summary>
        /// Parameter type of lock serial number status
        /// </summary>
        LockSerialNumberStatus,

        /// <summary>
        /// Parameter type of parameters group Seals
        /// </summary>
        Seals,

        /// <summary>
        /// Parameter type of Seal 1
        /// </summary>
        Seal1,

        /// <summary>
        /// Parameter type of Seal 2
        /// </summary>
        Seal2,

        /// <summary>
        /// Parameter type of Seal 3
        /// </summary>
        Seal3,

        /// <summary>
        /// Parameter type of Seal 4
        /// </summary>
        Seal4,

        /// <summary>
        /// Parameter type of Seal 5
        /// </summary>
        Seal5,

        /// <summary>
        /// Parameter type of Chassis identification.
        /// </summary>
        ChassisIdentification,
        
        /// <summary>
        /// Parameter type of Application Software identification.
        /// </summary>
        ApplicationSoftwareIdentification,
        
        /// <summary>
        /// Parameter type of Application Data identification.
        /// </summary>
        ApplicationDataIdentification,
        
        /// <summary>
        /// Parameter type of ECU identification.
        /// </summary>
        ECUIdentification,
        
        /// <summary>
        /// Parameter Type of Active diagnostic session.
        /// </summary>
        ActiveDiagnosticSession,
        
        /// <summary>
        /// Parameter type of Vehicle manufacture Spare Part Number.
        /// </summary>
        VehicleManufacturerSparePartNumber,
        
        /// <summary>
        /// Parameter type of Vehicle manufacture ECU software number.
        /// </summary>
        VehicleManufacturerECUSoftwareNumber,
        
        /// <summary>
        /// Parameter type of Vehicle manufacture ECU software version number.
        /// </summary>
        VehicleManufacturerECUSoftwareVersionNumber,
        
        /// <summary>
        /// Parameter type of Vehicle manufacture ECU hardware number.
        /// </summary>
        VehicleManufacturerECUHardwareNumber,
        
        /// <summary>
        /// Parameter type of System Name or Engine Type.
        /// </summary>
        SystemNameOrEngineType,
        
        /// <summary>
        /// Parameter type of reset heartbeat message
        /// </summary>
        ResetHeartbeatMessage,
        
        /// <summary>
        /// Parameter type of pulses per revolution of output shaft.
        /// </summary>
        PulsesPerRevolutionOfOutputShaft,

        /// <summary>
        /// Parameter type of tcO1 rate.
        /// </summary>
        TCO1rate,

        /// <summary>
        /// Parameter type of ACAN.
        /// </summary>
        ACAN,

        /// <summary>
        /// Parameter type of ACAN type.
        /// </summary>
        ACANType,

        /// <summary>
        /// Parameter type of ACAN diagnostics.
        /// </summary>
        ACANDiagnostics,

        /// <summary>
        /// Parameter type of CANTrip reset service component id.
        /// </summary>
        CANTripResetServiceComponentId,

        /// <summary>
        /// Parameter type of ACAN termination.
        /// </summary>
        ACANTermination,

        /// <summary>
        /// Parameter type of CAN1 baudrate.
        /// </summary>
        CAN1_BAUDRATE,

        /// <summary>
        /// Parameter type of CAN2 baudrate.
        /// </summary>
        CAN2_BAUDRATE,

        /// <summary>
        /// Parameter type of CCAN.
        /// </summary>
        CCAN,

        /// <summary>
        /// Parameter type of CCAN type.
        /// </summary>
        CCANType,

        /// <summary>
        /// Parameter type of CCAN diagnostics.
        /// </summary>
        CCANDiagnostics,

        /// <summary>
        /// Parameter type of C2CAN type.
        /// </summary>
        C2CANType,

        /// <summary>
        /// Parameter type of ACAN TCO states.
        /// </summary>
        ACANTCOStates,

        /// <summary>
        /// Parameter type of CCAN TCO states.
        /// </summary>
        CCANTCOStates,

        /// <summary>
        /// Parameter type of ACAN TCO events.
        /// </summary>
        ACANTCOEvents,

        /// <summary>
        /// Parameter type of CCAN TCO events.
        /// </summary>
        CCANTCOEvents,

        /// <summary>
        /// Parameter type of DSRC CAN selection.
        /// </summary>
        DSRCCANSelection,

        /// <summary>
        /// Parameter type of DSRC CAN address.
        /// </summary>
        DSRCCANAddress,

        /// <summary>
        /// Parameter type of DSRC parameter group number.
        /// </summary>
        DSRCParameterGroupNumber,

        /// <summary>
        /// Parameter type of OPT CAN MSG3.
        /// </summary>
        OPTCANMSG3,

        /// <summary>
        /// Parameter type of OPT CAN MSG4.
        /// </summary>
        OPTCANMSG4,

        /// <summary>
        /// Parameter type of backlight select.
        /// </summary>
        BacklightSelect,

        /// <summary>
        /// Parameter type of illumination level.
        /// </summary>
        IlluminationLevel,

        /// <summary>
        /// Parameter type of illumination offset.
        /// </summary>
        IlluminationOffset,

        /// <summary>
        /// Parameter type of illumination input.
        /// </summary>
        IlluminationInput,

        /// <summary>
        /// Parameter type of dim mode parameters.
        /// </summary>
        DimModeParameters,

        /// <summary>
        /// Parameter type of can dim mode.
        /// </summary>
        CanDimMode,

        /// <summary>
        /// Parameter type of dim mode.
        /// </summary>
        DimMode,

        /// <summary>
        /// Parameter type of dim mode preset.
        /// </summary>
        DimModePreset,

        /// <summary>
        /// Parameter type of dim parameter off.
        /// </summary>
        DimParameterOff,

        /// <summary>
        /// Parameter type of dim parameter on 1.
        /// </summary>
        DimParameterOn1,

        /// <summary>
        /// Parameter type of dim parameter on 2.
        /// </summary>
        DimParameterOn2,

        /// <summary>
        /// Parameter type of C1 pin function.
        /// </summary>
        C1PinFunction,

        /// <summary>
        /// Parameter type of D4 pin function.
        /// </summary>
        D4PinFunction,

        /// <summary>
        /// Parameter type of D5 pin function.
        /// </summary>
        D5PinFunction,

        /// <summary>
        /// Parameter type of D6 factor.
        /// </summary>
        D6Factor,

        /// <summary>
        /// Parameter type of D6 pin function.
        /// </summary>
        D6PinFunction,

        /// <summary>
        /// Parameter type of D7 pin function.
        /// </summary>
        D7PinFunction,

        /// <summary>
        /// Parameter type of filter pin B3.
        /// </summary>
        FilterPinB3,

        /// <summary>
        /// Parameter type of K line speedo.
        /// </summary>
        KlineSpeedo,

        /// <summary>
        /// Parameter type of low speed limit.
        /// </summary>
        LowSpeedLimit,

        /// <summary>
        /// Parameter type of pin D6.
        /// </summary>
        PinD6,

        /// <summary>
        /// Parameter type of rpm factor.
        /// </summary>
        RpmFactor,

        /// <summary>
        /// Parameter type of revs input.
        /// </summary>
        RevsInput,

        /// <summary>
        /// Parameter type of serial data output.
        /// </summary>
        SerialDataOutput,

        /// <summary>
        /// Parameter type of V impulse.
        /// </summary>
        VImpulse,

        /// <summary>
        /// Paramete type of card support.
        /// </summary>
        CardSupport,

        ///<summary>
        ///Parameter type of Slot 1 At Ignition On
        ///</summary>
        Slot1AtIgnitionOn,

        ///<summary>
        ///Parameter type of Slot 2 At Ignition On
        ///</summary>
        Slot2AtIgnitionOn,

        ///<summary>
        ///Parameter type of Slot 1 At Ignition Off
        ///</summary>
        Slot1AtIgnitionOff,

        ///<summary>
        ///Parameter type of Slot 2 At Ignition Off
        ///</summary>
        Slot2AtIgnitionOff,
                            
        ///<summary>
        ///Parameter type of Time of Change at Ignition On/Off
        ///</summary>
        TimeOfChangeIgnitionOnOff,
                    
        ///<summary>
        ///Parameter type of Activity Change At Key On Off
        ///</summary>
        ActivityChangeAtKeyOnOff,
                        
        ///<summary>
        ///Parameter type of Crew Auto Duty
        ///</summary>
        CrewAutoDuty,
                        
        ///<summary>
        ///Parameter type of Customer Type
        ///</summary>
        CustomerType, 
                    
        ///<summary>
        ///Parameter type of Default Language
        ///</summary>
        DefaultLanguage,
                        
        ///<summary>
        ///Parameter type of Dual Axle
        ///</summary>
        DualAxle,
    
        ///<summary>
        ///Parameter type of Dual Axle Ratio
        ///</summary>
        DualAxleRatio,
                            
        ///<summary>
        ///Parameter type of ECU Installation Date
        ///</summary>
        EcuInstallationDate,
    
        ///<summary>
        ///Parameter type of Odo Leading Zeros
        ///</summary>
        OdoLeadingZeros,
        
        ///<summary>
        ///Parameter type of Out Of Scope Warnings
        ///</summary>
        OutOfScopeWarning,

        ///<summary>
        ///Parameter type of Overspeed Flash
        ///</summary>
        OverspeedFlash,
                
        ///<summary>
        ///Parameter type of Pre Next Calib Date Warning
        ///</summary>
        PreNextCalibDateWarning,

        ///<summary>
        ///Parameter type of Pre Overspeed Warning
        ///</summary>
        PreOverspeedWarning,
        
        ///<summary>
        ///Parameter type of RPM Display
        ///</summary>
        RpmDisplay,
        
        ///<summary>
        ///Parameter type of Service Delay
        ///</summary>
        ServiceDelay,
        
        ///<summary>
        ///Parameter type of Seven Day Eject PIN
        ///</summary>
        SevenDayEjectPIN,
        
        ///<summary>
        ///Parameter type of Speed Warning
        ///</summary>
        SpeedWarning,
        
        ///<summary>
        ///Parameter type of Warning Expiry Date Calibration
        ///</summary>
        WarningExpiryDateCalibration,      
        
        ///<summary>
        ///Parameter type of Warning Expiry Date Driver Card
        ///</summary>
        WarningExpiryDateDriverCard,      
        
        ///<summary>
        ///Parameter type of Warning Expiry Date Workshop Card
        ///</summary>
        WarningExpiryDateWorkshopCard,
        
        ///<summary>
        ///Parameter type of Warning Expiry Date Company Card
        ///</summary>
        WarningExpiryDateCompanyCard,      
        
        ///<summary>
        ///Parameter type of Warning Expiry Date Control Card
        ///</summary>
        WarningExpiryDateControlCard,
        
        ///<summary>
        ///Parameter type of DDS Format
        ///</summary>
        DDSFormat,

        /// <summary>
        /// Parameter type of speed mean filter parameters
        /// </summary>
        SpeedMeanFilterParameters,
        
        ///<summary>
        ///Parameter type of driver card download reminder
        ///</summary>
        DriverCardDownloadReminder ,

        ///<summary>
        ///Parameter type of driver card download reminder for Info Window 7 or 8 for feature Driver Card Download
        ///</summary>
        DriverCardDownloadReminder7,        
        
        ///<summary>
        ///Parameter type of NoIgnitionWarningTimeDelay
        ///</summary>
        NoIgnitionWarningTimeDelay,
        
        ///<summary>
        ///Parameter type of ignition off level
        ///</summary>
        IgnitionOffLevel,

        ///<summary>
        ///Parameter type of ignition on level
        ///</summary>
        IgnitionOnLevel,

        ///<summary>
        ///Parameter type of chano number
        ///</summary>
        ChanoNumber,

        ///<summary>
        ///Parameter type of centralized language table
        ///</summary>
        CentralizedLanguage,

        ///<summary>
        ///Parameter type of sleep activation
        ///</summary>
        SleepActivation,

        ///<summary>
        ///Parameter type of GNSS antenna choice
        ///</summary>
        GNSSAntennaChoice,

        ///<summary>
        ///Parameter type of GNSS speed quality limit
        ///</summary>
        GNSSSpeedQualityLimit,

        ///<summary>
        ///Parameter type of GNSS vehicle lattitude
        ///</summary>
        GNSSVehicleLattitude,

        ///<summary>
        ///Parameter type of GNSS vehicle longitude
        ///</summary>
        GNSSVehicleLongitude,

        ///<summary>
        ///Parameter type of GNSS vehicle speed
        ///</summary>
        GNSSVehicleSpeed,

        ///<summary>
        ///Parameter type of GNSS GDOP
        ///</summary>
        GNSSGdop,

        ///<summary>
        ///Parameter type of GNSS PDOP
        ///</summary>
        GNSSPdop,

        ///<summary>
        ///Parameter type of GNSS TDOP
        ///</summary>
        GNSSTdop,

        ///<summary>
        ///Parameter type of GNSS VDOP
        ///</summary>
        GNSSVdop,

        ///<summary>
        ///Parameter type of GNSS HDOP
        ///</summary>
        GNSSHdop,

        ///<summary>
        ///Parameter type of GNSS Clock drift
        ///</summary>
        GNSSClockDrift,

        ///<summary>
        ///Parameter type of GNSS Fix type
        ///</summary>
        GNSSFixType,

        ///<summary>
        ///Parameter type of GNSS Num sats
        ///</summary>
        GNSSNumSats,

        /// <summary>
        /// None of the members in this enum set explicit values, so each takes its position from
        /// zero. Inserting, removing or reordering a member changes the number of every member
        /// after it, which affects any value that was stored or sent as a number. Append new
        /// members just above the sentinels at the end.
        /// </summary>
        CAN2OnOff,

        /// <summary>
        /// Parameter type of CAN2TC01OnOff.
        /// </summary>
        CAN2TC01OnOff,

        /// <summary>
        /// Parameter type of CAN2WAKEOND3.
        /// </summary>
        CAN2WAKEOND3,

        /// <summary>
        /// Parameter type of CANWAKEUP.
        /// </summary>
        CANWAKEUP,

        /// <summary>
        /// The remote download members from here to ShowRemoteDownload are parameter types.
        /// RemoteDownload in ReadModifyParameterGroupType is a group, and it belongs to a different
        /// enum.
        /// </summary>
        CAN2RemoteDownload,

        /// <summary>
        /// Parameter type of remote download activation status.
        /// </summary>
        RemoteDownloadActivationStatus,

        /// <summary>
        /// Parameter type of remote download CAN configuration.
        /// </summary>
        RemoteDownloadCANConfig,

        /// <summary>
        /// Parameter type of remote download ACAN configuration.
        /// </summary>
        RemoteDownloadACANConfig,

        /// <summary>
        /// Parameter type of remote download card writing.
        /// </summary>
        RemoteDownloadCardWriting,

        /// <summary>
        /// Parameter type of show remote download.
        /// </summary>
        ShowRemoteDownload,

        /// <summary>
        /// Parameter type of show driver card download.
        /// </summary>
        ShowDriverCardDownload,

        /// <summary>
        /// Parameter type of request card download.
        /// </summary>
        RequestCardDownload,

        /// <summary>
        /// Parameter type of enable driver card download question.
        /// </summary>
        EnableDriverCardDlQuestion,

        /// <summary>
        /// Parameter type of enable driver card download menu.
        /// </summary>
        EnableDriverCardDlMenu,

        /// <summary>
        /// Parameter type of enable confirmed driver activity.
        /// </summary>
        EnableConfirmedDriverActivity,        

        /// <summary>
        /// AnalogueRevs is a parameter type that is separate from RevsInput.
        /// </summary>
        AnalogueRevs,
        
        /// <summary>
        /// Parameter type of D1D2Registration.
        /// </summary>
        D1D2Registration,
        
        /// <summary>
        /// Parameter type of DTCsEnabled.
        /// </summary>
        DTCsEnabled,
        
        /// <summary>
        /// Parameter type of engine speed registration.
        /// </summary>
        EngineSpeedRegistration,
        
        /// <summary>
        /// Parameter type of fourth chart trace.
        /// </summary>
        FourthChartTrace,
        
        /// <summary>
        /// This is a separate value from IgnitionOnRecord, which is declared earlier. The two names
        /// differ only in their ending, so check which one a lookup expects.
        /// </summary>
        IgnitionOnRecording,
        
        /// <summary>
        /// The three rev band limit types sit next to the LowPowerBand, EconomyBand and
        /// PoorEconomyBand members above, but they are separate enum values. Code that handles one
        /// set does not handle the other.
        /// </summary>
        RevBandLimitsLowPower,
        
        RevBandLimitsEconomy,
        
        RevBandLimitsPoorEconomy,
        
        /// <summary>
        /// VURangesEngineSpeedData1 to VURangesEngineSpeedData15 are declared next to each other in
        /// index order, so their numbers are consecutive. Code can compute member n as
        /// VURangesEngineSpeedData1 plus (n - 1); for example, n = 15 gives
        /// VURangesEngineSpeedData1 + 14. Keep all fifteen together and in order.
        /// </summary>
        VURangesEngineSpeedData1,
        
        VURangesEngineSpeedData2,
        
        VURangesEngineSpeedData3,
        
        VURangesEngineSpeedData4,
        
        VURangesEngineSpeedData5,
        
        VURangesEngineSpeedData6,
        
        VURangesEngineSpeedData7,
        
        VURangesEngineSpeedData8,
        
        VURangesEngineSpeedData9,
        
        VURangesEngineSpeedData10,
        
        VURangesEngineSpeedData11,
        
        VURangesEngineSpeedData12,
        
        VURangesEngineSpeedData13,
        
        VURangesEngineSpeedData14,
        
        VURangesEngineSpeedData15,
        
        /// <summary>
        /// VURangesVehicleSpeedData1 to VURangesVehicleSpeedData15 follow straight after the engine
        /// speed series and are also consecutive. For example, n = 3 gives
        /// VURangesVehicleSpeedData1 + 2. Adding a member inside either series would break that
        /// arithmetic.
        /// </summary>
        VURangesVehicleSpeedData1,
        
        VURangesVehicleSpeedData2,
        
        VURangesVehicleSpeedData3,
        
        VURangesVehicleSpeedData4,
        
        VURangesVehicleSpeedData5,
        
        VURangesVehicleSpeedData6,
        
        VURangesVehicleSpeedData7,
        
        VURangesVehicleSpeedData8,
        
        VURangesVehicleSpeedData9,
        
        VURangesVehicleSpeedData10,
        
        VURangesVehicleSpeedData11,
        
        VURangesVehicleSpeedData12,

        VURangesVehicleSpeedData13,
        
        VURangesVehicleSpeedData14,
        
        VURangesVehicleSpeedData15,
        
        /// <summary>
        /// Parameter type of vehicle speed registration.
        /// </summary>
        VehicleSpeedRegistration,
        
        /// <summary>
        /// Parameter type of driver 1 consent status.
        /// </summary>
        Driver1ConsentStatus,
        
        /// <summary>
        /// Parameter type of driver 2 consent status.
        /// </summary>
        Driver2ConsentStatus,
        
        /// <summary>
        /// The warranty members from here to WarrantyValidityTime are parameter types. The group
        /// that contains them is ReadModifyParameterGroupType.Warranty.
        /// </summary>
        MaxWarrantyTime,
        
        /// <summary>
        /// Parameter type of number of writings to warranty time.
        /// </summary>
        NumberWritingsToWarrantyTime,
        
        /// <summary>
        /// Parameter type of time of activation.
        /// </summary>
        TimeOfActivation,
        
        /// <summary>
        /// Parameter type of warranty time.
        /// </summary>
        WarrantyTime,
        
        /// <summary>
        /// Parameter type of warranty validity time.
        /// </summary>
        WarrantyValidityTime,

        /// <summary>
        /// This sentinel follows every real parameter type. Code that loops over or counts the real
        /// types can stop before it, so new parameter types must be added above it and never after
        /// it.
        /// </summary>
        NOMATCHFOUND,

        /// <summary>
        /// This is the last member and the other sentinel. Both sentinels get the highest implicit
        /// values, so any member inserted earlier in the enum raises their numbers by one.
        /// </summary>
        NOTSPECIFIED,
        A2ReostatVoltageDrop = 212,
        ABS_ECU_COUNTER = 213,
        ABS_ECU_ID = 214,
        ACANDiag = 215,
        ACTIVE_DIAGNOSTIC_SESSION = 216,
        ACTIVE_DIAGNOSTIC_STATUS_OF_VU = 217,
        ACTIVE_DIAGNOSTIC_VARIANT = 218,
        ACTIVE_DIAGNOSTIC_VERSION = 219,
        ACanDiagnostics = 220,
        ACanEnabled = 221,
        ACanType = 222,
        APPLICATION_DATA_ID = 223,
        APPLICATION_SOFTWARE_ID = 224,
        ASAMODXFileIdentifier = 225,
        ASAMODXFileVersion = 226,
        ASAM_ODX_FILE_IDENTIFIER = 227,
        ASAM_ODX_FILE_VERSION = 228,
        AUTO_DTC_ENABLE = 229,
        ActiveDiagnosticStatusOfVU = 230,
        ActiveDiagnosticVariant = 231,
        ActiveDiagnosticVersion = 232,
        ActivityAtIgnitionOnAndOff = 233,
        ActivityAtIgnitionOnAndOffS1Off = 234,
        ActivityAtIgnitionOnAndOffS2Off = 235,
        ActivityAtIgnitionOnAndOffS2On = 236,
        ActivityAtIgnitionOnAndOffTimeOfChange = 237,
        ActivityAtIgnitionOnOff_S1Off = 238,
        ActivityAtIgnitionOnOff_S1On = 239,
        ActivityAtIgnitionOnOff_S2Off = 240,
        ActivityAtIgnitionOnOff_S2On = 241,
        AddEventRec = 242,
        AdditionalDataRecordsAdder1and2 = 243,
        AdjustLocalHourOffset = 244,
        AdjustLocalMinuteOffset = 245,
        AssistPrewarning = 246,
        AuthStatus = 247,
        AutoDaylightSaving = 248,
        AwakeWaitShortTimeout = 249,
        AwakeWaitTimeout = 250,
        BACKUP_INPUTS = 251,
        BackLightValue = 252,
        BdmPin = 253,
        BorderCrossingDriverAssistance = 254,
        C2lCANType = 255,
        CAN1BaudRate = 256,
        CAN2BaudRate = 257,
        CAN2RemoteDownloadValueList = 258,
        CAN2WakeUpD3ValueList = 259,
        CAN2WakeUpOnD3 = 260,
        CANAnswerReqEnable = 261,
        CANDimMode = 262,
        CANEnable = 263,
        CANTermination = 264,
        CANTripReset = 265,
        CANType = 266,
        CANWakeUp = 267,
        CAN_Type = 268,
        CCANDiag = 269,
        CCanDiagnostics = 270,
        CCanEnabled = 271,
        CCanType = 272,
        CHASSIS_ID = 273,
        CHASSIS_ID_ENABLED = 274,
        COMM_TEST_RCV = 275,
        COMM_TEST_XMT = 276,
        CUSTOMER_TYPE = 277,
        CalibDate = 278,
        CalibEqSWNumber = 279,
        CalibIdent = 280,
        Calibration = 281,
        Can1BaudRate = 282,
        Can2BaudRate = 283,
        CanAcan = 284,
        CanAnswerReqMax = 285,
        CanCanTyp = 286,
        CanLineTransmissionEnable = 287,
        CanOutputShaftFactor = 288,
        CanResetHeartbeat = 289,
        CanTermination = 290,
        CanTripReset = 291,
        CanTripResetServiceComponent = 292,
        CanbusType = 293,
        CardDownloadRequest = 294,
        CentralizedLanguageEnable = 295,
        Char321 = 296,
        Char98 = 297,
        CharString42 = 298,
        ChassisIdent = 299,
        CoDriverPrewarning = 300,
        CommunicationType = 301,
        CompLockCardType = 302,
        CompLockConsecIndex = 303,
        CompLockGeneration = 304,
        CompLockNation = 305,
        CompLockOwnerId = 306,
        CompLockRenewalIndex = 307,
        CompLockReplaceIndex = 308,
        CompanyAddress = 309,
        CompanyCountryCode = 310,
        CompanyName = 311,
        CompoundType11 = 312,
        CompoundType12 = 313,
        CompoundType20 = 314,
        CompoundType21 = 315,
        CompoundType23 = 316,
        CompoundType24 = 317,
        CompoundType25 = 318,
        CompoundType38 = 319,
        CompoundType39 = 320,
        CompoundType44 = 321,
        ConfirmedDriverActivity = 322,
        ContinousWorkingTime = 323,
        CurrentDsrcCommuncations = 324,
        D4_PIN_FUNCTION = 325,
        D4pinfunctionsGeneralWarningOutput = 326,
        D5pinenabledOverSpeedOutput = 327,
        D6_FACTOR = 328,
        D6_PIN_FUNCTION = 329,
        D6factorSpeedometerOPFactor = 330,
        D6pinfunctionsSpeedPulseOutput = 331,
        D7pinenabledKLineRear = 332,
        DCDLReminder = 333,
        DDS = 334,
        DDSWarnings = 335,
        DIAGNOSTIC_STANDARD = 336,
        DIAGNOSTIC_STANDARDS = 337,
        DIAGNOSTIC_STANDARDS_ISO = 338,
        DIAGNOSTIC_STANDARDS_MERCEDES = 339,
        DIAGNOSTIC_STANDARDS_TORRONIX = 340,
        DIAGNOSTIC_STANDARDS_VW = 341,
        DIVISIONRATIO = 342,
        DIagnosticStandard = 343,
        DM1Light = 344,
        DSRCCANPGN = 345,
        DSRCCertID = 346,
        DSRCSerialNumber = 347,
        DTCS_ENABLED = 348,
        DTC_200_LAST = 349,
        DUAL_AXLE = 350,
        DUAL_AXLE_RATIO = 351,
        DailyWorkingTime = 352,
        Date = 353,
        DayLightChange = 354,
        DimLightValue = 355,
        DimModeCMPD = 356,
        DimParamLightOffPreset = 357,
        DimParamLightOnPreset = 358,
        DriveRecognised = 359,
        Driver1Consent = 360,
        Driver1PrefLanguage = 361,
        Driver2Consent = 362,
        Driver2PrefLanguage = 363,
        DriverCardDownloadTimePeriod = 364,
        DriverCardInsertionDelay = 365,
        DriverCardInsertionNotification = 366,
        DriverCardInsertionWhileTfin1 = 367,
        DriverCardLanguage = 368,
        DriverIntermediateCheck = 369,
        DriverPreferenceDDS = 370,
        DriverPreferenceDDSWarnings = 371,
        DriverPreferenceWorkingTimeDirective = 372,
        DriverPrewarning = 373,
        DriverSinkNotification = 374,
        DriverSinkReminder = 375,
        DsrcCanSelectionCan1 = 376,
        DsrcCanSelectionCan2 = 377,
        DsrcSerialNumber = 378,
        DtcsEnabled = 379,
        ECUProductionTestSystemNumber = 380,
        ECUSupplierNumber = 381,
        ECU_HARDWARE_NUMBER = 382,
        ECU_IDENTIFICATION = 383,
        ECU_PRODUCTION_TEST_SYSTEM_NUMBER = 384,
        ECU_SOFTWARE_ID = 385,
        ECU_SOFTWARE_NUMBER = 386,
        ECU_SUPPLIER_NUMBER = 387,
        EEC1SourceAddress = 388,
        EGK100EconomyBand = 389,
        EGK100KFactor = 390,
        EGK100LowBand = 391,
        EGK100PoorEconomyBand = 392,
        EGK100PulsesPerRev = 393,
        EOL_PULSE_CONSTANT = 394,
        EcuIdentification = 395,
        EngSpeedRec = 396,
        EngineSpeedReg = 397,
        Event4ChartTrace = 398,
        ExtVersion = 399,
        ExtendedRestDriverAvailability = 400,
        FD29_PlatformIdent = 401,
        FD36_ApplSwId = 402,
        FD37_ApplDataId = 403,
        FD45_TachoIdentCANFunMessDiag = 404,
        FD46_ECUIdentificationExtended = 405,
        FD4B_VMECUSN = 406,
        FD4C_VMECUSWVN = 407,
        FD4D_VMECUHN = 408,
        FD54_SysNameOrEngType = 409,
        FD5C_ActiveDiagSession = 410,
        F_TACHO_MK2_WFACTOR = 411,
        FactoryReset = 412,
        FilterOnSpeedSensorSignal = 413,
        FilterOnSpeedSensorSignalPinB3 = 414,
        GNSSGDOP = 415,
        GNSSHDOP = 416,
        GNSSLatitude = 417,
        GNSSLongitude = 418,
        GNSSMaximumDataQuality = 419,
        GNSSNoOfSatellites = 420,
        GNSSPDOP = 421,
        GNSSStandardAlgo = 422,
        GNSSTDOP = 423,
        GNSSVDOP = 424,
        GNSS_SEC_CONST = 425,
        GPSPositioningPeriodPinsUnlocked = 426,
        HDOP = 427,
        HWSupplierInformation = 428,
        HWVersionInformation = 429,
        HW_SUPPLIER_INFORMATION = 430,
        HW_VERSION_INFORMATION = 431,
        ILLMandDimParam = 432,
        IMP1_RPM_MULTIPLIER = 433,
        IMP1_SPEED_MULTIPLIER = 434,
        IMP2_RPM_MULTIPLIER = 435,
        IMP2_SPEED_MULTIPLIER = 436,
        INGITION_CONTROL_HIGH_LIMIT_SETTING = 437,
        INGITION_CONTROL_LOW_LIMIT_SETTING = 438,
        Id61_VMSparePartNo = 439,
        IdentifierVersion = 440,
        IgnitionRecord = 441,
        IllumInput = 442,
        IlluminationCabDimPresetLightOff = 443,
        IlluminationDimModeParameter = 444,
        IlluminationDimParametersLightOff = 445,
        IlluminationDimParametersLightOn = 446,
        IlluminationDimPresetModeParameter = 447,
        IncomingFirmware = 448,
        IncomingVehicleCode = 449,
        IncomingVehicleRegistrationCountry = 450,
        IncomingVehicleRegistrationNumber = 451,
        InstallationDate = 452,
        KFactor = WPKFactor,
        K_FACTOR = WPKFactor,
        K_Factor = WPKFactor,
        KeyConstantStatic = 456,
        Kfactor = WPKFactor,
        LFactor = 458,
        LOW_SPEED_LIMIT = 459,
        Latitude = 460,
        Lfactor = 461,
        ListActiveOnlyIgnoreOnModify = 462,
        LockInTime = 463,
        M1N1SERIALNO = 464,
        M1N1Serial = 465,
        MERCEDES_CAR_GROUP_HW_PART_NUMBER = 466,
        MERCEDES_TRUCK_HW_PART_NUMBER = 467,
        MERCEDES_TRUCK_SW_PART_NUMBER = 468,
        MSGround = 469,
        MSGroundThreshold = 470,
        MSOverCurrentLimit = 471,
        MSPower = 472,
        MSPowerOverCurrentLimit = 473,
        MSPowerThreshold = 474,
        MSPowerUnderCurrentLimit = 475,
        MSUnderCurrentLimit = 476,
        MaxA2PWM = 477,
        MaxBtnIllumDutyCycle = 478,
        MaxBtnIllumination = 479,
        MaxDispIllumDutyCycle = 480,
        MaxDisplayIllumination = 481,
        MaximumLengthOfTheRemoteSession = 482,
        MercedesCarGroupHWPartNumber = 483,
        MercedesTruckHWPartNumber = 484,
        MercedesTruckSWPartNumber = 485,
        MilitaryBlackoutLightningMode = 486,
        MinA2PWM = 487,
        MinBtnIllumination = 488,
        MinDisplayIllumination = 489,
        MinTimeBetweenCFsTXOnACAN = 490,
        MinimumWorkInterruption = 491,
        ModeChange = 492,
        ModifiableListActiveOnly = 493,
        ModifiableListActiveOnlyMotionSensor = 494,
        Month = 495,
        MotionSensorSerialNumber = 496,
        NONE = 497,
        NUMBER_OF_ANALOG_SIGNALS = 498,
        NUMBER_OF_DISCRETE_SIGNALS = 499,
        NextCalDate = 500,
        NextCalibDate = 501,
        NextCalibWarningTimeDelay = 502,
        NextDriverCardDownloadWarningTimeDelay = 503,
        NextTachographDownloadWarningTimeDelay = 504,
        NoIgnitionDelay = 505,
        NoReadModifyType = 506,
        NonValidCardHandling = 507,
        None = 508,
        NotSet = 509,
        NumberOfTeethOnPhonicWheel = 510,
        ODOMETER_LEADING_ZEROS = 511,
        OVERSPEED = 512,
        OVERSPEED_FLASH = 513,
        OdometerNew = 514,
        OptCanMessage1 = 515,
        OptionalCANMessage3 = 516,
        OptionalCANMessage4 = 517,
        OptionalCanMessage5 = 518,
        OutOfScope = 519,
        OutPulsesPerRevShaft = 520,
        OutgoingVehicleIdentificationNumber = 521,
        OutgoingVehicleRegistrationNation = 522,
        OutgoingVehicleRegistrationNumber = 523,
        OutputShaftFactor = 524,
        PCBSERIALNO = 525,
        PCBSerialNo = 526,
        PDOP = 527,
        PINPUK = 528,
        PLAIN_UNRESTRICTED_TEXT = 529,
        PROGDEVICEID = 530,
        PROGRAMIDNO = 531,
        PeriodsOfAvailability = 532,
        PoorEconomy = 533,
        PreOverspeed = 534,
        PreOverspeedOverCAN = 535,
        PrewarningTime = 536,
        PrintHeaderFormat = 537,
        PrintTimeFormat = 538,
        PrinterDrawerState = 539,
        PriorityLevelOfTCoMessage1 = 540,
        PriorityLevelOfUSDTFramesCCAN = 541,
        PrioriyLevelOfUSDTFrames = 542,
        ProgDeviceID = 543,
        ProgramID = 544,
        ProgrammingDate = 545,
        PulsesPerRevOutputShaft = 546,
        PulsesPerRevolution = 547,
        QUARIREXRemoteDownloadCAN2Parameters = 548,
        QuarirexChanoName = 549,
        QuarirexChanoNumber = 550,
        QuarirexChanoReadWriteFlag = 551,
        QuarirexOverspeedLimit = 552,
        QuitRemoteCommand = 553,
        RELAY_FOR_OVERSPEED = 554,
        REVS_INPUT = 555,
        ROELight = 556,
        RPMDisplay = 557,
        RPMFactor = 558,
        RPM_FACTOR_C3 = 559,
        ReadModifyParameterTypeActivityChangeAtKeyOnOff = 560,
        ReadModifyParameterTypeActivityTimeOfChange = 561,
        ReadModifyParameterTypeActivityValue1Off = 562,
        ReadModifyParameterTypeActivityValue1On = 563,
        ReadModifyParameterTypeActivityValue2Off = 564,
        ReadModifyParameterTypeActivityValue2On = 565,
        ReadModifyParameterTypeCentralizedLanguage = 566,
        ReadModifyParameterTypeCrewAutoDuty = 567,
        ReadModifyParameterTypeCustomerType = 568,
        ReadModifyParameterTypeDdsFormat = 569,
        ReadModifyParameterTypeDefaultLanguage = 570,
        ReadModifyParameterTypeDriverCardDownloadReminder = 571,
        ReadModifyParameterTypeDualAxle = 572,
        ReadModifyParameterTypeDualAxleRatio = 573,
        ReadModifyParameterTypeEcuInstallationDate = 574,
        ReadModifyParameterTypeIgnitionLevelKL15OffHigh = 575,
        ReadModifyParameterTypeIgnitionLevelKL15OnLow = 576,
        ReadModifyParameterTypeNoIgnitionWarning = 577,
        ReadModifyParameterTypeNoStatus = 578,
        ReadModifyParameterTypeOdometerLeadingOs = 579,
        ReadModifyParameterTypeOverspeedFlash = 580,
        ReadModifyParameterTypePreCalibWarning = 581,
        ReadModifyParameterTypePreOverspeedWarning = 582,
        ReadModifyParameterTypeQuarirexChanoNumber = 583,
        ReadModifyParameterTypeRpmDisplay = 584,
        ReadModifyParameterTypeServiceDelay = 585,
        ReadModifyParameterTypeSevenDayEjectPin = 586,
        ReadModifyParameterTypeSleepMode = 587,
        ReadModifyParameterTypeSpeedMeanFilter = 588,
        ReadModifyParameterTypeSpeedWarning = 589,
        ReadModifyParameterTypeWarningExpiryDateCalibration = 590,
        ReadModifyParameterTypeWarningExpiryDateCompanyCard = 591,
        ReadModifyParameterTypeWarningExpiryDateControlCard = 592,
        ReadModifyParameterTypeWarningExpiryDateDriverCard = 593,
        ReadModifyParameterTypeWarningExpiryDateWorkshopCard = 594,
        RegistrationNumber = 595,
        RemoteDownloadActivationCode = 596,
        RemoteDownloadCANWakeup = 597,
        RemoteDownloadCCANConfig = 598,
        RemoteDownloadOnCAN2 = 599,
        RepairShopCode = 600,
        ResetHeartbeat = 601,
        RevBandLimitsEconomyBand = 602,
        RevBandLimitsLowPowerBand = 603,
        RevBandLimitsPoorEconomyBand = 604,
        RevBandLimitsPowerBand = 605,
        RevbandLimitsLowPowerBand = 606,
        RpmFactorC3Factor = 607,
        S1Off = 608,
        S1On = 609,
        S2Off = 610,
        S2On = 611,
        SECONDARY_DTC_SUPPLY_OVER_VOLTAGE = 612,
        SECONDARY_DTC_SUPPLY_UNDER_VOLTAGE = 613,
        SMFPParameters = 614,
        SPEED_UNITS = 615,
        SPEED_WARNING = 616,
        SUBSYSTEM_IDENTIFICATION_ID = 617,
        SUBSYSTEM_IDENTIFICATION_MESSAGE = 618,
        SWSupplierInformation = 619,
        SWVersionInformation = 620,
        SW_SUPPLIER_INFORMATION = 621,
        SW_VERSION_INFORMATION = 622,
        SYSTEM_NAME_OR_ENGINE_TYPE = 623,
        SYSTEM_SUPPLIER_ECU_HARDWARE_VERSION_NUMBER = 624,
        SYSTEM_SUPPLIER_ECU_HARDWARE_VERSION_NUMBER_TORRONIX = 625,
        SYSTEM_SUPPLIER_IDENTIFIER = 626,
        SealSerialNumber = 627,
        SeatbeltFitted = 628,
        SecondaryDTCSupplyOverVoltage = 629,
        SecondaryDTCSupplyThresholdCIpowerSupply = 630,
        SecondaryDTCSupplyThresholdVIpowerSupply = 631,
        SecondaryDTCSupplyUnderVoltage = 632,
        SecurityLevel = 633,
        SerialDataOut = 634,
        ShowAllLanguages = 635,
        ShowBdmWtaDmWi = 636,
        SleepMode = 637,
        Spare = 638,
        SpeedAuthorised = 639,
        SpeedInputSCL = 640,
        SpeedMeanFilterEnable = 641,
        SpeedSensorAndMotionControlSignalId = 642,
        StartEndShiftSuggest = 643,
        Str4ThChartTrace = 644,
        Str7DayEjectPIN = 645,
        SubsystemIdentification = 646,
        SubsystemIdentificationId = 647,
        SubsystemIdentificationMessage = 648,
        SubsystemIdentificationVersion = 649,
        SystemName = 650,
        SystemSupplierECUHardwareVersionNumber = 651,
        SystemSupplierECUHardwareVersionNumber1 = 652,
        SystemSupplierIdentifier = 653,
        TCOEventsOutputSelection = 654,
        TCOStatesPassword = 655,
        TDOP = 656,
        TachoCardSlot1 = 657,
        TachoCardSlot2 = 658,
        TachoDownloadTimePeriod = 659,
        TesterPresetTimeout = 660,
        ThrGroundOverVoltErrType2 = 661,
        ThrGroundUnderVoltErrType2 = 662,
        ThrMonitoredSupplyOverVoltErrType2 = 663,
        ThrMonitoredSupplyUnderVoltErrType2 = 664,
        ThrSecondaryDtcOverSupplyVoltError = 665,
        ThrSecondaryDtcUnderSupplyVoltError = 666,
        Time = 667,
        TimeMachineCodesetNumber = 668,
        TimeOfChange = 669,
        TransferOutVehicleRecords = 670,
        TyreSize = 671,
        UlpLimitGeneralSet = 672,
        UlpLimitSetOtherVehicle = 673,
        Unit = 674,
        Unspecified = 675,
        VDOP = 676,
        VIN = 677,
        VISpareSourceSelect = 678,
        VM_INT_FACE_PART_NO = 679,
        VM_INT_FACE_PART_NO_ALTERNATIVE = 680,
        VM_INT_FACE_PART_NO_OTHER = 681,
        VM_SPARE_PART_NO = 682,
        VRN = 683,
        VWDataSetNumber = 684,
        VWDataSetVersionNumber = 685,
        VWECUHardwareVersionNumber = 686,
        VWFAZITIdentificationString = 687,
        VWSupplierNumber = 688,
        VWWorkshopSystemName = 689,
        VW_ECU_HARDWARE_VERSION_NUMBER = 690,
        VW_FAZIT_IDENTIFICATION_STRING = 691,
        VW_SUPPLIER_NUMBER = 692,
        VW_WORKSHOP_SYSTEM_NAME = 693,
        VeDSRSourceSelect = 694,
        VehSpeedRec = 695,
        VehicleManufacturerEcuHardwareNumber = 696,
        VehicleManufacturerEcuHwNumber = 697,
        VehicleManufacturerEcuSwNumber = 698,
        VehicleManufacturerEcuSwVersionNumber = 699,
        VehicleOdometerId = 700,
        VehicleRegNumber = 701,
        VehicleRegistratioinNation = 702,
        VehicleRegistrationDate = 703,
        VehicleSpeedReg = 704,
        Vin = 705,
        VmEcuHwNum = 706,
        Vrn = 707,
        WCoefficient = 708,
        WFactor = 709,
        WPActiveDiagSession = 710,
        WPAppDataIdent = 711,
        WPApplicationSwIdentification = 712,
        WPChassisIdentification = 713,
        WPConfirmedDriverActivity = 714,
        WPDSRCCANAddress = 715,
        WPDSRCCANSelection = 716,
        WPDSRCParameterGroupNumber = 717,
        WPECUIdent = 718,
        WPEnableDriverCardDlMenu = 719,
        WPEnableDriverCardDlQuestion = 720,
        WPGDOP = 721,
        WPGNSSClockDrift = 722,
        WPNoOfSatellites = 723,
        WPTimeOfChange = 724,
        WPVMECUSWVerNo = 725,
        WPVMECUSoftNum = 726,
        WPVMSparePartNum = 727,
        WPVehicleManufacturerHardwareNumber = 728,
        WPVehicleManufecturerHardwareNumber = 729,
        WTD = 730,
        WTFirstMinBreak = 731,
        WTPeriodsOfAvail = 732,
        WarningExpiryDate = 733,
        WeeklyDriveTime = 734,
        WeeklyWorkingTime = 735,
        WegRatio = 736,
        Wfactor = 737,
        WorkshopAddress = 738,
        WorkshopCountryCode = 739,
        WorkshopID = 740,
        WorkshopName = 741,
        Year = 742,
        calDate = 743,
        calibImpRPM = 744,
        calibImpRPMKeep = 745,
        calibImpSpeed = 746,
        calibImpSpeedKeep = 747,
        cardProtocol = 748,
        digitalMapIdentifier = 749,
        driver1OpTime = 750,
        driver2OpTime = 751,
        dsrcSerialNumber = 752,
        kFactor = 753,
        lFactor = 754,
        msSerialNumber = 755,
        odometer = 756,
        r_Auth_Status = 757,
        r_BCrossTime = 758,
        r_MissionModeBehavior = 759,
        r_NoOfStlttes = 760,
        r_StrLatestOpertion = 761,
        r_Time_Accuracy = 762,
        r_btenable = 763,
        r_dds12days = 764,
        regNation = 765,
        speedAuth = 766,
        symbol_canbyte1 = 767,
        timeDate = 768,
        timeOffset = 769,
        typeApprovalRevision = 770,
        tyreSize = 771,
        vin = 772,
        vrn = 773,
        wFactor = 774,
        wfTime = 775,
        KFactorMinimum = 776,
        String_Outputonly = 777,
        String_ValueList = 778,
        DefaultLoadType = 779,
        CalibrationCountry = 780,
    }
}
