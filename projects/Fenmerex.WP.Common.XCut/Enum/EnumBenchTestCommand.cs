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
        AUTO_DUTY = GET_AUTODUTY_STATE,
        AccuracyMeasurementWith3PulseAverages = GET_VALUE_DIFF_DISTANCE_METERS,
        AdjustDriverCardDate = CONDITIONAL_CLOSE_COMMS,
        AdvanceAnalogueGraph = WAIT,
        AdvanceChart = WAIT,
        AnalyseTestResults = SET_SPEED_SCALE,
        BELGIUM_PERCENTAGE_ERR = GET_VALUE_DIFF_DISTANCE_KILOMETERS,
        BeginSettingSpeedSpeedAndSetSpeedOffThreshold = 64,
        BeginVehicleActivitySimulation = START_COLLECTING_BELGIAM_PULSES,
        BenchTestClose = 66,
        BenchTestSetSpeed = SET_TACHO_SPEED,
        CALCULATE_DETAILED_ODO = 68,
        CALCULATE_DETAILED_ODO_ERROR = 69,
        CHANGE_EXPECTED_VALUE_FOR_STEP = 70,
        CHANGE_EXPECTED_VALUE_FOR_STEP_INCREMENT = 71,
        CHECK_TACHO_TIME = GET_SWEDISH_TACHO_TIME_AND_PUSH_WAIT_X_SECONDS_TO_NEXT_STEP,
        CLOSE_COMMS = 73,
        CLOSE_COMMS_FOR_SPECIFIC_TYPE_OF_TACHO = CONDITIONAL_CLOSE_COMMS,
        CLOSE_TACH = 75,
        COLLECT_PULSES = START_COLLECTING_BELGIAM_PULSES,
        COMP_STEP_DIFF = GET_VALUE_DIFF,
        CONDITIONAL_CLOSE_COMMS = 78,
        CONDITIONAL_OPEN_COMMS = 79,
        CalculateDistanceTravelled = CALCULATE_DETAILED_ODO,
        CardInsert = POLL_DRIVER_DUTY,
        ChangeMode = WAIT,
        ChartsAndCloseDrawer = SET_TACHO_SPEED,
        CheckArrayReferencedValue = GET_TACHO_SPEED_KNOWN,
        CheckCurrentKmTravelledReading = CONDITIONAL_CLOSE_COMMS,
        CheckDrawerClosed = OPEN_COMMS,
        CheckDriverCrewDutyModes = POLL_DRIVER_DUTY,
        CheckRangesText = SET_TACHO_SPEED_FROM_PREVIOUS_STEP,
        CheckRecording = WAIT,
        CheckSpeed = SET_TACHO_SPEED,
        CheckSpeedIsWithinXPlusOrMinus = GET_VALUES_FROM_PREVIOUS_STEP,
        CheckTachoSpringTestKmPerH = SET_TACHO_SPEED,
        CheckTachographSettingsUnrestricted = 93,
        CheckTellTaleIllumCircuit = SET_SPEED_SCALE,
        ClearCurrentKmTravelledReading = CONDITIONAL_OPEN_COMMS,
        CloseDrawerCheck = CLOSE_COMMS,
        CompareDifferenceDistanceAndOdometer = GET_MILEAGE_BELGIUM_TEST,
        CompareOdometer = GET_VALUE_DIFF_DISTANCE_KILOMETERS,
        CompareRange = GET_VALUE_DIFF,
        CompareValues = 100,
        ConfirmSpeedRegionM = GET_VALUES_FROM_PREVIOUS_STEP,
        ConveyoTestSpeed = SET_TACHO_SPEED,
        DISPLAY_DISTANCE = 103,
        DISPLAY_INTERIM_RESULTS = VALIDATE_TEST_RESULTS,
        DIST_CALC = CALCULATE_DETAILED_ODO,
        DRIVER_DUTY = SET_DRIVER_DUTY,
        DTCCode = SET_SPEED_SCALE,
        Delay = 108,
        DelayMs = SET_TACHO_SPEED,
        DigitalPrinterSetPrintThreshold = ADD_IXLADEX_XML_PARAMETER,
        DisconnectTachographDrivelead = 111,
        DisplayDuration = WAIT,
        DisplayKFactor = GET_K_FACTOR,
        DisplayMessageKeyOrNothing = GET_ODOMETER,
        DisplayPromptKeyAndNoOperator = 115,
        DriveSwitchClosed = CLOSE_COMMS,
        DriveSwitchOpen = OPEN_COMMS,
        DriverDutyCardEvent = SET_DRIVER_DUTY,
        DriverLoginSetSpeed = WAIT,
        DriverOrCrewModeTo = SET_DRIVER_DUTY,
        ESignalCheckCommand = SET_TACHO_SPEED,
        EXECUTE_CLOCK_TEST = 122,
        EmptyLine = 123,
        EndActivePopup = WAIT,
        EndHeader = 125,
        EndTest = GO_TO_NEXT_PAGE,
        EnumDialogCustomSpeedControlUI = CLOSE_COMMS,
        EnumDialogSliderControlUI = WAIT,
        EnumMessageBoxOkUI = GO_TO_NEXT_PAGE,
        EnumNone = 130,
        EnumSendRecvCanMessages = 131,
        EnumSetDutyStatusWithCrewId = POLL_DRIVER_DUTY,
        EnumTimeInputRequestKeypad = CONDITIONAL_OPEN_COMMS,
        EnumVehicleSpeedCurve = SET_TACHO_SPEED,
        EnumWPSendDutyStatusWithCrewId = SET_DRIVER_DUTY,
        EnumWPSendTime = SET_TACHO_CLOCK,
        FROM_TACH_RECORDING = WAIT,
        FROM_TACH_USING_NON_TRUSTED_COMMS = POLL_DRIVER_DUTY,
        FitTestChartsAndCloseDrawer = CLOSE_COMMS,
        FunctionCall = START_COLLECTING_BELGIAM_PULSES,
        GET_AUTODUTY_STATE = 141,
        GET_CURRENT_BENCH_MILEAGE = GET_MILEAGE_BELGIUM_TEST,
        GET_DETAILED_ODO_END = 143,
        GET_DETAILED_ODO_START = 144,
        GET_DISTANCE_TRAVELLED = 145,
        GET_IXLADEX_TACHO_PARAMETERS = 146,
        GET_K_FACTOR = 147,
        GET_MILEAGE_BELGIUM_TEST = 148,
        GET_ODOMETER = 149,
        GET_OD_END = GET_DETAILED_ODO_END,
        GET_OD_START = GET_DETAILED_ODO_START,
        GET_REMOTE_DUTY = POLL_DRIVER_DUTY,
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
        GearPositionCommandIndex = ADD_IXLADEX_VARIABLE_SPEED_XML_PARAMETER,
        GetCorrectionValue = SET_SPEED_SCALE,
        GetPulseNumbersPerTen = GET_K_FACTOR,
        GetPulsesForS = SET_TACHO_SPEED,
        GoToFail = 167,
        GoToNextStep = HIDE_BUTTONS_ON_CURRENT_LINE,
        HIDE_BUTTONS_ON_CURRENT_LINE = 169,
        HIDE_DISTANCE = 170,
        Header = GET_ODOMETER,
        IFBoardSetSignalSpeed = SET_TACHO_SPEED,
        INCREMENT_CURRENT_BELGIUM_SPEED = CHANGE_EXPECTED_VALUE_FOR_STEP_INCREMENT,
        INCREMENT_EXPECTVAL = CHANGE_EXPECTED_VALUE_FOR_STEP,
        INSTRUCTION = 175,
        InitializeBenchTest = 176,
        InstallTestChartCertifyWithChart = SET_TACHO_SPEED,
        KF = GET_K_FACTOR,
        KFACTOR = GET_K_FACTOR,
        KLineCommand = POLL_DRIVER_DUTY,
        KLineCommandWithWait = WAIT,
        KMPH = WAIT,
        KValueCommand = GET_K_FACTOR,
        KeyboardDecimalEntry = CHANGE_EXPECTED_VALUE_FOR_STEP_INCREMENT,
        KeyboardEntryOfDoubleValue = SET_SPEED_INCREMENT_BELGIUM_TEST,
        KeyboardIntegerEntry = GET_DETAILED_ODO_START,
        KeyboardIntegerEntryEndOfTest = GET_DETAILED_ODO_END,
        KmPerHOrForSWP = SET_TACHO_SPEED,
        MASTER_NONE = GET_AUTODUTY_STATE,
        Mask = POLL_DRIVER_DUTY,
        MeasureSpeedAndEncoderAndMeasureSpeed = CONDITIONAL_OPEN_COMMS,
        NEXT_STEP = GO_TO_NEXT_PAGE,
        NONE = 193,
        NORMALISED_T_PULSES = GET_DISTANCE_TRAVELLED,
        NoCommand = 195,
        ODOMETER = GET_ODOMETER,
        OPEN_COMMS = 197,
        OPEN_COMMS_FOR_SPECIFIC_TYPE_OF_TACHO = CONDITIONAL_OPEN_COMMS,
        ObjectOperation = EXECUTE_CLOCK_TEST,
        OdometerReading = DISPLAY_DISTANCE,
        OnAValuePressYes = 201,
        OnAValuePressYesNo = 202,
        OpenCodedFlowTime = POLL_DRIVER_DUTY,
        OpenDrawerCheck = GO_TO_NEXT_PAGE,
        OpenEnumRemoteUserInterface = CONDITIONAL_OPEN_COMMS,
        OperatorPrompt = 206,
        OperatorPromptMotionDetectedQuarirexCard = 207,
        OptionallyWaitUntilPrinterStopped = WAIT,
        PERCENTAGE_ERR = GET_VALUE_DIFF_DISTANCE_METERS,
        PERCENT_PULSE_DIFFER = 210,
        POLL_DRIVER_DUTY = 211,
        Pause = SET_TACHO_SPEED,
        PlayActiveStep = 213,
        Popup = 214,
        PowerOff = GO_TO_NEXT_PAGE,
        PressRight = SET_SPEED_SCALE,
        PrintTestResultsSummary = GO_TO_NEXT_PAGE,
        Prompt = 218,
        RECORD_SPEED = GET_TACHO_SPEED_KNOWN,
        RESET_SPEED_BELGIUM_TEST = 220,
        RESTART_TEST = 221,
        RETRIEVE_TACHO_SPEED = GET_TACHO_SPEED_RECORDER,
        ReadOdometer = GET_DETAILED_ODO_END,
        ReadOdometerMinusRead = CALCULATE_DETAILED_ODO,
        ReadOdometerMinusReadInPercent = CALCULATE_DETAILED_ODO_ERROR,
        ReadPortResponse = WAIT,
        RemoveCard = POLL_DRIVER_DUTY,
        RequestSaveAndPrintFile = CLOSE_COMMS,
        ResetDisplay = STOP_PULSES_BELGIUM_TEST,
        Response = GET_TACHO_SPEED,
        ResponseComplete = 231,
        RptCheckPointers = GET_TACHO_SPEED_KNOWN,
        RptCloseDrawer = CONDITIONAL_CLOSE_COMMS,
        RptCloseDrawerCheck = CONDITIONAL_OPEN_COMMS,
        RptInsertCard = SET_TACHO_SPEED_FROM_PREVIOUS_STEP,
        RptOdometerCheckNoteMargins = GET_MILEAGE_BELGIUM_TEST,
        RptRemove = STOP_PULSES_BELGIUM_TEST,
        RptRemoveActivity = STOP_COLLECTING_BELGIAM_PULSES,
        RptRemoveActivityDrivers = RESET_SPEED_BELGIUM_TEST,
        RptSpeed = SET_TACHO_SPEED,
        RptSpeedCheckLimits = SET_SPEED_INCREMENT_BELGIUM_TEST,
        RptSpeedCheckPlusMinus = CHANGE_EXPECTED_VALUE_FOR_STEP_INCREMENT,
        RunControlStationControls = GO_TO_NEXT_PAGE,
        RunFirmwareConfigTest = 244,
        SELECT_SERIAL_OPTION = 245,
        SEND_DATE_TIME_TO_TACHO = SET_TACHO_CLOCK,
        SET_DRIVER_DUTY = 247,
        SET_INCREMENTAL_SPEED = SET_SPEED_INCREMENT_BELGIUM_TEST,
        SET_REQUESTED_TACHO_SPEED = 249,
        SET_SPEED_INCREMENT_BELGIUM_TEST = 250,
        SET_SPEED_SCALE = 251,
        SET_TACHO_CLOCK = 252,
        SET_TACHO_SPEED = SetTachoSpeed,
        SET_TACHO_SPEED_BACKGROUND = 254,
        SET_TACHO_SPEED_FROM_PREVIOUS_STEP = 255,
        SOUND_BUZZER = 256,
        SPEED_SCALE = GET_SPEED_SCALE,
        SPKK = SET_SPEED_SCALE,
        START_COLLECTING_BELGIAM_PULSES = 259,
        START_DISTANCE = 260,
        START_INCREMENTAL_SPEED = SET_TACHO_SPEED_FROM_PREVIOUS_STEP,
        START_TEST = START_DISTANCE,
        STOP_COLLECTING_BELGIAM_PULSES = 263,
        STOP_COLLECTING_PULSES = STOP_COLLECTING_BELGIAM_PULSES,
        STOP_DISTANCE = 265,
        STOP_INCREMENTAL_SPEED = STOP_PULSES_BELGIUM_TEST,
        STOP_PULSES_BELGIUM_TEST = 267,
        STOP_SPEEDS_DURING_BELGIUM = RESET_SPEED_BELGIUM_TEST,
        STOP_TEST = STOP_DISTANCE,
        SectionBoundary = 270,
        SelectSpeedScale = 271,
        SendBothDriverDutyCardEvent = POLL_DRIVER_DUTY,
        SendSpeedData = 273,
        SetActualValues = SET_SPEED_INCREMENT_BELGIUM_TEST,
        SetCanbusOutputFrequency = CONDITIONAL_OPEN_COMMS,
        SetCardDriversDriveTime = WAIT,
        SetDMTwoDrivers = POLL_DRIVER_DUTY,
        SetDriverCardFitDates = CONDITIONAL_OPEN_COMMS,
        SetDriverCrewDutyMode = POLL_DRIVER_DUTY,
        SetDriverCrewDutyModeStr = SET_DRIVER_DUTY,
        SetDriverCrewDutyModes = 281,
        SetDriverCrewDutySeconds = WAIT,
        SetDutyCrewModesWithoutISS_DutyModeForWhichCrew = POLL_DRIVER_DUTY,
        SetDutyCrewModes_DutyModeForWhichCrew = SET_DRIVER_DUTY,
        SetEpiAndSpeed = SET_TACHO_SPEED,
        SetKMH = SET_TACHO_SPEED,
        SetMeasuredVelocity = SET_TACHO_SPEED,
        SetOdometerValue7Secs = CONDITIONAL_CLOSE_COMMS,
        SetPulseOutputFrequency = CONDITIONAL_CLOSE_COMMS,
        SetSpeed = SET_TACHO_SPEED,
        SetSpeedAccelerateToGivenSpeed = SET_TACHO_SPEED,
        SetSpeedAndRPM = SET_TACHO_SPEED,
        SetSpeedCheckReadyToStop = RESET_SPEED_BELGIUM_TEST,
        SetSpeedDataSet = SET_SPEED_SCALE,
        SetSpeedMode = SET_TACHO_SPEED,
        SetSpeedScaleSignal = SET_SPEED_SCALE,
        SetSpeedSetTimeToGivenTime = SET_TACHO_CLOCK,
        SetSpeedSpeedErrorPercentage = GET_TACHO_SPEED_KNOWN,
        SetSpeedSpeedErrorPercentageLowSpecBoundary = ADD_IXLADEX_VARIABLE_SPEED_XML_PARAMETER,
        SetSpeedStartHighSpeedMonitor = 300,
        SetStartSpeed21To49 = STOP_DISTANCE,
        SetStartSpeed49To90 = HIDE_DISTANCE,
        SetStringValue = 303,
        SetTime = SET_TACHO_CLOCK,
        SetTimeAndVerifyClock = SET_TACHO_CLOCK,
        SetWPTime = SET_TACHO_CLOCK,
        SettingActualTime = SET_TACHO_CLOCK,
        SettingDriverCrewDutyModes = SET_DRIVER_DUTY,
        SetupRequestDriverIdChange = POLL_DRIVER_DUTY,
        ShowDisplay = SET_DRIVER_DUTY,
        ShowDriverCrewDisplayDutyModes = WAIT,
        ShowPrintDialog = GO_TO_NEXT_PAGE,
        ShowSafetyProcedure = 313,
        SignalAndWaitSpeedingEvent = WAIT,
        SlowSpeedX_KilometersPerHourForYSeconds = SET_TACHO_SPEED,
        SpeedCheckWithinXPlusOrMinus = CHANGE_EXPECTED_VALUE_FOR_STEP_INCREMENT,
        SpeedTestWithTolerance = GET_TACHO_SPEED_KNOWN,
        SpotVoltageSetup = WAIT,
        Start = 319,
        StartSertTestInitial = SET_TACHO_SPEED,
        StartSpeedControl = SET_TACHO_SPEED,
        StopCheckGearPosition = RESET_SPEED_BELGIUM_TEST,
        StopFindClutchRelease = STOP_PULSES_BELGIUM_TEST,
        StopTest = SET_DRIVER_DUTY,
        SubtractInts = CHANGE_EXPECTED_VALUE_FOR_STEP_INCREMENT,
        SwitchEdit = GET_DETAILED_ODO_START,
        TACHO_WAIT = WAIT,
        TO_TACH_USING_NON_TRUSTED_COMMS = SET_DRIVER_DUTY,
        TRAVELED_ERR = CALCULATE_DETAILED_ODO_ERROR,
        TachSpeedReading = START_DISTANCE,
        TachoSpeedCommand = SET_TACHO_SPEED,
        TargetSpeedKmPerH = SET_TACHO_SPEED,
        TearPrinterPaper = GO_TO_NEXT_PAGE,
        TellTaleIllumDuration = 334,
        TestObjectAsync = GET_VALUE_DIFF_DISTANCE_METERS,
        Undefined = SET_SPEED_SCALE,
        UpdateCalibrationAndFVandMeasureSpeedAndSpeedMinusSpeedT = CONDITIONAL_CLOSE_COMMS,
        VALIDATE_TEST_RESULTS = 338,
        ValidateObject = GET_VALUES_FROM_PREVIOUS_STEP,
        VerifyCardConnected = WAIT,
        VerifyValueWithinTolerance = GET_VALUE_DIFF_DISTANCE_METERS,
        WAIT = Wait,
        WHEEL_SPEED = SET_TACHO_SPEED,
        WPLockFrontDongle = CLOSE_COMMS,
        WPUnlockFrontDongle = OPEN_COMMS,
        WP_DOCK = 346,
        WaitForCompleteSteps = GO_TO_NEXT_PAGE,
        WaitForContinue = 348,
        WaitForDutyModes = WAIT,
        WaitForFrontDongleRemoved = GET_SWEDISH_TACHO_TIME_AND_PUSH_WAIT_X_SECONDS_TO_NEXT_STEP,
        WaitForKMHSteps = 351,
        WaitForKeypress = GET_K_FACTOR,
        WaitForMessageOrStop = ADD_IXLADEX_XML_PARAMETER,
        WaitForPosEdgeSignal = GET_K_FACTOR,
        WaitForPulseDistance = 355,
        WaitForPulseTime = GET_K_FACTOR,
        WaitForS = WAIT,
        WaitForSec = SET_SPEED_SCALE,
        WaitForSeconds = GET_ODOMETER,
        WaitForStateChange = GO_TO_NEXT_PAGE,
        WaitForTime = WAIT,
        WaitForUserInput = 362,
        WaitForVelocityZero = VALIDATE_TEST_RESULTS,
        WaitSecWithText = RESET_SPEED_BELGIUM_TEST,
        WaitToTransmitterText = SET_TACHO_SPEED,
        WriteActivity = SET_DRIVER_DUTY,
        WriteCard = POLL_DRIVER_DUTY,        
	}
}
