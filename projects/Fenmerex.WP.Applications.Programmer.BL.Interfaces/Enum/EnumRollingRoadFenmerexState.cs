namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum
{
    /// <summary>
    /// Different states that the Fenmerex rolling road test can be in
    /// </summary>
    public enum EnumRollingRoadFenmerexState
    {
        /// <summary>
        /// Nothing is last, so adding states before it shifts its numeric value.
        /// </summary>
        WaitingForAxleChoice,
        CalculatingLFactor,
        CalculatingWFactor,
        WaitingForSpeedStop,
        WriteResultsToTacho,
        DisplayingResults,
        WaitingForSpeed,
        CalculatingLFactorWithoutNext,
        Nothing,
        // The model's names for the states above, in their order (its getters compare with < and the page counts
        // from Idle): L factor to measure, L known and W measured next, W known and the roller to stop, results
        // written, sent. The Portuguese rolling road's own names keep numbers of their own.
        BaseSpeedCalibration = 9,
        FenmerexRollingRodParametersSent = DisplayingResults,
        Idle = WaitingForAxleChoice,
        LFactor = 12,
        LFactorCalc = CalculatingLFactor,
        LFactorCalculationAborted = CalculatingWFactor,
        RunSucceeded = WriteResultsToTacho,
        WFactor = 16,
        WFactorCalc = WaitingForSpeedStop,
        Running = 18,
        TestFinished = 19,
    }
}
