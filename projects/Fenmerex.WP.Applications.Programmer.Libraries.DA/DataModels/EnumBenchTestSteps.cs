namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels
{
    /// <summary>
    /// Declared in no part: the step numbers (BenchTestStep.OrderID, the text position) of the UK MKII
    /// radio script. The script numbers its first stage 1-7 (its literal 3 is the remove-dongle prompt)
    /// and starts again at 1 for the closing checks, as UKRadioBenchTestDataProvider does.
    /// </summary>
    public enum EnumBenchTestSteps
    {
        KFactorCheck = 1,
        DriverCrewRestDuty = 2,
        DriverCrewWorkDuty = 4,
        SimulateKPH_KmPerH = 5,
        NoteOdometer = 6,
        WSPulsesSimulation = 7,
        CheckOdometerPlus10Km = 1,
        CheckClock = 2,
        SetKToKExact = 3,
        OpenDrawerAndCompareChartWithThe = 4,
    }
}
