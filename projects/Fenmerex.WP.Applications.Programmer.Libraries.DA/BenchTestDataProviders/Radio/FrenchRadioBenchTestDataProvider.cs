/*
 * Builds the fixed, ordered list of BenchTestStep objects for one radio tachograph bench run and
 * returns it through the GetTestSteps override of BenchTestDataProviderBase. Steps are appended to
 * a local list in source order, so that order is the only sequencing the list carries, and the
 * class keeps no state between calls. The sequence sets time and duty modes, runs blocks of
 * ChartsAndCloseDrawer speed steps with waits between them, and then issues ReadOdometer,
 * ReadOdometerMinusRead and ReadOdometerMinusReadInPercent steps against fixed expected distances.
 * It ends with a TearPrinterPaper command.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Resources;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders.Radio
{
    /// <summary>
    /// Data provider of Bench tests for the French Tachograph
    /// </summary>
    public class FrenchRadioBenchTestDataProvider : BenchTestDataProviderBase
    {

        #region Overrides of BenchTestProvider

        /// <summary>
        /// Define and return the list of test steps
        /// </summary>
        /// <param name="benchTestType">use to declare type of bench test</param>
        /// <returns>The list of test steps</returns>
        public override List<IBenchTestStep> GetTestSteps(int benchTestType)
        {
            // A new list is created on every call, so each caller gets its own list and can change
            // it without affecting later calls.
            List<IBenchTestStep> benchTestSteps = new List<IBenchTestStep>();
            #region Test1
            benchTestSteps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.EmptyLine));//First please empty line beacuse of limitation of bench parser
            // The trailing run of arguments (true, 0, 0, 1) appears again on later steps titled
            // OpenDrawerAndVerifyClockToChart and CloseDrawer, which share this overload shape.
            benchTestSteps.Add(new BenchTestStep("CheckTachographSettingsConnectDriveLeadSwitch", null, 1, EnumBenchTestCommand.None, null, 0, 0, true, 0, 0, 1));

            // "@ActualVal@" is passed as a literal token rather than fixed text; later steps use
            // the different spelling "@ActualValueText@", and both are kept exactly as written.
            benchTestSteps.Add(new BenchTestStep("PerformingClockTest", new string[] { "@ActualVal@" }));

            benchTestSteps.Add(new BenchTestStep("WPSettingTimeTo0", null, 2, EnumBenchTestCommand.SettingActualTime, new string[] { "00:00" }));

            // Labels shown to the user go through Utils.Translate, while the command parameters
            // keep the untranslated words "Both" and "Rest".
            benchTestSteps.Add(new BenchTestStep("SettingDriverCrewDutyModes", new string[] { Utils.Translate("Rest"), Utils.Translate("Rest") }, 3, EnumBenchTestCommand.SetDriverCrewDutyModeStr, new string[] { "Both", "Rest" }));

            // Same title, labels and third argument as the step above, but with the
            // SetDriverCrewDutyMode command and the extra 0, 0, true arguments, so both duty-mode
            // commands are issued in turn.
            benchTestSteps.Add(new BenchTestStep("SettingDriverCrewDutyModes", new string[] { Utils.Translate("Rest"), Utils.Translate("Rest") }, 3, EnumBenchTestCommand.SetDriverCrewDutyMode, new string[] { "Both", "Rest" }, 0, 0, true));


            benchTestSteps.Add(new BenchTestStep("FitTestChartsAndCloseDrawerCheck", null, 0, EnumBenchTestCommand.DriveSwitchClosed));
            // This call fills every trailing argument explicitly, with 0 as the final value,
            // unlike the speed steps that end with their speed.
            benchTestSteps.Add(new BenchTestStep("WPRemoveFrontDongle", new string[] { Utils.Translate("Rest") }, 4, EnumBenchTestCommand.None, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0));

            benchTestSteps.Add(new BenchTestStep("WPNoteClockTime", null, 5));
      
            // Empty title and null display values make this a command-only step; its "1324"
            // parameter matches the AdjustDriverCardDate step after the first speed block.
            benchTestSteps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SetDriverCardFitDates, new string[] { "1324" }));
            // Each speed is a pair: KmPerHForS with the speed as parameter, then KmForSec2 with
            // "0". The "10" in the display values matches the numeric argument 10 after false,
            // false, and the last argument repeats the speed, for example 125.
            benchTestSteps.Add(new BenchTestStep("KmPerHForS", new string[] { "125","10" }, 6, EnumBenchTestCommand.ChartsAndCloseDrawer, new string[] { "125" }, 0, 0, false, 0, 0, 0, 1, 0.0, false, false, 10, false, 0, 125));
            benchTestSteps.Add(new BenchTestStep("KmForSec2", new string[] { "125", "10", "0", "10" }, 6, EnumBenchTestCommand.ChartsAndCloseDrawer, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0.0, false, false, 10, false, 0, 125));

            // Same pair as above at 140, with 140 in both the parameter and the last argument.
            benchTestSteps.Add(new BenchTestStep("KmPerHForS", new string[] { "140", "10" }, 6, EnumBenchTestCommand.ChartsAndCloseDrawer, new string[] { "140" }, 0, 0, false, 0, 0, 0, 1, 0.0, false, false, 10, false, 0, 140));
            benchTestSteps.Add(new BenchTestStep("KmForSec2", new string[] { "140", "10", "0", "10" }, 6, EnumBenchTestCommand.ChartsAndCloseDrawer, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0.0, false, false, 10, false, 0, 140));

            // Same pair at 180; changing a speed means editing the display string, the parameter
            // and the last argument together.
            benchTestSteps.Add(new BenchTestStep("KmPerHForS", new string[] { "180", "10" }, 6, EnumBenchTestCommand.ChartsAndCloseDrawer, new string[] { "180" }, 0, 0, false, 0, 0, 0, 1, 0.0, false, false, 10, false, 0, 180));
            benchTestSteps.Add(new BenchTestStep("KmForSec2", new string[] { "180", "10", "0", "10" }, 6, EnumBenchTestCommand.ChartsAndCloseDrawer, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0.0, false, false, 10, false, 0, 180));


            // AdjustDriverCardDate carries the same "1324" as the earlier SetDriverCardFitDates
            // step.
            benchTestSteps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.AdjustDriverCardDate, new string[] { "1324" }));



            // The display values "00:01" and "6" are shown as given; this step has no command of
            // its own.
            benchTestSteps.Add(new BenchTestStep("OpenDrawerAndVerifyClockToChart", new string[] { "00:01", "6" }, 7, EnumBenchTestCommand.None, null, 0, 0, true, 0, 0, 1));


            benchTestSteps.Add(new BenchTestStep("CloseDrawer", null, 8, EnumBenchTestCommand.None, null, 0, 0, true, 0, 0, 1));
            // Command-only Wait step; the 4 sits in the same position that holds the 10 or 180
            // duration value on the speed steps.
            benchTestSteps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.Wait, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 4));
            benchTestSteps.Add(new BenchTestStep("CloseDrawer", null, 0, EnumBenchTestCommand.DriveSwitchOpen));

            // From here the third argument starts again at 1. This odometer step uses SwitchEdit
            // with 1 where the later ReadingOdometerKm step uses ReadOdometer with 10.
            benchTestSteps.Add(new BenchTestStep("ReadingOdometerKm", new string[] { "@ActualValueText@" }, 1, EnumBenchTestCommand.SwitchEdit, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true));
           
            benchTestSteps.Add(new BenchTestStep("KmPerHForS", null, 0, EnumBenchTestCommand.Wait, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 1));

            // "2" in place of "Both" targets one side only, while the labels still show both the
            // Rest and the Work value.
            benchTestSteps.Add(new BenchTestStep("SettingDriverCrewDutyModes", new string[] { Utils.Translate("Rest"), Utils.Translate("Work") }, 2, EnumBenchTestCommand.SetDriverCrewDutyModeStr, new string[] { "2", "Work" }));
            benchTestSteps.Add(new BenchTestStep("RecordTimeOnTachograph", null, 3));
    
            // "2400" opens a second date pair that closes with SetDriverCardFitDates "2400" after
            // the long speed blocks.
            benchTestSteps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.AdjustDriverCardDate, new string[] { "2400" }));


            // First of three blocks (125, 140, 180), each with five steps: the speed, a drop to
            // "0", a step to "40", a lower speed with third argument 5, then KmForSec2 up to a
            // higher value. Each step lasts 180, matching the "180" display values.
            benchTestSteps.Add(new BenchTestStep("KmPerHForS", new string[] { "125", "180" }, 4, EnumBenchTestCommand.ChartsAndCloseDrawer, new string[] { "125" }, 0, 0, false, 0, 0, 0, 1, 0, false, false,180, false, 0, 125));
            benchTestSteps.Add(new BenchTestStep("KmForSec2", new string[] { "125", "180", "0", "180" }, 4, EnumBenchTestCommand.ChartsAndCloseDrawer, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false,180,false,0,125));
            benchTestSteps.Add(new BenchTestStep("KmForSec3", new string[] { "125", "180","0","180","40","180" }, 4, EnumBenchTestCommand.ChartsAndCloseDrawer, new string[] { "40" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 125));
            // In the 125 block the last argument stays 125 even though the display speed is 70, so
            // it follows the block rather than the step.
            benchTestSteps.Add(new BenchTestStep("KmPerHForS", new string[] { "70", "180" }, 5, EnumBenchTestCommand.ChartsAndCloseDrawer, new string[] { "70" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 125));
            benchTestSteps.Add(new BenchTestStep("KmForSec2", new string[] { "70", "180", "100", "180" }, 5, EnumBenchTestCommand.ChartsAndCloseDrawer, new string[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 125, 0, "",false,false,false,0,true));

            // Same block layout as the 125 block, at 140, with the lower step at 80 and the rise
            // to 120.
            benchTestSteps.Add(new BenchTestStep("KmPerHForS", new string[] { "140", "180" }, 4, EnumBenchTestCommand.ChartsAndCloseDrawer, new string[] { "140" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 140));
            benchTestSteps.Add(new BenchTestStep("KmForSec2", new string[] { "140", "180", "0", "180" }, 4, EnumBenchTestCommand.ChartsAndCloseDrawer, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 140, 0, "", false, false, false, 0));
            benchTestSteps.Add(new BenchTestStep("KmForSec3", new string[] { "140", "180", "0", "180", "40", "180" }, 4, EnumBenchTestCommand.ChartsAndCloseDrawer, new string[] { "40" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 140));
            benchTestSteps.Add(new BenchTestStep("KmPerHForS", new string[] { "80", "180" }, 5, EnumBenchTestCommand.ChartsAndCloseDrawer, new string[] { "80" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 140));
            benchTestSteps.Add(new BenchTestStep("KmForSec2", new string[] { "80", "180", "120", "180" }, 5, EnumBenchTestCommand.ChartsAndCloseDrawer, new string[] { "120" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 140, 0, "", false, false, false, 0, true));

            // The 180 block spells out the full trailing argument list on every step, ending with
            // 0 except on its last step.
            benchTestSteps.Add(new BenchTestStep("KmPerHForS", new string[] { "180", "180" }, 4, EnumBenchTestCommand.ChartsAndCloseDrawer, new string[] { "180" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 180, 0, "", false, false, false, 0));
            benchTestSteps.Add(new BenchTestStep("KmForSec2", new string[] { "180", "180", "0", "180" }, 4, EnumBenchTestCommand.ChartsAndCloseDrawer, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 180, 0, "", false, false, false, 0));
            benchTestSteps.Add(new BenchTestStep("KmForSec3", new string[] { "180", "180", "0", "180", "40", "180" }, 4, EnumBenchTestCommand.ChartsAndCloseDrawer, new string[] { "40" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 180, 0, "", false, false, false, 0));
            benchTestSteps.Add(new BenchTestStep("KmPerHForS", new string[] { "100", "180" }, 5, EnumBenchTestCommand.ChartsAndCloseDrawer, new string[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 180, 0, "", false, false, false, 0));
            benchTestSteps.Add(new BenchTestStep("KmForSec2", new string[] { "100", "180", "160", "180" }, 5, EnumBenchTestCommand.ChartsAndCloseDrawer, new string[] { "160" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 180, 0, "", false, false, false, 0, true));


            // The waits of 5 on either side place SetDriverCardFitDates "2400" between two pauses
            // before the duty-mode changes.
            benchTestSteps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.Wait, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5));
            benchTestSteps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SetDriverCardFitDates, new string[] { "2400" }));
            benchTestSteps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.Wait, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5));
            benchTestSteps.Add(new BenchTestStep("KmPerHForS", null, 0, EnumBenchTestCommand.Wait, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 2));

            benchTestSteps.Add(new BenchTestStep("SettingDriverCrewDutyModes", new string[] { Utils.Translate("Available"), Utils.Translate("Available") }, 7, EnumBenchTestCommand.SetDriverCrewDutyModeStr, new string[] { "Both", "Available" }));

            // Wait step with display values "0" and "180" and a duration of 180, so the time
            // passes at the displayed speed of 0.
            benchTestSteps.Add(new BenchTestStep("KmPerHForS", new string[] { "0","180" }, 8, EnumBenchTestCommand.Wait, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180));

            // The two entries share identical labels and third argument 9, and set side "1" to
            // Work and side "2" to Rest one after the other.
            benchTestSteps.Add(new BenchTestStep("SettingDriverCrewDutyModes", new string[] { Utils.Translate("Work"), Utils.Translate("Rest") }, 9, EnumBenchTestCommand.SetDriverCrewDutyModeStr, new string[] { "1", "Work" }));
            benchTestSteps.Add(new BenchTestStep("SettingDriverCrewDutyModes", new string[] { Utils.Translate("Work"), Utils.Translate("Rest") }, 9, EnumBenchTestCommand.SetDriverCrewDutyModeStr, new string[] { "2", "Rest" }));

            benchTestSteps.Add(new BenchTestStep("KmPerHForS", new string[] { "0","180" }, 10, EnumBenchTestCommand.Wait, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 0, 0, "", false, false,false,0,true));

            benchTestSteps.Add(new BenchTestStep("ReadingOdometerKm", new string[] { "@ActualValueText@" }, 1, EnumBenchTestCommand.ReadOdometer, null, 0, 0, false, 0, 0, 0, 10, 0, false, false, 0, true));
            
            // Display values are in kilometres and the numeric arguments hold the same distance
            // times 1000: "19" goes with 19000, and later "24" with 24000 and "16.75" with 16750.
            benchTestSteps.Add(new BenchTestStep("ExpectedDistanceEqualsKm", new string[] { "19" }, 2, EnumBenchTestCommand.None, null, 19000, 0, false, 0, 0, 0, 19000, 1, false, false,0,false,0,140));
    
            // Each expected distance is followed by a ReadOdometerMinusRead step and a
            // ReadOdometerMinusReadInPercent step that carry the same 19000 and the same last
            // argument, 140.
            benchTestSteps.Add(new BenchTestStep("DistanceTravelledEqualsKm", new string[] { "@ActualValueText@" }, 3, EnumBenchTestCommand.ReadOdometerMinusRead, null, 19000, 0, false, 0, 0, 0, 10, 1, false, false, 0, false, 0, 140));
            
            benchTestSteps.Add(new BenchTestStep("AccuracyPercent", new string[] { "@ActualValueText@" }, 4, EnumBenchTestCommand.ReadOdometerMinusReadInPercent, null, 19000, 0, false, 0, 0, 0, 1, 1, true, true, 0, false, 0, 140));

            // This group pairs 24000 with the 180 speed in the last argument, so distance and
            // speed must change together.
            benchTestSteps.Add(new BenchTestStep("ExpectedDistanceEqualsKm", new string[] { "24" }, 2, EnumBenchTestCommand.None, null, 24000, 0, false, 0, 0, 0, 10, 1, false, false,0,false,0,180));

            benchTestSteps.Add(new BenchTestStep("DistanceTravelledEqualsKm", new string[] { "@ActualValueText@" }, 3, EnumBenchTestCommand.ReadOdometerMinusRead, null, 24000, 0, false, 0, 0, 0, 10, 1, false, false, 0, false, 0, 180));

            benchTestSteps.Add(new BenchTestStep("AccuracyPercent", new string[] { "@ActualValueText@" }, 4, EnumBenchTestCommand.ReadOdometerMinusReadInPercent, null, 24000, 0, false, 0, 0, 0, 1, 1, true, true, 0, false, 0, 180));


            // The final group pairs 16750 with 125, completing the three speed blocks in the order
            // 140, 180, 125.
            benchTestSteps.Add(new BenchTestStep("ExpectedDistanceEqualsKm", new string[] { "16.75" }, 2, EnumBenchTestCommand.None, null, 16750, 0, false, 0, 0, 0, 16750, 1, false, false, 0, false, 0, 125));

            benchTestSteps.Add(new BenchTestStep("DistanceTravelledEqualsKm", new string[] { "@ActualValueText@" }, 3, EnumBenchTestCommand.ReadOdometerMinusRead, null, 16750, 0, false, 0, 0, 0, 10, 1, false, false, 0, false, 0, 125));

            benchTestSteps.Add(new BenchTestStep("AccuracyPercent", new string[] { "@ActualValueText@" }, 4, EnumBenchTestCommand.ReadOdometerMinusReadInPercent, null, 16750, 0, false, 0, 0, 0, 1, 1, false, true, 0, false, 0, 125));
            
            benchTestSteps.Add(new BenchTestStep("OpenDrawerAndCompareChartWithThe", null, 6, EnumBenchTestCommand.DriveSwitchClosed, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0));

            // TearPrinterPaper is the final step added to the list.
            benchTestSteps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.TearPrinterPaper));

            #endregion
            // The caller receives the list in the exact order the steps were added above.
            return benchTestSteps;
        }
        #endregion
    }

}
