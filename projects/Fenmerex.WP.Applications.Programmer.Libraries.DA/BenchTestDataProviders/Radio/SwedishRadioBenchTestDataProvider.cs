/*
 * Builds an ordered list of BenchTestStep objects by overriding GetTestSteps from
 * BenchTestDataProviderBase. Each call creates a new list from literal values, so a caller that
 * changes the list does not affect later calls. Each step pairs a text key and optional text
 * parameters with an EnumBenchTestCommand and that command's own argument array. Many further
 * positional numbers and flags follow, and their meaning lives in BenchTestStep. The order of the
 * Add calls is the order of the returned list, so moving or inserting a step changes the sequence.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders.Radio
{
    /// <summary>
    /// Provides the step sequence for this radio variant.
    /// </summary>
    public class SwedishRadioBenchTestDataProvider : BenchTestDataProviderBase
    {   
       /// <summary>
       /// Every step takes 27 positional constructor arguments, so a new step must supply all of
       /// them in this order. Copying a neighbouring line and editing only the differing positions
       /// keeps the other positions aligned.
       /// </summary>
       public override List<IBenchTestStep> GetTestSteps(int benchTestType)
 {      List<IBenchTestStep> Command = new List<IBenchTestStep>();
       // Steps with an empty key, no text parameters and 0 as the third argument carry only a
       // command, and they appear throughout the list.
       Command.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.ShowSafetyProcedure, null, 0.0, 0, false, 0, 0, 0, 1, 0.0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
       // The time is passed twice: split into "02" and "57" for the text, and joined as "02:57"
       // for the command. The later WaitForTime step waits for "3:00".
       Command.Add(new BenchTestStep("SettingTimeVerifyClockFlash", new string[]{"02","57"}, 1, EnumBenchTestCommand.SetTimeAndVerifyClock, new string[]{"02:57"}, 0.0, 0, false, 0, 0, 0, 1, 0.0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
       Command.Add(new BenchTestStep("FitTestChartsAndCloseDrawerCheck", null, 0, EnumBenchTestCommand.FitTestChartsAndCloseDrawer, null, 0.0, 0, false, 0, 0, 0, 1, 0.0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
       // Along with the OpenDrawerAndCompareChartWithThe step, this is one of only two
       // non-crew-mode steps with true as the eighth argument and 1 as the eleventh.
       Command.Add(new BenchTestStep("WPRemoveFrontDongle", null, 2, EnumBenchTestCommand.None, null, 0.0, 0, true, 0, 0, 1, 1, 0.0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
       // Reuses the key of the earlier fit-charts step but carries the CheckDrawerClosed command.
       Command.Add(new BenchTestStep("FitTestChartsAndCloseDrawerCheck", null, 0, EnumBenchTestCommand.CheckDrawerClosed, null, 0.0, 0, false, 0, 0, 0, 1, 0.0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
       Command.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.WaitForFrontDongleRemoved, null, 0.0, 0, false, 0, 0, 0, 1, 0.0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
       Command.Add(new BenchTestStep("WaitingUntil", new string[] { "3:00" }, 3, EnumBenchTestCommand.WaitForTime, null, 0.0, 0, false, 0, 0, 0, 1, 0.0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
       // The two failure steps and the two PressHomeAndRestartTest steps come in pairs told apart
       // by the 25th argument, 1 or 2. Each failure key therefore lines up with the restart step
       // that has the same value.
       Command.Add(new BenchTestStep("BenchTestFailedTimeAfterStart", null, 4, EnumBenchTestCommand.None, null, 0.0, 0, false, 0, 0, 0, 1, 0.0, false, false, 0, false, 0, 0, 0, "", false, false, false, 1, false, false));
       Command.Add(new BenchTestStep("BenchTestFailedTimeNotRead", null, 4, EnumBenchTestCommand.None, null, 0.0, 0, false, 0, 0, 0, 1, 0.0, false, false, 0, false, 0, 0, 0, "", false, false, false, 2, false, false));
       Command.Add(new BenchTestStep("PressHomeAndRestartTest", null, 5, EnumBenchTestCommand.None, null, 0.0, 0, false, 0, 0, 0, 1, 0.0, false, false, 0, false, 0, 0, 0, "", false, false, false, 1, false, false));
       Command.Add(new BenchTestStep("PressHomeAndRestartTest", null, 5, EnumBenchTestCommand.None, null, 0.0, 0, false, 0, 0, 0, 1, 0.0, false, false, 0, false, 0, 0, 0, "", false, false, false, 2, false, false));
       // Four speed steps (125, 140, 160 and 180) each hold for "10", which is also the 16th
       // argument. Each repeats its speed as the 19th argument and sets the 26th to true.
       Command.Add(new BenchTestStep("KmPerHForS", new string[] { "125","10" }, 4, EnumBenchTestCommand.SlowSpeedX_KilometersPerHourForYSeconds, new string[] { "125" }, 0.0, 0, false, 0, 0, 0, 1, 0.0, false, false, 10, false, 0, 125, 0, "", false, false,false,0, true, false));
       Command.Add(new BenchTestStep("KmPerHForS", new string[] { "140","10" }, 4, EnumBenchTestCommand.SlowSpeedX_KilometersPerHourForYSeconds, new string[] { "140" }, 0.0, 0, false, 0, 0, 0, 1, 0.0, false, false, 10, false, 0, 140, 0, "", false, false,false,0, true, false));
       Command.Add(new BenchTestStep("KmPerHForS", new string[] { "160","10" }, 4, EnumBenchTestCommand.SlowSpeedX_KilometersPerHourForYSeconds, new string[] { "160" }, 0.0, 0, false, 0, 0, 0, 1, 0.0, false, false, 10, false, 0, 160, 0, "", false, false,false,0, true, false));
       Command.Add(new BenchTestStep("KmPerHForS", new string[] { "180","10" }, 4, EnumBenchTestCommand.SlowSpeedX_KilometersPerHourForYSeconds, new string[] { "180" }, 0.0, 0, false, 0, 0, 0, 1, 0.0, false, false, 10, false, 0, 180, 0, "", false, false,false,0, true, false));
       // The text parameters hold translated duty-mode words, while the command arguments keep the
       // untranslated "Both" and "Work". The "120" in the text is matched by the 120 in the
       // WaitForTime step that follows the pair.
       Command.Add(new BenchTestStep("SettingDriverCrewDutyModesForS", new string[] { Resources.Utils.Translate("Work"), Resources.Utils.Translate("Work"), "120" }, 5, EnumBenchTestCommand.SetDutyCrewModes_DutyModeForWhichCrew, new string[] { "Both", "Work" }, 0.0, 0, false, 0, 0, 0, 1, 0.0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
       // Repeats the previous step with the WithoutISS command and true as the eighth argument;
       // every other argument is the same.
       Command.Add(new BenchTestStep("SettingDriverCrewDutyModesForS", new string[] { Resources.Utils.Translate("Work"), Resources.Utils.Translate("Work"), "120" }, 5, EnumBenchTestCommand.SetDutyCrewModesWithoutISS_DutyModeForWhichCrew, new string[] { "Both", "Work" }, 0.0, 0, true, 0, 0, 0, 1, 0.0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
       // Waits 120, passed as the 16th argument, while the key asks for the odometer to be noted
       // before the distance run.
       Command.Add(new BenchTestStep("NoteOdometer", null, 6, EnumBenchTestCommand.WaitForTime, null, 0.0, 0, false, 0, 0, 0, 1, 0.0, false, false, 120, false, 0, 0, 0, "", false, false, false, 0, false, false));
       // Sets the pulse output to "2400", then waits 5 before the next step.
       Command.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SetPulseOutputFrequency, new string[] { "2400" }, 0.0, 0, false, 0, 0, 0, 1, 0.0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
       Command.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.WaitForTime, null, 0.0, 0, false, 0, 0, 0, 1, 0.0, false, false, 5, false, 0, 0, 0, "", false, false, false, 0, false, false));
       // The only step in the list with true as the 17th argument; everything else is defaults.
       Command.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.None, null, 0.0, 0, false, 0, 0, 0, 1, 0.0, false, false, 0, true, 0, 0, 0, "", false, false, false, 0, false, false));
       // From here the third argument restarts at 1. Unlike the first speed run, these steps pass
       // 0 as the 19th argument and false as the 26th.
       Command.Add(new BenchTestStep("KmPerHForS", new string[] { "125","10" }, 1, EnumBenchTestCommand.SlowSpeedX_KilometersPerHourForYSeconds, new string[] { "125" }, 0.0, 0, false, 0, 0, 0, 1, 0.0, false, false, 10, false, 0, 0, 0, "", false, false,false,0, false, false));
       // The text parameters build on the previous step: "125","10" followed by "50","490". The
       // command runs at "50", and 490 is also the 16th argument, so the text shows the whole
       // profile so far.
       Command.Add(new BenchTestStep("KmForSec2", new string[] { "125","10","50", "490" }, 1, EnumBenchTestCommand.SlowSpeedX_KilometersPerHourForYSeconds, new string[] { "50" }, 0.0, 0, false, 0, 0, 0, 1, 0.0, false, false, 490, false, 0, 0, 0, "", false, false,false,0, false, false));
       // Extends the same profile with "100" for "90"; 90 is again the 16th argument.
       Command.Add(new BenchTestStep("KmForSec3", new string[] { "125","10","50", "490", "100", "90" }, 1, EnumBenchTestCommand.SlowSpeedX_KilometersPerHourForYSeconds, new string[] { "100" }, 0.0, 0, false, 0, 0, 0, 1, 0.0, false, false, 90, false, 0, 0, 0, "", false, false,false,0, false, false));
       // Repeats the opening 125 for 10, but with 2 as the third argument and true as the 26th
       // argument.
       Command.Add(new BenchTestStep("KmPerHForS", new string[] { "125","10" }, 2, EnumBenchTestCommand.SlowSpeedX_KilometersPerHourForYSeconds, new string[] { "125" }, 0.0, 0, false, 0, 0, 0, 1, 0.0, false, false, 10, false, 0, 0, 0, "", false, false,false,0, true, false));
       Command.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.WaitForTime, null, 0.0, 0, false, 0, 0, 0, 1, 0.0, false, false, 5, false, 0, 0, 0, "", false, false, false, 0, false, false));
       // Sets the CAN bus output to the same "2400" as the pulse output, with a 5 wait on each
       // side.
       Command.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SetCanbusOutputFrequency, new string[] { "2400" }, 0.0, 0, false, 0, 0, 0, 1, 0.0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
       Command.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.WaitForTime, null, 0.0, 0, false, 0, 0, 0, 1, 0.0, false, false, 5, false, 0, 0, 0, "", false, false, false, 0, false, false));
       // Rest mode comes as a pair with and without ISS, followed by a 120 wait.
       Command.Add(new BenchTestStep("SettingDriverCrewDutyModesForS", new string[] { Resources.Utils.Translate("Rest"), Resources.Utils.Translate("Rest"), "120" }, 3, EnumBenchTestCommand.SetDutyCrewModes_DutyModeForWhichCrew, new string[] { "Both", "Rest" }, 0.0, 0, false, 0, 0, 0, 1, 0.0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
       Command.Add(new BenchTestStep("SettingDriverCrewDutyModesForS", new string[] { Resources.Utils.Translate("Rest"), Resources.Utils.Translate("Rest"), "120" }, 3, EnumBenchTestCommand.SetDutyCrewModesWithoutISS_DutyModeForWhichCrew, new string[] { "Both", "Rest" }, 0.0, 0, true, 0, 0, 0, 1, 0.0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
       Command.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.WaitForTime, null, 0.0, 0, false, 0, 0, 0, 1, 0.0, false, false, 120, false, 0, 0, 0, "", false, false, false, 0, false, false));
       // Available mode follows the same pair-then-wait pattern as Work and Rest.
       Command.Add(new BenchTestStep("SettingDriverCrewDutyModesForS", new string[] { Resources.Utils.Translate("Available"), Resources.Utils.Translate("Available"), "120" }, 4, EnumBenchTestCommand.SetDutyCrewModes_DutyModeForWhichCrew, new string[] { "Both", "Available" }, 0.0, 0, false, 0, 0, 0, 1, 0.0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
       Command.Add(new BenchTestStep("SettingDriverCrewDutyModesForS", new string[] { Resources.Utils.Translate("Available"), Resources.Utils.Translate("Available"), "120" }, 4, EnumBenchTestCommand.SetDutyCrewModesWithoutISS_DutyModeForWhichCrew, new string[] { "Both", "Available" }, 0.0, 0, true, 0, 0, 0, 1, 0.0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
       // This is the only step with 1 as the sixth argument instead of 0.0.
       Command.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.WaitForTime, null, 1, 0, false, 0, 0, 0, 1, 0.0, false, false, 120, false, 0, 0, 0, "", false, false, false, 0, false, false));
       // Passes "10" as the text parameter to the odometer check that follows the speed and
       // duty-mode steps.
       Command.Add(new BenchTestStep("CheckOdometerPlusKm", new string[] { "10" }, 5, EnumBenchTestCommand.None, null, 0.0, 0, false, 0, 0, 0, 1, 0.0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
       Command.Add(new BenchTestStep("OpenDrawerAndCompareChartWithThe", null, 6, EnumBenchTestCommand.None, null, 0.0, 0, true, 0, 0, 1, 1, 0.0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
       // The last step in the list runs the control-station controls.
       Command.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.RunControlStationControls, null, 0.0, 0, false, 0, 0, 0, 1, 0.0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
       return Command;   
 }         
    }
}
