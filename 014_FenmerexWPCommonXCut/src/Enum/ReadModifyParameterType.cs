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
        GNSS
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
        NOTSPECIFIED
    }
}
