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
        // The pages' names for the model's states above: the L-factor page's (after the automatic or manual
        // choice, correction factor, vehicle on the road, L measured) and the calculation page's, the same for W.
        AutomaticLFactorCalculation = WaitingForLFactorVehicle,
        CalculatingIfWFactor = CalculatingWFactor,
        ChooseTyreFrench = WaitingForCorrectionFactor,
        ConfirmVehicleOnRoadFrench = LFactorTestStarted,
        LFactorRollingRoadTestFrench = CalculatingLFactor,
        ManualLFactorEntryStart = WaitingForLFactor,
        RequestCalculateIfWFactor = WFactorTestStarted,
        RequestIfVehicleIsOnRoadIfWFactor = WaitingForWFactorVehicle,
        RollingRoadFinished = DisplayingResults,
        LFactorCalculationFailed = 20,
    }
}
