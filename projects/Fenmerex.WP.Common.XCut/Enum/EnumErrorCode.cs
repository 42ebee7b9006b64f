namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    ///     Error code definitions
    /// </summary>
    public enum EnumErrorCode : ushort
    {
        /// <summary>
        ///     Operation completed successfully
        /// </summary>
        NoError = 0x00,

        /// <summary>
        ///     No response from Tachograph
        /// </summary>
        CommsTimeout = 0x01,

        /// <summary>
        ///     Sent back from Tachograph if communications timeout fails
        /// </summary>
        TransferAbortedReturned = 0x02,

        /// <summary>
        ///     General exception returned from the Tachograph
        /// </summary>
        GeneralReject = 0x03,

        /// <summary>
        ///     Failed attempt to enter a programming session
        /// </summary>
        SecurityAccessDenied = 0x04,

        /// <summary>
        ///     Programming data failed tachograph checksum
        /// </summary>
        RequestOutOfRangeReturned = 0x05,

        /// <summary>
        ///     Error sent back from the Tachograph stating programming data failed attempt
        /// </summary>
        ServiceError = 0x06,

        /// <summary>
        ///     Tachograph failed all validation checks
        /// </summary>
        TachoTypeIncorrect = 0x07,

        /// <summary>
        ///     Time out waiting on CAN or serial data from Tachograph
        /// </summary>
        CanOrSerialDataTimeout = 0x08,

        /// <summary>
        ///     C8051 communication failed
        /// </summary>
        IFBoardCommsError = 0x09,

        /// <summary>
        ///     RS232 communications failed
        /// </summary>
        PCCommsPortError = 0x0A,

        /// <summary>
        ///     General failure sent back from the tachograph when attempting to program
        /// </summary>
        FunctionNotSupported = 0x0B,

        /// <summary>
        ///     Frequency calibration failed
        /// </summary>
        RenesasFrequencyCalibrationError = 0x0C,

        /// <summary>
        ///     Invalid calibration key sent
        /// </summary>
        InvalidKey = 0x0D,

        /// <summary>
        ///     Number of programming attempts exceeded
        /// </summary>
        NumberAttemptsExceeded = 0x0E,

        /// <summary>
        ///     Programming attempts limit not reached
        /// </summary>
        RequiredTimeDelayNotExpired = 0x0F,

        /// <summary>
        ///     Invalid pin sent to the tachograph
        /// </summary>
        SubNotSupportedInvalidFormat = 0x10,

        /// <summary>
        ///     Tachograph not in correct programming mode
        /// </summary>
        SubNotSupportedInactiveSession = 0x11,

        /// <summary>
        ///     Tachograph not in correct programming mode
        /// </summary>
        SvcNotSupportedInactiveSession = 0x12,

        /// <summary>
        ///     Tachograph not in diagnostic mode
        /// </summary>
        SvcNotSupportedInactiveDiagMode = 0x13,

        /// <summary>
        ///     Command sent to the tachograph out of sequence
        /// </summary>
        TransferDataSuspended = 0x14,

        /// <summary>
        ///     Tachograph failed to program
        /// </summary>
        GeneralProgrammingFailure = 0x15,

        /// <summary>
        ///     Message length sent from PC is incorrect
        /// </summary>
        IncorrectMsgLenOrInvalidFormat = 0x16,

        /// <summary>
        ///     Bad programming block been requested by the tachograph
        /// </summary>
        BadChecksumIllegalByteCountBlockTransfer = 0x17,

        /// <summary>
        ///     Target address not sent to explorer
        /// </summary>
        TargetAddressNotThisDevice = 0x18,

        /// <summary>
        /// Data received from unknown source address
        /// </summary>
        DataRecievedFromUnknownSourceAddress = 0x19,

        /// <summary>
        ///     Catchall error code for a tacho value out of range
        /// </summary>
        TachoValueOutOfRange = 0x20,

        /// <summary>
        ///     Error upload not accepted
        /// </summary>
        UploadNotAccepted = 0x21,

        /// <summary>
        ///    Tachograph failed to respond which the data requested
        /// </summary>
        RequestedDataUnavailable = 0x22,

        /// <summary>
        /// WP meaning the tachograph is not in the proper mode during programming.
        /// </summary>
        TachoNotInCorrectMode = 0x24,

        /// <summary>
        /// WP meaning the value sent is not accepted
        /// </summary>
        DataParameterNotAccepted = 0x25,

        /// <summary>
        /// WP Meaning that a timeout occurred waiting for the PIN CODE to be entered
        /// </summary>
        PinTimeoutHasOccurred = 0x26,

        /// <summary>
        /// WP meaning that no card has been detected in the tachograph
        /// </summary>
        NoCardDetectedInTacho = 0x27,

        /// <summary>
        /// WP meaning that an incorrect card has been detected in the tachograph
        /// </summary>
        IncorrectCardTypeInTacho = 0x28,

        /// <summary>
        /// WP meaning that an incorrect PIN has been entered into the tachograph
        /// </summary>
        InvalidPinEnteredIntoTacho = 0x29,


        /// <summary>
        ///     No response from the I/F Board
        /// </summary>
        CommsTimeoutIFBoard = 0x30,

        /// <summary>
        ///    Met Country not configured
        /// </summary>
        NoConfigFound = 0x40,

        /// <summary>
        ///    Met Country not configured
        /// </summary>
        TachoNotConfigured = 0x41,

        /// <summary>
        /// WP meaning that no internet connection is detected.
        /// </summary>
        NoInternetConnection = 0x90,

        /// <summary>
        /// WP meaning that the server has encountered a error.
        /// </summary>
        InternetMappingServiceError = 0x91,

        /// <summary>
        /// WP meaning that not GNSS data was obtained from the tachograph.
        /// </summary>
        NoGnssTachoData = 0x92,

        /// <summary>
        /// WP menaing that no Optimo/Internet data could be retrieved.
        /// </summary>
        NoOptimoLocationData = 0x93,

        /// <summary>
        /// WP meaning that the length of the seal number is incorrect
        /// </summary>
        SealNumberIncorrectLength = 0xA0,

        /// <summary>
        ///     No RSE651 connection
        /// </summary>
        NoRse651Connection = 0xB0,

        /// <summary>
        ///     If no Workshopcard is detected in Tacho
        /// </summary>
        WorkshopCardNotDetected = 0xBA,

        /// <summary>
        /// WP meaning that WSC error has occurred
        /// </summary>
        WebServiceCallError = 0xBB,

        /// <summary>
        /// WP Meaning that the workshop card is not the required type of 1C
        /// </summary>
        WorkshopCardNot1C = 0xBC,

        /// <summary>
        ///     Error while trying to upgrade a product
        /// </summary>
        ProductUpgradeError = 0xC1,

        /// <summary>
        ///     Platform code is invalid
        /// </summary>
        ProductUpgradePlatformInvalid = 0xC2,

        /// <summary>
        ///     App database error: Cannot connect to database
        /// </summary>
        CannotConnectToOrRetrieveDataFromAppDatabase = 0xD0,

        /// <summary>
        ///     App database error: Cannot find data in the DB based on set criteria
        /// </summary>
        DataNotFoundInAppDatabase = 0xD1,

        /// <summary>
        ///     app db  data error
        /// </summary>
        GeneralDataError = 0xDF,

        /// <summary>
        ///     Generic error to say initialisation went wrong for the c8051 chip
        /// </summary>
        C8051InitError = 0xE0,

        /// <summary>
        ///     c8051 Chip failed the device id check
        /// </summary>
        C8051WrongDeviceID = 0xE1, // Problem with initialisaton of interface card

        /// <summary>
        ///     Flash memory on an unused device is not blank
        /// </summary>
        C8051NotBlank = 0xE2,

        /// <summary>
        ///     The required firmware upgrade for the board at load has failed in order to complete communication
        /// </summary>
        C8051FlashUpdateFailed = 0xE3,

        /// <summary>
        ///     An attempted to upgrade the I/F board failed
        /// </summary>
        IFBoardFirmwareUpgradeError = 0xE4,

        /// <summary>
        /// Generic code to say the I/F board could not respond correctly.
        /// </summary>
        IFBoardFirmwareError = 0xEF,

        /// <summary>
        /// Device not calibrated before compensation being calculated
        /// </summary>
        UnitNotCalibratedError = 0xF0,

        /// <summary>
        /// There was an error when attempting to save compensation data
        /// </summary>
        LoggingError = 0xF1,

        /// <summary>
        /// The results from the calibration where outside of expected range
        /// </summary>
        CalibrationResultError = 0xF2,

        /// <summary>
        /// TouchScreenSoftwareNotFound
        /// </summary>
        TouchScreenSoftwareNotFound = 0xF3,

        /// <summary>
        ///     Session file cant be read due to version issues
        /// </summary>
        DataError = 0xFD,

        /// <summary>
        ///     User has not signed the EULA
        /// </summary>
        EULANotSigned = 0xFE,

        /// <summary>
        ///     General error code which covers the rest of the world
        /// </summary>
        GeneralError = 0xFF,
        AccessDenied = 256,
        AccessItemError = 257,
        AllErrorFileNotExists = 258,
        AllErrorUnexpectedDataReceived = 259,
        AlreadyActivated = 260,
        AppSW_E_PM_10_Generic_Code = 261,
        AppSpecCommunicationFailure = 262,
        ApplicationFatalError = 263,
        BASE_HARDWARE_INTERFACE_FAIL = 264,
        BL_NETWORK_ERROR_RESPONSE_NOT_OK = AlreadyActivated,
        B_OUT_OF_RANGE = 266,
        BadAPIRequest = 267,
        BoardCommsCommunicationFailure = 268,
        BoardCommsConnectionFailure = 269,
        BoardCommsFirmWareConfigurationError = 270,
        BoardCommsFirmWareDeviceIdMissMatch = 271,
        BoardCommsFirmWareNotBlank = 272,
        BoardCommsFirmWareUpdateFailed = 273,
        BoardCommsInternalError = 274,
        CARD_NO_RESPONSE_FAULT = 275,
        CLASS_DATA_NOT_AVAILABLE = 276,
        CODE_OK = NoError,
        COMMS_NACK_RESPONSE = 278,
        COMMS_TIMEOUT = 279,
        COMMUNICATION_FAILURE = 280,
        COMMUNICATION_TIMEOUT = 281,
        COMUnableToSendPulseCaptureMsgToIFBoard = 282,
        CalibrationError = 283,
        CanCommsTimeout = 284,
        CardNotDetected = 285,
        Card_Xml_FatalBadValues = 286,
        CloudReadError = 287,
        CmS_NO_RESET_AVAIL = 288,
        CmS_RESET_TIMEOUT = 289,
        CmS_RESP_UNEXP = 290,
        CommonUnableToExecuteApp = 291,
        CommonUpdateVersionNotValid = 292,
        Common_NotImplemented = 293,
        Common_Timeout = 294,
        CommsData = 295,
        CommsError = 296,
        CommsErrorDataSave = 297,
        CommsErrorSaveConfirmation = 298,
        CommsInterfaceTimeout = 299,
        CommsKLine_CommandNotImplemented = 300,
        CommsModeFailedUnknown = 301,
        CommsReadTimeout = 302,
        CommsRxNoData = 303,
        CommsUnexpectedData = 304,
        CommsWriteTimeout = 305,
        CommunicationBusDisabled = 306,
        CommunicationErrorInterfaceBoard = 307,
        CommunicationFailure = 308,
        CommunicationLost = 309,
        CommunicationMessageNotReceived = 310,
        Communication_FailedTo_ReceiveMessage = 311,
        Communication_Failure = 312,
        Communication_Port = 313,
        ConditionsNotCorrect = RequestedDataUnavailable,
        Configuration_CouldNot_UpdateFirmware = 315,
        CouldNotInsertUserToCompanyProfileTable = 316,
        CouldntEstablishConnection = 317,
        DATABASE_CONNECTION_ERROR = 318,
        DSRC_CONFIG_EU_EULA_VALIDATION = 319,
        DSRC_CONFIG_EU_NOT_INITIALIZED = 320,
        DSRC_CONFIG_EU_REGISTRATION_VALIDATION = 321,
        DSRC_DEVICE_NOT_DETECTED_ON_NETWORK = 322,
        DataFailed = 323,
        DataReadFailure = 324,
        DataRetrievalFailed = 325,
        DataSaveConfirmationFailed = 326,
        DataSaveRequestNotAck = 327,
        DatabaseCorrupted = 328,
        DatabaseErrCode = 329,
        DatabaseErrDuringReadProcessCode = 330,
        DatabaseInconsistency = 331,
        DatabaseNotFound = 332,
        DatabaseReadFailure = 333,
        DatabaseWriteFailure = 334,
        DatalinkProductNotSupported = 335,
        DefaultError = 336,
        DevelopmentError = 337,
        DisplayUnitIndicatesIncorrectPasswordSupplied = 338,
        DisplayUnitIndicatesWrongPassword = 339,
        DllFail = 340,
        DownloadNotAccepted = 341,
        E0001 = 342,
        E00DF = 343,
        E2800_ERR_FTD2XX_TIMEOUT = 344,
        E2801_ERR_COMPORT_NOTREADY = 345,
        E2812_ERR_CARD_COMMS_TIMEOUT = BoardCommsCommunicationFailure,
        E2814_ERR_DOWNLOAD_RS232_COMMS = 347,
        E9999_ERR_GENERAL_EXCEPTION = 348,
        EC2101VehicleCommunicationCanTimeout = 349,
        EC_08 = 350,
        EC_Common_HWO_Exception = 351,
        EC_INVALID_SW_FOUND = 352,
        EC_None = NoError,
        EC_OK = NoError,
        EF1324 = 355,
        ERRMDLWSUPDATECOUNTRY = 356,
        ERRORCODE_108 = 357,
        ERROR_253 = 358,
        ERROR_CODE_3 = 359,
        ERROR_NONE = NoError,
        ERROR_NO_DATA_CAN_PACKET = 361,
        ERROR_SRE2_TACHO_FAILURE = 362,
        ERR_255 = 363,
        ERR_CANNOT_COMMUNICATE_WITH_VEHICLE = 364,
        ERR_COMMUNICATION = 365,
        ERR_CommsProtocolGeneric = 366,
        ERR_GENERAL_CRYPTOGRAPHY = 367,
        ERR_NONE = NoError,
        ERR_NO_COMMS_ON_SELECTED_COM_PORT = 369,
        ERR_PROGRAMMER_ECB_RESOURCE_NOT_AVAILABLE = 370,
        ERR_PROGRAMMER_ECB_RESPONSE_RECEIVED_EXPECTED = 371,
        ERR_PROGRAMM_SETTING_PULSES_PER_REV = 372,
        ERR_SERIALNUMBER_INVALID = 373,
        ERR_THREAD_NO_CARD = 374,
        ERR_THREAD_NO_CARD_G2 = 375,
        ERR_THREAD_UNKNOWN_EXCEPTION = 376,
        ERR_UNKNOWN = 377,
        ERR_WEB_SERVICE_FAILURE = 378,
        ERR_WIZARD_COMMS = 379,
        EULA = 380,
        EULAValidationFailure = 381,
        EULA_NotAccepted = 382,
        E_52_RUNTIME = 383,
        E_PulsesPerRevNotSet = 384,
        E_Timeout = 385,
        E_Unknown = 386,
        EcUnknownSerialData = 387,
        EceInitFailed = 388,
        EceOk = NoError,
        EcuResponseFailure = 390,
        EcumemAddressLengthMoreThan32Bits = 391,
        EcumemEofRecordNotAppear = 392,
        EcumemExpReadLengthBigger = 393,
        EcumemExtLinearAddressByteCount = 394,
        EcumemExtSegAddressByteCount = 395,
        EcumemFileDoesNotExist = 396,
        EcumemFileDoesntFitInto32Bits = 397,
        EcumemFileWithOffsetDoesntFitInto32Bits = 398,
        EcumemInvalidAddressFormat = 399,
        EcumemInvalidCalculatedChecksum = 400,
        EcumemInvalidChecksumByte = 401,
        EcumemInvalidDataByte = 402,
        EcumemInvalidLengthOfData = 403,
        EcumemInvalidRecordStart = 404,
        EcumemInvalidType = 405,
        EcumemLineIncomplete = 406,
        EcumemLoadChunkSizeEqualsZero = 407,
        EcumemOffsetBiggerThanFileSize = 408,
        EcumemRecordTooShort = 409,
        EcumemStartExtLinearAddressByteCount = 410,
        EcumemStartSegAddressByteCount = 411,
        EcumemUnsupportedRecordType = 412,
        ErrAnalogueDataMissing = 413,
        ErrAnalogueRdiDecodingError = 414,
        ErrAnalogueSessionSecurityError = 415,
        ErrBaseNotHandled = 416,
        ErrKlineStartFailed = 417,
        Err_CommsFailed = 418,
        Err_CommsStop = 419,
        Error = 420,
        ErrorCanBusRequest = 421,
        ErrorCodeDatabaseUpdateError = 422,
        ErrorError = 423,
        ErrorFghCommunicationError = 424,
        ErrorIOInvalidData = 425,
        ErrorInvalidManufacturerId = 426,
        ErrorInvalidResponse = 427,
        ErrorNotExpected = 428,
        ErrorProgrammerInvalidVersionNumber = 429,
        Error_NoValueRead = 430,
        Eula = 431,
        ExceptionWhileExecutingWcfOperation = 432,
        FAILED_TO_READ_KLINE = 433,
        FDC3mmIFRenesasIpNotResponding = 434,
        FILE_NOT_FOUND = 435,
        F_FILE_LOAD_F = 436,
        FailedToWriteToTacho = 437,
        Family3500DecodeError = 438,
        FePe_SerialNumber_General_failure = 439,
        FghFaultCommunication = 440,
        FghFaultInternal = 441,
        FirmwareCorruptionFile = 442,
        FirmwareInUse = 443,
        FirmwarePortError = 444,
        FunctionalRoutineNotSupported = 445,
        GENERIC_ERROR = 446,
        GeneralMessageError = 447,
        Generic = 448,
        GenericCommunicationError = 449,
        GenericCommunicationsNoResponse = CommsTimeoutIFBoard,
        GenericNetworkError = 451,
        GenericNullError = 452,
        GenericUnknownError = 453,
        GenericWrongTachoTypeError = 454,
        GnssExceptionWifiApiFailed = 455,
        INTERFACE_PARAM_INVALID_DIVISION = 456,
        IncorrectMessageLength = 457,
        IncorrectSwVersion = 458,
        IncorrectTachoConnect = 459,
        IncorrectTachoType = 460,
        InitRenesasFailedToConvertVersionStringToDouble = 461,
        Inserted_Card_Incorrect_Type = 462,
        InterfaceBoardCommsTimeout = 463,
        InternalLogicError = 464,
        Internal_Developer_Exception = 465,
        InternetNotAvailable = 466,
        InvalidDataReceived = 467,
        InvalidLength = 468,
        InvalidSourceAddress = 469,
        InvalidTachograph = 470,
        InvalidTargetAddress = 471,
        Invalid_Parameter_passed_to_method = 472,
        IoSerialNumberGetError = 473,
        KIncorrectKlineAddress = 474,
        KIncorrectProgSessionHex = 475,
        KInvalidValueData = 476,
        KLINE_MODIFY_PARAMETERS_READ_SINGLE_PARAM_FAILURE = 477,
        KLINE_MODIFY_PARAMETERS_READ_VERSION = 478,
        KLINE_MODIFY_PARAMETERS_SAVE_SINGLE_PARAM_TYPE = 479,
        KLineCommsErrorInvalidResponse = 480,
        KLineCommsNotStarted = 481,
        KLineCommunicationFailed = 482,
        KLineDataError = 483,
        KLineMessageNotSupported = 484,
        KLineNoResponseFromComms = 485,
        KLineNoResponseFromTachoGeneric = 486,
        KLineNullInstance = 487,
        KLineReponseTimeOut = 488,
        KLineSendCommandInvalidParameter = 489,
        KLineTransmitOrReceiveError = 491,
        KNone = NoError,
        KUnacceptableFrameOffset = 493,
        LANGUAGE_002_PROVIDER_NOT_FOUND = 494,
        LaunchedWrongApplication = 495,
        LdaCommunicationReadKlineAdditionalDataFailure = 496,
        ListProcessNotExecuted = 497,
        LoggingGeneralError = 498,
        MESSAGE_STUB_TIMEOUT_1 = 499,
        MESSAGE_STUB_TIMEOUT_8 = 500,
        MISMATCH_TACHOGRAPH_TYPE = 501,
        ManufacturerModelConfigFileNameIsNull = 502,
        MsgError_SqlExceptionError = 503,
        NAK_ELSEWHERE = 504,
        NONE = NoError,
        NOT_IN_ERROR_TABLE = 506,
        NO_CARD_EXCEPTION = 507,
        NO_ERROR = NoError,
        NO_G2_FILE_EXCEPTION = 509,
        NQPT_HyperI2CDataException = 510,
        NoCommunicationBetweenInterfaceAndTacho = 511,
        NoDataFound = 512,
        NoFileEntry = 513,
        NoResponse = 514,
        None = NoError,
        NotAvailable = 516,
        NotImplemented = 517,
        NotSet = 518,
        NullReference = 519,
        ObjectNotInitialized = 520,
        Other = 521,
        PROGRAMMER_4_100_DIGITAL_KFACTOR_OUT_OF_RANGE = 522,
        PROGRAMMER_4_100_DIGITAL_WFACTOR_OUT_OF_RANGE = 523,
        PROGRAMMER_7_500_KLINE_MESSAGE_ERROR = 524,
        PROGRAMMER_7_700_KLINE_TACHO_WRITE_NOT_SUPPORTED = 525,
        PROGRAMMER_7_800_KLINE_TIMEOUT_ERROR = 526,
        PROGRAMMING_NOT_READY = 527,
        PULSE_CAPTURE_RESPONSE_ERROR = 528,
        ParseError = 529,
        Pcan_RR_NoResponse = 530,
        PracticeSettingsError_CoundNotRetrievePracticeSettingsFromDB = 531,
        PracticeSettings_UnknownError = 532,
        ProgramError = 533,
        ProgrammaticError = 534,
        PulseCaptureMissingResponse = 535,
        QuarirexReadChanoInvalidResponse = 536,
        QueryError = 537,
        READ_FAILURE = 538,
        READ_MODIFY_DTCO1381_CAN_NO_VERSION = 539,
        ReadModifyParameterNotSupported = 540,
        ReadModifyResponseTimeout = 541,
        ReadParameter = 542,
        RegistrationNotCompleted = 543,
        RegistrationValidationFailure = 544,
        RequestOutOfRange = 545,
        RetrieveChallengeReceivedNak = 546,
        RosyExtraVersion = 547,
        SDI_P_DTCONumericParseError = 548,
        SE5000CS_EnumErrorCode_Connected_VU_Not_Valid = 549,
        SE5000CS_EnumErrorCode_VU_Comms_Handler_Security_Access_Denied_Error = 550,
        SER0607 = 551,
        SREC_INTERNAL_ERROR = 552,
        SREDisconnectedOrNoResponse = 553,
        SRE_APPLICATION_ERROR = 554,
        SRE_DATABASE_PRODUCTKEY_INVALID_SERIALNUMBER = 555,
        SRE_EULA_VALIDATION_ERROR = 556,
        SRE_E_COMMON_DEVICE_NOT_REGISTERED = 557,
        SRE_E_COMMON_DEVICE_TAMPERED = 558,
        SRE_INTERNAL_INVAILD_SPEED_CAL_VALUE = 559,
        SRE_NO_ERROR = NoError,
        SRE_PDF_GENERIC_ERROR = 561,
        SUCCESS = NoError,
        SYLELIA_ERROR_COMMS_ID = 563,
        SYLELIA_ERROR_NO_PULSES_GENERATED = 564,
        SerialCancelFailure = 565,
        SerialTimeOut = 566,
        SerivceNotSupported = FunctionNotSupported,
        ServiceNoComms = 568,
        ServiceNotSupported = FunctionNotSupported,
        SetStatus_TachoType = 570,
        Slave = 571,
        SnglCommsAppTachPrtcl = 572,
        SoftCanceled = AlreadyActivated,
        SoftwareError = 574,
        SqlCommandFail = 575,
        SqlConnectionFail = 576,
        SqlExecutionError = 577,
        SreUnknownError = 578,
        Success = NoError,
        SyleliaDatabaseError = 580,
        SyleliaErrorBadDataSent = 581,
        SystemSettingsDataProvider_CurrentSensorPulsesPerRev_UnhandledException = 582,
        SystemSettings_DataNotFound = 583,
        TACHO_COMMAND_NOT_SUPPORTED = 584,
        TACHO_TYPE = 585,
        TEST_FAILURE = 586,
        TYPE_NOT_APPLIED = 587,
        Tacho31ErrorOffsetOutOfRange = 588,
        TachoCheckFailed = 589,
        TachoDoesNotSupportDocument = 590,
        TachoRdiNotSupported = 591,
        TachoTypeConfigurationError = 592,
        TestingFailed = 593,
        ThreadPoolIndexError = 594,
        TimeOut = 595,
        TimedOut = 596,
        Timeout = 597,
        TimeoutErrorState = 598,
        TimeoutWaitingForPosResponse = 599,
        TooLong = 600,
        UNIT_DB_COMMS_ERR = 601,
        UNKNOWN_ERROR = 602,
        UNKNOWN_PROBLEM = 603,
        UnableToRetrieveFwData = 604,
        UncategorisedError = 605,
        UnclassifiedError = 606,
        Undefined = 607,
        UndefinedError = 608,
        UndetermintedSelectedTachoType = 609,
        Unexpected = 610,
        UnexpectedErrors = 611,
        Unknown = 612,
        UnknownError = 613,
        UnknownOemError = 614,
        Unknown_Error = 615,
        Unspecified = 616,
        UnspecifiedError = 617,
        UploadDownloadNotAccepted = UploadNotAccepted,
        UtGeneralException = 619,
        V850InvalidMessageLength = 620,
        ValidationExecutableNeither = 621,
        WPDatabaseNotPresent = 622,
        WPSE5KDNTBISR = 623,
        WPSQLServerNotPresent = 624,
        WPTBG_DEVREPVERFAIL = 625,
        WPUnknownDatabaseError = 626,
        WP_FATAL_BREAK_DETECTED = 627,
        WP_SV_REQD_FIELD_MISSING = 628,
        WP_SV_TACHOTYPE = 629,
        WriteParameterValueFailure = 630,
        WriteParameterValueFailureBlocked = 631,
        WrongTachoConnected = 632,
        WrongTachoConnectedToInterface = 633,
        XRR_LFACTOR_NOT_CALCULATED = 634,
        ZERR_CARD_COMMS_ERR_NACK = BoardCommsCommunicationFailure,
        ZERR_CARD_COMMS_NO_CARD = 636,
        ZERR_CARD_COMMS_TIMEOUT = 637,
        commandFailed = 638,
        eAPAuthorisation = 639,
        eAPInvalidData = 640,
        eChkPhaseOneConnectionToTacho = 641,
        eClientSideError = 642,
        eDeviceRegistrationNotCompleted = 643,
        eEULAValidationFailed = 644,
        eFileIOException = 645,
        eGenericSyleliaExceptionError = 646,
        noErrorCode = NoError,
        sreExceptionLinkError = 648,
        sreNoError = NoError,
        sreTimeoutError = sreExceptionLinkError,
        DatabaseError = 651,
        EMPTY,
        CommunicationError,
        ECUDIAGSESSIONNOTOPENED,
        ECUNORESPONSE,
        UNDEFINED,
        UNKNOWN,
        UserVisibleError,
        WPNoInstallationCard,
        DB_SP_EXCECUTION,
        NullArgumentValue,
        BasicIo = 662,
        CommIPCResult_CommServiceNotAccessibleByRefFile = 663,
        Comms_Pulse_Capture_No_IB_Ack = 664,
        Communications = 665,
        ERROR_VALID_PLATFORMID_INTERFACEBOARD_MISMATCH = 666,
        ERROR_VALUE_IS_INVALID_AN_UNDEFINED_REASON = 667,
        ERROR_VALUE_IS_OUT_OF_RANGE = 668,
        GENERAL_ERROR = 669,
        GnssExceptionStoredProcError = 670,
        HUNG_THREAD = 671,
        K_ERROR = 672,
        OK = NoError,
        PRODUCT_GIVEN_NO_RESPONSE = 674,
        SRE_E_COMMON_UNKNOWN = 675,
        UnExpectedAppException = 676,
        WrongObject = 677,
    }
}
