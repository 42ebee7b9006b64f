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
        Nothing
    }
}
