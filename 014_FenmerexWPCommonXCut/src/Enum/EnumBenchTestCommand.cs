namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    /// Bench test commands
    /// </summary>
	public enum EnumBenchTestCommand
	{
        /// <summary>
        /// no step card command
        /// </summary>
        None = 0,
        /// <summary>
        /// Get Odometer Kilometers
        /// </summary>
        GetOdometer,
        /// <summary>
        /// Get actual value diff for current step
        /// </summary>
        GetValueDiff,
        /// <summary>
        /// Get current speed from the tacho
        /// </summary>
        GetTachoSpeed,
        /// <summary>
        /// Get speed scale
        /// </summary>
        GetSpeedScale,
        /// <summary>
        /// Get K factor
        /// </summary>
        GetKfactor,
        /// <summary>
        /// Get Ixladex tacho parameters via a push alert button
        /// </summary>
        GetIxladexTachoParameters,
        /// <summary>
        /// Get state of drawer
        /// </summary>
        GetDrawerState,
        /// <summary>
        /// Goto next options page
        /// </summary>
        GotoNextPage,
        /// <summary>
        /// Executes a clock test
        /// </summary>
        ExecuteClockTest,
        /// <summary>
        /// Conduct a five digit search
        /// </summary>
        PerformFsd,
        /// <summary>
        /// Get tacho's current driver duty
        /// </summary>
        PollDriverDuty,
        /// <summary>
        /// Set tacho driver duty
        /// </summary>
        SetDriverDuty,
        /// <summary>
        /// Set tacho speed scale
        /// </summary>
        SetSpeedScale,
        /// <summary>
        /// Set tacho clock
        /// </summary>
        SetTachoClock,
        /// <summary>
        /// Sets tacho speed
        /// </summary>
        SetTachoSpeed,
        /// <summary>
        /// Check for valid tacho speed
        /// </summary>
        ValidateTestResults,
        /// <summary>
        /// Change the expected value for the current test step
        /// </summary>
        ChangeExpectedValueForStep,
        /// <summary>
        /// Get current distance
        /// </summary>
        GetDistanceTravelled,
        /// <summary>
        /// Set distance
        /// </summary>
        SetDistance,
        /// <summary>
        /// Start distance
        /// </summary>
        StartDistance,
        /// <summary>
        /// Stop distance
        /// </summary>
        StopDistance,
        /// <summary>
        /// Display distance
        /// </summary>
        DisplayDistance,
        /// <summary>
        /// Hide Distance
        /// </summary>
        HideDistance,
        /// <summary>
        /// Wait for an indeterminate amount of time until user clicks ok
        /// </summary>
        Wait,
        /// <summary>
        /// Get the difference in metres since a distance test started 
        /// </summary>
        GetValueDiffDistanceMetres,
        /// <summary>
        /// Closes the serial port
        /// </summary>
        CloseComms,
        /// <summary>
        /// Opens the serial port
        /// </summary>
        OpenComms,
        /// <summary>
        /// Get the difference in kilometres since a distance test started 
        /// </summary>
        GetValueDiffDistanceKilometres,
        /// <summary>
        /// Set the tacho speed then verify that it's the speed it's meant to be
        /// </summary>
        SetAndVerifyTachoSpeed,
        /// <summary>
        /// Get the most recent tacho speed
        /// </summary>
        GetTachoSpeedRecorded,
        /// <summary>
        /// Clocktest that doesnt have test duration
        /// </summary>
        NoDuration,
        /// <summary>
        /// Get the most recent tacho speed
        /// </summary>
        GetTachoSpeedKnown,
        /// <summary>
        /// Set the most recent tacho speed
        /// </summary>
        SetTachoSpeedFromPreviousStep,
        /// <summary>
        /// Resest the Belgian information
        /// </summary>
        ResetBelgiumTest,
        /// <summary>
        /// Change the expected value for the current test step by incrementing the value, persists the value change
        /// </summary>
        ChangeExpectedValueForStepIncrement,
        /// <summary>
        /// Sets tacho increemtn speed
        /// </summary>
        IncrementTachoSpeed,
        /// <summary>
        /// Shows the Belgian 8400
        /// </summary>
        ShowBelgian8400Distance,
        /// <summary>
        /// Starts the Belgian pulse collection process
        /// </summary>
        StartBelgianPulseCollection,
        /// <summary>
        /// Ends the Belgian pulse collection process
        /// </summary>
        StopBelgianPulseCollection,
        /// <summary>
        /// Gets the detailed Belgian odo start reading
        /// </summary>
        GetDetailedOdoStart,
        /// <summary>
        /// Gets the detailed Belgian odo end reading
        /// </summary>
        GetDetailedOdoEnd,
        /// <summary>
        /// Calculate the detailed Belgian odo
        /// </summary>
        CalculateDetailedOdo,
        /// <summary>
        /// Calculate the detailed Belgian odo error
        /// </summary>
        CalculateDetiledOdoError,
        /// <summary>
        /// Stops the Belgian speed pulse counting process
        /// </summary>
        StopSpeedPulsesBelgian,
        /// <summary>
        /// Performs an open comms command if conditions allow
        /// </summary>
        ConditionalOpenComms,
        /// <summary>
        /// Performs a close comms command if conditions allow
        /// </summary>
        ConditionalCloseComms,
        /// <summary>
        /// Performs a conditional wait
        /// </summary>
        ConditionalWait,
        /// <summary>
        /// Gets the tacho's automatic driver duty state
        /// </summary>
        GetAutoDutyState,
        /// <summary>
        /// Gets the swedish Ixladex tacho time and pushes the Wait X Seconds button
        /// </summary>
        GetSwedishTachoTimeAndPushWaitXSecondsToNextStep,
        /// <summary>
        /// Adds the ixladex xml parameter.
        /// </summary>
        AddIxladexXmlParameter,
        /// <summary>
        /// Adds Ixladex variable speed xml parameter
        /// </summary>
        AddIxladexVariableSpeedXmlParameter,
        /// <summary>
        /// Gets the values from the previous step
        /// </summary>
        GetValuesFromPreviousStep,
        /// <summary>
        /// Hide appropriate buttons on current bench test's line
        /// </summary>
        HideButtonsOnCurrentLine,
        /// <summary>
        /// Sound the application's internal beeper
        /// </summary>
        SoundBuzzer,
        ADD_IXLADEX_VARIABLE_SPEED_XML_PARAMETER = 55,
        ADD_IXLADEX_XML_PARAMETER = 56,
        AUTO_DUTY = 57,
        AccuracyMeasurementWith3PulseAverages = 58,
        AdjustDriverCardDate = 59,
        AdvanceAnalogueGraph = 60,
        AdvanceChart = 61,
        AnalyseTestResults = 62,
        BELGIUM_PERCENTAGE_ERR = 63,
        BeginSettingSpeedSpeedAndSetSpeedOffThreshold = 64,
        BeginVehicleActivitySimulation = 65,
        BenchTestClose = 66,
        BenchTestSetSpeed = 67,
        CALCULATE_DETAILED_ODO = 68,
        CALCULATE_DETAILED_ODO_ERROR = 69,
        CHANGE_EXPECTED_VALUE_FOR_STEP = 70,
        CHANGE_EXPECTED_VALUE_FOR_STEP_INCREMENT = 71,
        CHECK_TACHO_TIME = 72,
        CLOSE_COMMS = 73,
        CLOSE_COMMS_FOR_SPECIFIC_TYPE_OF_TACHO = 74,
        CLOSE_TACH = 75,
        COLLECT_PULSES = 76,
        COMP_STEP_DIFF = 77,
        CONDITIONAL_CLOSE_COMMS = 78,
        CONDITIONAL_OPEN_COMMS = 79,
        CalculateDistanceTravelled = 80,
        CardInsert = 81,
        ChangeMode = 82,
        ChartsAndCloseDrawer = 83,
        CheckArrayReferencedValue = 84,
        CheckCurrentKmTravelledReading = 85,
        CheckDrawerClosed = 86,
        CheckDriverCrewDutyModes = 87,
        CheckRangesText = 88,
        CheckRecording = 89,
        CheckSpeed = 90,
        CheckSpeedIsWithinXPlusOrMinus = 91,
        CheckTachoSpringTestKmPerH = 92,
        CheckTachographSettingsUnrestricted = 93,
        CheckTellTaleIllumCircuit = 94,
        ClearCurrentKmTravelledReading = 95,
        CloseDrawerCheck = 96,
        CompareDifferenceDistanceAndOdometer = 97,
        CompareOdometer = 98,
        CompareRange = 99,
        CompareValues = 100,
        ConfirmSpeedRegionM = 101,
        ConveyoTestSpeed = 102,
        DISPLAY_DISTANCE = 103,
        DISPLAY_INTERIM_RESULTS = 104,
        DIST_CALC = 105,
        DRIVER_DUTY = 106,
        DTCCode = 107,
        Delay = 108,
        DelayMs = 109,
        DigitalPrinterSetPrintThreshold = 110,
        DisconnectTachographDrivelead = 111,
        DisplayDuration = 112,
        DisplayKFactor = 113,
        DisplayMessageKeyOrNothing = 114,
        DisplayPromptKeyAndNoOperator = 115,
        DriveSwitchClosed = 116,
        DriveSwitchOpen = 117,
        DriverDutyCardEvent = 118,
        DriverLoginSetSpeed = WAIT,
        DriverOrCrewModeTo = 120,
        ESignalCheckCommand = 121,
        EXECUTE_CLOCK_TEST = 122,
        EmptyLine = 123,
        EndActivePopup = 124,
        EndHeader = 125,
        EndTest = 126,
        EnumDialogCustomSpeedControlUI = 127,
        EnumDialogSliderControlUI = 128,
        EnumMessageBoxOkUI = 129,
        EnumNone = 130,
        EnumSendRecvCanMessages = 131,
        EnumSetDutyStatusWithCrewId = 132,
        EnumTimeInputRequestKeypad = 133,
        EnumVehicleSpeedCurve = 134,
        EnumWPSendDutyStatusWithCrewId = 135,
        EnumWPSendTime = 136,
        FROM_TACH_RECORDING = 137,
        FROM_TACH_USING_NON_TRUSTED_COMMS = 138,
        FitTestChartsAndCloseDrawer = 139,
        FunctionCall = 140,
        GET_AUTODUTY_STATE = 141,
        GET_CURRENT_BENCH_MILEAGE = 142,
        GET_DETAILED_ODO_END = 143,
        GET_DETAILED_ODO_START = 144,
        GET_DISTANCE_TRAVELLED = 145,
        GET_IXLADEX_TACHO_PARAMETERS = 146,
        GET_K_FACTOR = 147,
        GET_MILEAGE_BELGIUM_TEST = 148,
        GET_ODOMETER = 149,
        GET_OD_END = 150,
        GET_OD_START = 151,
        GET_REMOTE_DUTY = 152,
        GET_SPEED_SCALE = 153,
        GET_SWEDISH_TACHO_TIME_AND_PUSH_WAIT_X_SECONDS_TO_NEXT_STEP = 154,
        GET_TACHO_SPEED = 155,
        GET_TACHO_SPEED_KNOWN = 156,
        GET_TACHO_SPEED_RECORDER = 157,
        GET_VALUES_FROM_PREVIOUS_STEP = 158,
        GET_VALUE_DIFF = 159,
        GET_VALUE_DIFF_DISTANCE_KILOMETERS = 160,
        GET_VALUE_DIFF_DISTANCE_METERS = 161,
        GO_TO_NEXT_PAGE = 162,
        GearPositionCommandIndex = 163,
        GetCorrectionValue = 164,
        GetPulseNumbersPerTen = 165,
        GetPulsesForS = 166,
        GoToFail = 167,
        GoToNextStep = 168,
        HIDE_BUTTONS_ON_CURRENT_LINE = 169,
        HIDE_DISTANCE = 170,
        Header = 171,
        IFBoardSetSignalSpeed = 172,
        INCREMENT_CURRENT_BELGIUM_SPEED = 173,
        INCREMENT_EXPECTVAL = 174,
        INSTRUCTION = 175,
        InitializeBenchTest = 176,
        InstallTestChartCertifyWithChart = 177,
        KF = 178,
        KFACTOR = 179,
        KLineCommand = 180,
        KLineCommandWithWait = 181,
        KMPH = 182,
        KValueCommand = 183,
        KeyboardDecimalEntry = 184,
        KeyboardEntryOfDoubleValue = 185,
        KeyboardIntegerEntry = 186,
        KeyboardIntegerEntryEndOfTest = 187,
        KmPerHOrForSWP = 188,
        MASTER_NONE = 189,
        Mask = 190,
        MeasureSpeedAndEncoderAndMeasureSpeed = 191,
        NEXT_STEP = 192,
        NONE = 193,
        NORMALISED_T_PULSES = 194,
        NoCommand = 195,
        ODOMETER = 196,
        OPEN_COMMS = 197,
        OPEN_COMMS_FOR_SPECIFIC_TYPE_OF_TACHO = 198,
        ObjectOperation = 199,
        OdometerReading = 200,
        OnAValuePressYes = 201,
        OnAValuePressYesNo = 202,
        OpenCodedFlowTime = 203,
        OpenDrawerCheck = 204,
        OpenEnumRemoteUserInterface = 205,
        OperatorPrompt = 206,
        OperatorPromptMotionDetectedQuarirexCard = 207,
        OptionallyWaitUntilPrinterStopped = 208,
        PERCENTAGE_ERR = 209,
        PERCENT_PULSE_DIFFER = 210,
        POLL_DRIVER_DUTY = 211,
        Pause = 212,
        PlayActiveStep = 213,
        Popup = 214,
        PowerOff = 215,
        PressRight = 216,
        PrintTestResultsSummary = 217,
        Prompt = 218,
        RECORD_SPEED = 219,
        RESET_SPEED_BELGIUM_TEST = 220,
        RESTART_TEST = 221,
        RETRIEVE_TACHO_SPEED = 222,
        ReadOdometer = 223,
        ReadOdometerMinusRead = 224,
        ReadOdometerMinusReadInPercent = 225,
        ReadPortResponse = 226,
        RemoveCard = 227,
        RequestSaveAndPrintFile = 228,
        ResetDisplay = 229,
        Response = 230,
        ResponseComplete = 231,
        RptCheckPointers = 232,
        RptCloseDrawer = 233,
        RptCloseDrawerCheck = 234,
        RptInsertCard = 235,
        RptOdometerCheckNoteMargins = 236,
        RptRemove = 237,
        RptRemoveActivity = 238,
        RptRemoveActivityDrivers = 239,
        RptSpeed = 240,
        RptSpeedCheckLimits = 241,
        RptSpeedCheckPlusMinus = 242,
        RunControlStationControls = 243,
        RunFirmwareConfigTest = 244,
        SELECT_SERIAL_OPTION = 245,
        SEND_DATE_TIME_TO_TACHO = 246,
        SET_DRIVER_DUTY = 247,
        SET_INCREMENTAL_SPEED = 248,
        SET_REQUESTED_TACHO_SPEED = 249,
        SET_SPEED_INCREMENT_BELGIUM_TEST = 250,
        SET_SPEED_SCALE = 251,
        SET_TACHO_CLOCK = 252,
        SET_TACHO_SPEED = 253,
        SET_TACHO_SPEED_BACKGROUND = 254,
        SET_TACHO_SPEED_FROM_PREVIOUS_STEP = 255,
        SOUND_BUZZER = 256,
        SPEED_SCALE = 257,
        SPKK = 258,
        START_COLLECTING_BELGIAM_PULSES = 259,
        START_DISTANCE = 260,
        START_INCREMENTAL_SPEED = 261,
        START_TEST = 262,
        STOP_COLLECTING_BELGIAM_PULSES = 263,
        STOP_COLLECTING_PULSES = 264,
        STOP_DISTANCE = 265,
        STOP_INCREMENTAL_SPEED = 266,
        STOP_PULSES_BELGIUM_TEST = 267,
        STOP_SPEEDS_DURING_BELGIUM = 268,
        STOP_TEST = 269,
        SectionBoundary = 270,
        SelectSpeedScale = 271,
        SendBothDriverDutyCardEvent = 272,
        SendSpeedData = 273,
        SetActualValues = 274,
        SetCanbusOutputFrequency = 275,
        SetCardDriversDriveTime = 276,
        SetDMTwoDrivers = POLL_DRIVER_DUTY,
        SetDriverCardFitDates = 278,
        SetDriverCrewDutyMode = 279,
        SetDriverCrewDutyModeStr = 280,
        SetDriverCrewDutyModes = 281,
        SetDriverCrewDutySeconds = 282,
        SetDutyCrewModesWithoutISS_DutyModeForWhichCrew = 283,
        SetDutyCrewModes_DutyModeForWhichCrew = 284,
        SetEpiAndSpeed = SET_TACHO_SPEED,
        SetKMH = 286,
        SetMeasuredVelocity = 287,
        SetOdometerValue7Secs = 288,
        SetPulseOutputFrequency = 289,
        SetSpeed = 290,
        SetSpeedAccelerateToGivenSpeed = 291,
        SetSpeedAndRPM = 292,
        SetSpeedCheckReadyToStop = 293,
        SetSpeedDataSet = 294,
        SetSpeedMode = 295,
        SetSpeedScaleSignal = 296,
        SetSpeedSetTimeToGivenTime = 297,
        SetSpeedSpeedErrorPercentage = 298,
        SetSpeedSpeedErrorPercentageLowSpecBoundary = 299,
        SetSpeedStartHighSpeedMonitor = 300,
        SetStartSpeed21To49 = 301,
        SetStartSpeed49To90 = 302,
        SetStringValue = 303,
        SetTime = 304,
        SetTimeAndVerifyClock = 305,
        SetWPTime = 306,
        SettingActualTime = 307,
        SettingDriverCrewDutyModes = 308,
        SetupRequestDriverIdChange = 309,
        ShowDisplay = 310,
        ShowDriverCrewDisplayDutyModes = 311,
        ShowPrintDialog = 312,
        ShowSafetyProcedure = 313,
        SignalAndWaitSpeedingEvent = 314,
        SlowSpeedX_KilometersPerHourForYSeconds = 315,
        SpeedCheckWithinXPlusOrMinus = 316,
        SpeedTestWithTolerance = 317,
        SpotVoltageSetup = 318,
        Start = 319,
        StartSertTestInitial = 320,
        StartSpeedControl = 321,
        StopCheckGearPosition = 322,
        StopFindClutchRelease = 323,
        StopTest = 324,
        SubtractInts = 325,
        SwitchEdit = 326,
        TACHO_WAIT = 327,
        TO_TACH_USING_NON_TRUSTED_COMMS = 328,
        TRAVELED_ERR = 329,
        TachSpeedReading = 330,
        TachoSpeedCommand = 331,
        TargetSpeedKmPerH = 332,
        TearPrinterPaper = 333,
        TellTaleIllumDuration = 334,
        TestObjectAsync = 335,
        Undefined = 336,
        UpdateCalibrationAndFVandMeasureSpeedAndSpeedMinusSpeedT = 337,
        VALIDATE_TEST_RESULTS = 338,
        ValidateObject = 339,
        VerifyCardConnected = 340,
        VerifyValueWithinTolerance = 341,
        WAIT = 342,
        WHEEL_SPEED = 343,
        WPLockFrontDongle = 344,
        WPUnlockFrontDongle = 345,
        WP_DOCK = 346,
        WaitForCompleteSteps = 347,
        WaitForContinue = 348,
        WaitForDutyModes = 349,
        WaitForFrontDongleRemoved = 350,
        WaitForKMHSteps = 351,
        WaitForKeypress = 352,
        WaitForMessageOrStop = 353,
        WaitForPosEdgeSignal = 354,
        WaitForPulseDistance = 355,
        WaitForPulseTime = 356,
        WaitForS = 357,
        WaitForSec = 358,
        WaitForSeconds = 359,
        WaitForStateChange = 360,
        WaitForTime = 361,
        WaitForUserInput = 362,
        WaitForVelocityZero = 363,
        WaitSecWithText = 364,
        WaitToTransmitterText = 365,
        WriteActivity = 366,
        WriteCard = 367,        
	}
}
