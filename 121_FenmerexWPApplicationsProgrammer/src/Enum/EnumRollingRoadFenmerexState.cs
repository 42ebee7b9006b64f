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
        BaseSpeedCalibration = 9,
        FenmerexRollingRodParametersSent = 10,
        Idle = 11,
        LFactor = 12,
        LFactorCalc = 13,
        LFactorCalculationAborted = 14,
        RunSucceeded = 15,
        WFactor = 16,
        WFactorCalc = 17,
        Running = 18,
        TestFinished = 19,
    }
}
