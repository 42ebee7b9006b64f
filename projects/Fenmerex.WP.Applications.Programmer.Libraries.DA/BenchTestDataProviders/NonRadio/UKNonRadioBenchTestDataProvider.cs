/*
 * Builds the fixed, ordered list of bench test steps for a non-radio unit by overriding
 * GetTestSteps from BenchTestDataProviderBase. The steps fall into groups: speed-scale selection
 * and signal setup, clock and scale checks, timed speed runs, and duty-mode card checks, with an
 * EndTest step last. Each step pairs a text key and its string arguments with a number shared by
 * related steps and an EnumBenchTestCommand naming what the step does. Translated words are
 * fetched through Utils.Translate while the list is built, so they follow whatever translation
 * applies when the method is called.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut;
using Fenmerex.WP.Resources;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders.NonRadio
{
    public class UKNonRadioBenchTestDataProvider : BenchTestDataProviderBase
    {
        #region IBenchTestDataProvider

        /// <summary>
        /// A new list is created and filled on every call, so a caller that changes the returned
        /// list or its order does not affect later calls.
        /// </summary>
        public override List<IBenchTestStep> GetTestSteps(int benchTestType)
        {
            List<IBenchTestStep> lst = new List<IBenchTestStep>();
            lst.Add(new BenchTestStep("SelectSpeedScale", null, 1, EnumBenchTestCommand.WaitForContinue, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 1));
            
            // The three speeds 125, 140 and 180 recur through the list. These prompt steps carry
            // each speed as a string argument and use the numbers 3, 5 and 7, and only the 180
            // step sets the eighth argument to true.
            lst.Add(new BenchTestStep("KmPerH", new string[] { "125" }, 3, EnumBenchTestCommand.WaitForContinue, null, 0, 0, false, 0, 0, 3, 1, 0, false, false, 0, false, 0, 0, 1));
            lst.Add(new BenchTestStep("KmPerH", new string[] { "140" }, 5, EnumBenchTestCommand.WaitForContinue, null, 0, 0, false, 0, 0, 3, 1, 0, false, false, 0, false, 0, 0, 1));
            lst.Add(new BenchTestStep("KmPerH", new string[] { "180" }, 7, EnumBenchTestCommand.WaitForContinue, null, 0, 0, true, 0, 0, 3, 1, 0, false, false, 0, false, 0, 0, 1));

            // Each SetSpeedScaleSignal step passes its speed as the command argument. The third
            // call uses a shorter constructor overload, so its trailing values come from that
            // overload rather than being spelled out here.
            lst.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SetSpeedScaleSignal, new string[] { "125" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 2));
            lst.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SetSpeedScaleSignal, new string[] { "140" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 1));
            lst.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SetSpeedScaleSignal, new string[] { "180" }));

            lst.Add(new BenchTestStep("WPBenchTestReqClockTest", null, 1, EnumBenchTestCommand.WaitForContinue, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true));
            lst.Add(new BenchTestStep("VerifyTellTaleTurnsAndBulbsWork", null, 2, EnumBenchTestCommand.WaitForContinue, null,0,0,true, 0, 0, 1));

            // Each of these steps keeps "@ActualVal@" as a second string argument beside the
            // expected speed. It also repeats that speed as a number in the last position: 125,
            // 140 or 180.
            lst.Add(new BenchTestStep("ScaleTypeKmPerH", new string[] { "125", "@ActualVal@" }, 3, EnumBenchTestCommand.WaitForContinue, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 125));
            lst.Add(new BenchTestStep("ScaleTypeKmPerH", new string[] { "140", "@ActualVal@" }, 3, EnumBenchTestCommand.WaitForContinue, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 140));
            lst.Add(new BenchTestStep("ScaleTypeKmPerH", new string[] { "180", "@ActualVal@" }, 3, EnumBenchTestCommand.WaitForContinue, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 180));

            #region Time run tests
            // WaitForPosEdgeSignal opens the timed runs, ahead of the chart setup and the speed
            // checks.
            lst.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.WaitForPosEdgeSignal, null, 0, 0, true));
            lst.Add(new BenchTestStep("SetTimeToFitTestCharts", new string[] { "00:00", Utils.Translate("Rest") }, 4, EnumBenchTestCommand.WaitForContinue, null, 0, 0, true, 0, 0, 1));
            lst.Add(new BenchTestStep("CloseThe", null, 5, EnumBenchTestCommand.WaitForContinue, null, 0, 0, true, 0, 0, 1));
            // In each CheckSpeed step, the duration shown among the string arguments matches the
            // number given later in the argument list, here "10" and 10. The command argument
            // holds only the speed.
            lst.Add(new BenchTestStep("RunningTeachographAtKmPerHForS", new string[] { "125", "10" }, 6, EnumBenchTestCommand.CheckSpeed, new string[] { "125" },0,0,false,0,0,0,1,0,false,false,10,false
            ,0,125));            
            lst.Add(new BenchTestStep("RunningTeachographAtKmPerHForS", new string[] { "140", "10" }, 6, EnumBenchTestCommand.CheckSpeed, new string[] { "140" },0, 0,false,0,0,0,1,0,false, false,10,false,0,140));
            lst.Add(new BenchTestStep("RunningTeachographAtKmPerHForS", new string[] { "180", "10" }, 6, EnumBenchTestCommand.CheckSpeed, new string[] { "180" },0, 0,false,0,0,0,1,0,false, false,10,false,0,180));
            lst.Add(new BenchTestStep("KmPerHForS", new string[] { "0", "10" }, 7, EnumBenchTestCommand.CheckSpeed, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10));
            lst.Add(new BenchTestStep("OpenTachographAndCheckChartToClock", new string[] {"5"}, 8, EnumBenchTestCommand.WaitForContinue, null, 0, 0, true, 0, 0, 1));
            lst.Add(new BenchTestStep("KmPerHForS", new string[] { "40", "150" }, 9, EnumBenchTestCommand.CheckSpeed, new string[] { "40" }, 0, 0, false, 0, 0, 0, 1, 0, false, false,150));
            // The string arguments grow step by step: this one carries the earlier 40/150 pair
            // before its own 80/150, and the next adds 100/180. Each command argument stays the
            // current speed alone.
            lst.Add(new BenchTestStep("KmForSec2", new string[] { "40", "150", "80", "150" }, 9, EnumBenchTestCommand.CheckSpeed, new string[] { "80" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 150));
            // Only this step passes the longer argument list ending in true, and its duration is
            // 180 rather than 150.
            lst.Add(new BenchTestStep("KmForSec3", new string[] { "40", "150", "80", "150", "100", "180" }, 9, EnumBenchTestCommand.CheckSpeed, new string[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 0,0,"",false,false,false,0,true));
            lst.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.WaitForContinue, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true));
            #endregion

            #region Card tests   
            // Each duty mode (Work, Available and Rest) gets a WaitForContinue step followed by a
            // VerifyCardConnected step. The pair shares a number (1, 2 or 3), and the second step
            // repeats the translated mode with "120" and 120 as its time values.
            lst.Add(new BenchTestStep("SetDutyModesToAndDisconnect", new string[] { Utils.Translate("Work") }, 1, EnumBenchTestCommand.WaitForContinue, null, 0, 0, true, 0, 0, 1));
            lst.Add(new BenchTestStep("Driver1And2SetTo", new string[] { Utils.Translate("Work"), "120" }, 1, EnumBenchTestCommand.VerifyCardConnected, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120));   
            lst.Add(new BenchTestStep("SetDutyModes", new string[] {Utils.Translate("Available"), "0","30" }, 2, EnumBenchTestCommand.WaitForContinue, null, 0, 0, true, 0, 0, 1));
            lst.Add(new BenchTestStep("Driver1And2SetTo", new string[] { Utils.Translate("Available"), "120" }, 2, EnumBenchTestCommand.VerifyCardConnected, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120));
            lst.Add(new BenchTestStep("SetDriver12To", new string[] { Utils.Translate("Rest") }, 3, EnumBenchTestCommand.WaitForContinue, null, 0, 0, true, 0, 0, 1));
            lst.Add(new BenchTestStep("Driver1And2SetTo", new string[] { Utils.Translate("Rest"), "120" }, 3, EnumBenchTestCommand.VerifyCardConnected, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120));
            lst.Add(new BenchTestStep("CheckOdometerPlusKm", new string[] { "10" }, 4, EnumBenchTestCommand.WaitForContinue, null, 0, 0, true, 0, 0, 1));
            lst.Add(new BenchTestStep("DisconnectPowerAndVerifyPowerDisconnectOn", null, 5, EnumBenchTestCommand.WaitForContinue, null, 0, 0, true, 0, 0, 1));
            lst.Add(new BenchTestStep("OpenDrawerAndCompareChartWithThe", null, 6, EnumBenchTestCommand.WaitForContinue, null, 0, 0, true, 0, 0, 1));
            #endregion
            // EndTest closes the list with no key and no arguments.
            lst.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.EndTest, null));
            return lst;
        }
        #endregion
    }
}
