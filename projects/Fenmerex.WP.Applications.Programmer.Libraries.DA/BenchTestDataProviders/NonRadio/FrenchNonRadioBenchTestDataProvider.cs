/*
 * Builds a fixed, ordered script of bench test steps for a French non-radio tachograph, as one
 * BenchTestStep list returned by the overridden GetTestSteps. The steps first pick a speed scale
 * of 125, 140 or 180 km/h and set crew duty modes. They then run short 10-second speed checks, the
 * clock and odometer checks, and a series of 180-second speed stages for each scale. The script
 * ends with expected-distance checks and a PowerOff step. Every value is hard-coded here, so the
 * order of entries is the order the steps appear in the list.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders.NonRadio
{
    /// <summary>
    /// Supplies the step script through the GetTestSteps override that BenchTestDataProviderBase
    /// declares, and holds no fields or state of its own.
    /// </summary>
    public class FrenchNonRadioBenchTestDataProvider : BenchTestDataProviderBase
    {
        /// <summary>
        /// Creates a new list on every call, so a caller can change or reorder the returned steps
        /// without affecting later calls. It runs no logic beyond filling the collection
        /// initializer.
        /// </summary>
        public override List<IBenchTestStep> GetTestSteps(int benchTestType)
        {
            // Speed entries come in blocks of three, one each for 125, 140 and 180, and the three
            // PressRight steps carry 2, 1 and 0 in the same later slot. The third argument
            // restarts its count at several points, such as 1,3,5,7 and later 1,2. Steps such as
            // ScaleTypeKmPerH pass the literal token "@ActualVal@" next to the scale value.
            // Duty-mode steps pass Translate("Rest"/"Work"/"Available") output as display text,
            // beside a separate array of untranslated values such as "Both", "1" or "2". The
            // expected-distance values follow from the 180-second stages, but the 10-second checks
            // and the 0 km/h stages add nothing to them.
            var benchTestSteps = new List<IBenchTestStep>
                {
                    new BenchTestStep ("SelectSpeedScale", null, 1, EnumBenchTestCommand.None, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 1, "", false, false, false, 0, false, false),

                    new BenchTestStep ("KmPerH", new [] {"125"}, 3, EnumBenchTestCommand.None, null, 0, 0, false, 0, 0, 3, 1, 0, false, false, 0, false, 0, 0, 1, "", false, false, false, 0, false, false),
                    new BenchTestStep ("KmPerH", new [] {"140"}, 5, EnumBenchTestCommand.None, null, 0, 0, false, 0, 0, 3, 1, 0, false, false, 0, false, 0, 0, 1, "", false, false, false, 0, false, false),
                    new BenchTestStep ("KmPerH", new [] {"180"}, 7, EnumBenchTestCommand.None, null, 0, 0, true, 0, 0, 3, 1, 0, false, false, 0, false, 0, 0, 1, "", false, false, false, 0, false, false),
                      
                    new BenchTestStep ("", null, 0, EnumBenchTestCommand.PressRight, new [] {"125"}, 0, 0, false, 0, 0, 0, 1, 0, false, false,0, false, 2, 0, 0, "", false, false, false, 0, false, false),
                    new BenchTestStep ("", null, 0, EnumBenchTestCommand.PressRight, new [] {"140"}, 0, 0, false, 0, 0, 0, 1, 0, false, false,0, false, 1, 0, 0, "", false, false, false, 0, false, false),
                    new BenchTestStep ("", null, 0, EnumBenchTestCommand.PressRight, new [] {"180"}, 0, 0, false, 0, 0, 0, 1, 0, false, false,0, false, 0, 0, 0, "", false, false, false, 0, false, false),
                      
                    new BenchTestStep ("ItIsAMandatoryRequirementToPerform", null, 1, EnumBenchTestCommand.None, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true, 0, 0, 0, "", false, false, false, 0, false, false),
                    new BenchTestStep ("CheckTachographSettingsConnectDriveLeadSwitch", null, 2, EnumBenchTestCommand.None, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false),

                    new BenchTestStep ("ScaleTypeKmPerH", new[]{"125", "@ActualVal@"}, 3, EnumBenchTestCommand.None, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 125, 0, "", false, false, false, 0, false, false),
                    new BenchTestStep ("ScaleTypeKmPerH", new[]{"140", "@ActualVal@"}, 3, EnumBenchTestCommand.None, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 140, 0, "", false, false, false, 0, false, false),
                    new BenchTestStep ("ScaleTypeKmPerH", new[]{"180", "@ActualVal@"}, 3, EnumBenchTestCommand.None, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 180, 0, "", false, false, false, 0, false, false),
                      
                    new BenchTestStep ("", null, 0, EnumBenchTestCommand.SetDriverCrewDutyModes, null, 0, 0, true, 0, 0, 0, 1, 0, false, false,0, false, 0, 0, 0, "", false, false, false, 0, false, false),

                    new BenchTestStep ("SetDriverCrewDutyModes", new[] {Resources.Utils.Translate("Rest", null), Resources.Utils.Translate("Rest", null)}, 4, EnumBenchTestCommand.None, new[]{"Both", "Rest"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false),
                    new BenchTestStep ("SetDriverCrewDutyModes", new[] { Resources.Utils.Translate("Rest", null), Resources.Utils.Translate("Rest", null) }, 4, EnumBenchTestCommand.None, new [] { "Both", "Rest" }, 1, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false),
                      
                    new BenchTestStep ("FitTestChartsAndCloseDrawerCheck", null, 5, EnumBenchTestCommand.None, null, 0, 0, true, 0, 0, 1, 1, 0, false, false,0, false, 0, 0, 0, "", false, false, false, 0, false, false),
                    new BenchTestStep ("KmPerHForS", new[] { "125", "10" }, 6, EnumBenchTestCommand.CheckTachoSpringTestKmPerH, new[]{"125"}, 0, 0, false, 0, 0, 0, 1, 0, false, false,10, false, 0, 125, 0, "", false, false, false, 0, false, false),
                    new BenchTestStep ("KmForSec2", new[] { "125", "10", "0", "10" }, 6, EnumBenchTestCommand.CheckTachoSpringTestKmPerH, new[]{"0"}, 0, 0, false, 0, 0, 0, 1, 0, false, false,10, false, 0, 125, 0, "", false, false, false, 0, false, false),
                    new BenchTestStep ("KmPerHForS", new[] { "140", "10" }, 6, EnumBenchTestCommand.CheckTachoSpringTestKmPerH, new[]{"140"}, 0, 0, false, 0, 0, 0, 1, 0, false, false,10, false, 0, 140, 0, "", false, false, false, 0, false, false),
                    new BenchTestStep ("KmForSec2", new[] { "140", "10", "0", "10" }, 6, EnumBenchTestCommand.CheckTachoSpringTestKmPerH, new[]{"0"}, 0, 0, false, 0, 0, 0, 1, 0, false, false,10, false, 0, 140, 0, "", false, false, false, 0, false, false),
                    new BenchTestStep ("KmPerHForS", new[] { "180", "10" }, 6, EnumBenchTestCommand.CheckTachoSpringTestKmPerH, new[]{"180"}, 0, 0, false, 0, 0, 0, 1, 0, false, false,10, false, 0, 180, 0, "", false, false, false, 0, false, false),
                    new BenchTestStep ("KmForSec2", new[] { "180", "10", "0", "10" }, 6, EnumBenchTestCommand.CheckTachoSpringTestKmPerH, new[]{"0"}, 0, 0, false, 0, 0, 0, 1, 0, false, false,10, false, 0, 180, 0, "", false, false, false, 0, false, false),
                      
                    new BenchTestStep ("CheckClock", null, 7, EnumBenchTestCommand.None, null, 0, 0, true, 0, 0, 1, 1, 0, false, false,0, false, 0, 0, 0, "", false, false, false, 0, false, false),
                    new BenchTestStep ("CloseThe", null, 8, EnumBenchTestCommand.None, null, 0, 0, true, 0, 0, 1, 1, 0, false, false,0, false, 0, 0, 0, "", false, false, false, 0, false, false), //.close ignition key and verify on dashboard
                    new BenchTestStep ("NoteOdometer", null, 9, EnumBenchTestCommand.None, null, 0, 0, true, 0, 0, 1, 1, 0, false, false,0, false, 0, 0, 0, "", false, false, false, 0, false, false), //.and check the dashboard
                      
                    new BenchTestStep ("SetDriverCrewDutyModes", new[] {Resources.Utils.Translate("Rest", null), Resources.Utils.Translate("Work", null)}, 10, EnumBenchTestCommand.None, new[]{"1", "Rest"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false),
                    new BenchTestStep ("SetDriverCrewDutyModes", new[] {Resources.Utils.Translate("Rest", null), Resources.Utils.Translate("Work", null)}, 10, EnumBenchTestCommand.None, new[]{"2", "Work"}, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false),
                    new BenchTestStep ("RecordTimeOnTachograph", null, 11, EnumBenchTestCommand.None, null, 0, 0, true, 0, 0, 1, 1, 0, false, false,0, false, 0, 0, 0, "", false, false, false, 0, false, false),
                      
                    new BenchTestStep ("KmPerHForS", new[] { "125", "180" }, 1, EnumBenchTestCommand.CheckTachoSpringTestKmPerH, new[]{ "125"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, true, 0, 125, 0, "", false, false, false, 0, false, false),
                    new BenchTestStep ("KmForSec2", new[] { "125", "180", "0", "180" }, 1, EnumBenchTestCommand.CheckTachoSpringTestKmPerH, new[]{"0"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 125, 0, "", false, false, false, 0, false, false),
                    new BenchTestStep ("KmForSec3", new[] { "125", "180", "0", "180", "40", "180" }, 1, EnumBenchTestCommand.CheckTachoSpringTestKmPerH, new[]{"40"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 125, 0, "", false, false, false, 0, false, false),
                    new BenchTestStep ("KmPerHForS", new[] { "70", "180" }, 2, EnumBenchTestCommand.CheckTachoSpringTestKmPerH, new[]{"70"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 125, 0, "", false, false, false, 0, false, false),
                    new BenchTestStep ("KmForSec2", new[] { "70", "180", "100", "180" }, 2, EnumBenchTestCommand.CheckTachoSpringTestKmPerH, new[]{"100"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 125, 0, "", false, false, false, 0, true, false), //start of offset
                    new BenchTestStep ("KmPerHForS", new[] { "140", "180" }, 1, EnumBenchTestCommand.CheckTachoSpringTestKmPerH, new[]{ "140"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, true, 0, 140, 0, "", false, false, false, 0, false, false),

                    new BenchTestStep ("KmForSec2", new[] { "140", "180", "0", "180" }, 1, EnumBenchTestCommand.CheckTachoSpringTestKmPerH, new[]{"0"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 140, 0, "", false, false, false, 0, false, false),
                    new BenchTestStep ("KmForSec3", new[] { "140", "180", "0", "180", "40", "180" }, 1, EnumBenchTestCommand.CheckTachoSpringTestKmPerH, new[]{"40"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 140, 0, "", false, false, false, 0, false, false),
                    new BenchTestStep ("KmPerHForS", new[] { "80", "180" }, 2, EnumBenchTestCommand.CheckTachoSpringTestKmPerH, new[]{"80"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 140, 0, "", false, false, false, 0, false, false),
                    new BenchTestStep ("KmForSec2", new[] { "80", "180", "120", "180" }, 2, EnumBenchTestCommand.CheckTachoSpringTestKmPerH, new[]{"120"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 140, 0, "", false, false, false, 0, true, false),
                    new BenchTestStep ("KmPerHForS", new[] { "180", "180" }, 1, EnumBenchTestCommand.CheckTachoSpringTestKmPerH, new[]{ "180"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, true, 0, 180, 0, "", false, false, false, 0, false, false),
                    new BenchTestStep ("KmForSec2", new[] { "180", "180", "0", "180" }, 1, EnumBenchTestCommand.CheckTachoSpringTestKmPerH, new[]{"0"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 180, 0, "", false, false, false, 0, false, false),
                    new BenchTestStep ("KmForSec3", new[] { "180", "180", "0", "180", "40", "180" }, 1, EnumBenchTestCommand.CheckTachoSpringTestKmPerH, new[]{"40"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 180, 0, "", false, false, false, 0, false, false),
                    new BenchTestStep ("KmPerHForS", new[] { "100", "180" }, 2, EnumBenchTestCommand.CheckTachoSpringTestKmPerH, new[]{"100"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 180, 0, "", false, false, false, 0, false, false),
                    new BenchTestStep ("KmForSec2", new[] { "100", "180", "160", "180" }, 2, EnumBenchTestCommand.CheckTachoSpringTestKmPerH, new[]{"160"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 180, 0, "", false, false, false, 0, true, false),
                      
                    new BenchTestStep ("SetDriverCrewDutyModes", new[] { Resources.Utils.Translate("Available", null), Resources.Utils.Translate("Available", null)}, 3, EnumBenchTestCommand.StopTest, new[]{ "Both", "Available"}, 0, 0, true, 0, 0, 1, 1, 0, false, false,0, false, 0, 0, 0, "", false, false, false, 0, false, false),
                      
                    new BenchTestStep ("KmPerHForS", new[] { "0", "180" }, 4, EnumBenchTestCommand.CheckTachoSpringTestKmPerH, new[]{ "0"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 0, 0, "", false, false, false, 0, false, false),
                    new BenchTestStep ("SetDriverCrewDutyModes", new[] {Resources.Utils.Translate("Work", null), Resources.Utils.Translate("Rest", null)}, 5, EnumBenchTestCommand.StopTest, new[]{"1", "Work"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false),
                    new BenchTestStep ("SetDriverCrewDutyModes", new[] {Resources.Utils.Translate("Work", null), Resources.Utils.Translate("Rest", null)}, 5, EnumBenchTestCommand.StopTest, new[]{"2", "Rest"}, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false),
                    new BenchTestStep ("KmPerHForS", new[] { "0", "180" }, 6, EnumBenchTestCommand.CheckTachoSpringTestKmPerH, new[]{ "0"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 0, 0, "", false, false, false, 0, false, false),
                    new BenchTestStep ("NoteOdometer", null, 7, EnumBenchTestCommand.None, null, 0, 0, true, 0, 0, 1, 5, 0, false, false,0, false, 0, 0, 0, "", false, false, false, 0, false, false),
                      
                    new BenchTestStep ("ExpectedDistanceEqualsKm", new[]{"19"}, 8, EnumBenchTestCommand.None, null, 19000, 0, false, 0, 0, 0, 19000, 1, false, false, 0, false, 0, 140, 0, "", false, false, false, 0, false, false),
                    new BenchTestStep ("ExpectedDistanceEqualsKm", new[]{"24"}, 8, EnumBenchTestCommand.None, null, 24000, 0, false, 0, 0, 0, 24000, 1, false, false, 0, false, 0, 180, 0, "", false, false, false, 0, false, false),
                    new BenchTestStep ("ExpectedDistanceEqualsKm", new[]{"16.75"}, 8, EnumBenchTestCommand.None, null, 16750, 0, false, 0, 0, 0, 16750, 1, false, false, 0, false, 0, 125, 0, "", false, false, false, 0, false, false),
                      
                    new BenchTestStep ("OpenDrawerAndCompareChartWithThe", null, 9, EnumBenchTestCommand.None, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false),
                    new BenchTestStep ("", null, 0, EnumBenchTestCommand.PowerOff, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false)
                    };
            // The ExpectedDistanceEqualsKm values in metres are the sum of each scale's 180-second
            // stage speeds times 180 s, divided by 3600. For the 140 scale that is
            // (140+0+40+80+120)·180/3600 = 19 km, giving 19000. For the 180 scale it is
            // (180+0+40+100+160)·180/3600 = 24 km, giving 24000. For the 125 scale it is
            // (125+0+40+70+100)·180/3600 = 16.75 km, giving 16750. Changing any stage speed or
            // duration means recomputing these three entries by hand.
            return benchTestSteps;
        }
    }
}
