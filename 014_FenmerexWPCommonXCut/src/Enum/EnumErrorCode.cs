namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    ///     Error code definitions
    /// </summary>
    public enum EnumErrorCode : byte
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
        GeneralError = 0xFF
    }
}
