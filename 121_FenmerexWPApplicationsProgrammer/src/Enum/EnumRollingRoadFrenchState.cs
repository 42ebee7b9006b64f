namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum
{
    /// <summary>
    /// Different states that the French rolling can be in
    /// </summary>
    public enum EnumRollingRoadFrenchState
    {
        /// <summary>
        /// The L factor states run before the W factor states, so W is measured only after L is
        /// known.
        /// </summary>
        WaitingForLFactorChoice = 0,
        WaitingForLFactorVehicle,
        WaitingForCorrectionFactor,
        LFactorTestStarted,
        CalculatingLFactor,
        LFactorTestAbandoned,
        WaitingForLFactor,
        WaitingForWFactorVehicle,
        WFactorTestStarted,
        CalculatingWFactor,
        DisplayingResults,
        AutomaticLFactorCalculation = 11,
        CalculatingIfWFactor = 12,
        ChooseTyreFrench = 13,
        ConfirmVehicleOnRoadFrench = 14,
        LFactorRollingRoadTestFrench = 15,
        ManualLFactorEntryStart = 16,
        RequestCalculateIfWFactor = 17,
        RequestIfVehicleIsOnRoadIfWFactor = 18,
        RollingRoadFinished = 19,
        LFactorCalculationFailed = 20,
    }
}
