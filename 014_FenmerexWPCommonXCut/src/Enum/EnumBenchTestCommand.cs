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
	}
}
