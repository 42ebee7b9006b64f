/*
 * Builds the step script for a semi-automatic bench test of a digital device as a fixed, ordered
 * list of BenchTestStep entries. The script covers an odometer test, a speed test with Truck and
 * Bus branches, a clock test and a closing popup. Each entry pairs a text key and optional string
 * arguments with a number and an EnumBenchTestCommand, followed by further positional settings.
 * The list is only built here; the steps are carried out by whatever consumes it.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders.Digital
{
    public class IxladexDigitalBenchTestDataProvider : BenchTestDataProviderBase
    {
        #region Implementation of IBenchTestDataProvider

        /// <summary>
        /// Creates a new list on every call, so a caller can change the returned list without
        /// affecting later calls. The order of the Add calls is the order of the returned steps, so
        /// moving a line reorders the script.
        /// </summary>
        public override List<IBenchTestStep> GetTestSteps(int benchTestType)
        {
            var result = new List<IBenchTestStep>();

            // The header section opened here is closed on the next Add with no steps in between.
            result.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.Header));


            result.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.EndHeader));

            result.Add(new BenchTestStep("WPIxladexTestOdometer", null, 1, EnumBenchTestCommand.Popup));
            result.Add(new BenchTestStep("WPIxladexStartTheOdometerTest", null, 2, EnumBenchTestCommand.Popup, null, 0, 0, true, 0, 0, 1));

                
            // Drives the speed signal at 180 with the arguments "180" and "20". The step after it
            // sets the signal back to "0" before the distance is checked.
            result.Add(new BenchTestStep("TestStartedSpeedKmPerHForS", new[] { "180", "20" }, 3, EnumBenchTestCommand.IFBoardSetSignalSpeed, new[] { "180" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 20));

            result.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.IFBoardSetSignalSpeed, new[] { "0" }));

            result.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.Header));


            // "@ActualVal@" is passed through unchanged as an argument token. The step also
            // carries the values 1000 and 0.1 and the strings "6" and "0".
            result.Add(new BenchTestStep("DistanceEqualsM", new[] { "@ActualVal@" }, 3, EnumBenchTestCommand.TestObjectAsync, new[] { "6", "0" }, 1000, 0, false, 0, 0, 0, 1, 0.1, true));

            result.Add(new BenchTestStep("WPIxladexSpeedTest", null, 5, EnumBenchTestCommand.Popup, null, 0, 0,true, 0, 0, 1));
            // The Truck entry carries the number 6 and the Bus entry carries 8. These are the same
            // numbers used by the GoToNextStep pairs and by the speed steps that follow.
            result.Add(new BenchTestStep("Truck", null, 6, EnumBenchTestCommand.Popup, null, 0, 0, false, 0, 0, 2, 1, 0, false, false, 0, false, 0, 0, 1));
            result.Add(new BenchTestStep("Bus", null, 8, EnumBenchTestCommand.Popup, null, 0, 0, true, 0, 0, 10, 1, 0, false, false, 0, false, 0, 0, 1));
            result.Add(new BenchTestStep("", null, 6, EnumBenchTestCommand.GoToNextStep));
            result.Add(new BenchTestStep("", null, 8, EnumBenchTestCommand.GoToNextStep));
            // Each speed-setting step is followed by a PlayActiveStep entry. The group numbered 6
            // sets speeds of 20, 90 and 180 in that order.
            result.Add(new BenchTestStep("WPIxladexKmPerHForSVerifyTachoSpeedAndCheck", new[] { "20", "10" }, 6, EnumBenchTestCommand.IFBoardSetSignalSpeed, new[] { "20" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10));
            result.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.PlayActiveStep));
            result.Add(new BenchTestStep("WPIxladexKmPerHForSVerifyTachoSpeedAndCheck", new[] { "90", "10" }, 6, EnumBenchTestCommand.IFBoardSetSignalSpeed, new[] { "90" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10));
            result.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.PlayActiveStep));
            // The 180 step uses "70" instead of "10" in its arguments and in its later numeric
            // slot. It also passes extra trailing settings ending in true.
            result.Add(new BenchTestStep("WPIxladexKmPerHForSVerifyTachoSpeedAndCheck", new[] { "180", "70" }, 6, EnumBenchTestCommand.IFBoardSetSignalSpeed, new[] { "180" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 70, false, 0, 0, 0, "", false, false, false, 0, true));
            result.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.PlayActiveStep));
            // This popup carries the number 4 and the value 8 in a later slot. It is followed by a
            // second series of speed steps that sets 20, 100 and then 180.
            result.Add(new BenchTestStep("", null, 4, EnumBenchTestCommand.Popup, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 8, 0, 0));
            result.Add(new BenchTestStep("", null, 6, EnumBenchTestCommand.GoToNextStep));
            result.Add(new BenchTestStep("", null, 8, EnumBenchTestCommand.GoToNextStep));
            result.Add(new BenchTestStep("WPIxladexKmPerHForSVerifyTachoSpeedAndCheck", new[] { "20", "10" }, 6, EnumBenchTestCommand.IFBoardSetSignalSpeed, new[] { "20" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10));
            result.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.PlayActiveStep));
            result.Add(new BenchTestStep("WPIxladexKmPerHForSVerifyTachoSpeedAndCheck", new[] { "100", "10" }, 6, EnumBenchTestCommand.IFBoardSetSignalSpeed, new[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10));
            result.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.PlayActiveStep));
            result.Add(new BenchTestStep("WPIxladexKmPerHForSVerifyTachoSpeedAndCheck", new[] { "180", "70" }, 6, EnumBenchTestCommand.IFBoardSetSignalSpeed, new[] { "180" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 70, false, 0, 0, 0, "", false, false, false, 0, true));
            result.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.PlayActiveStep));
            // After the second speed series, GoToFail and EndActivePopup follow. EndActivePopup is
            // given the value 5.
            result.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.GoToFail));
            result.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.EndActivePopup, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5));

            result.Add(new BenchTestStep("WPIxladexTestTheClock", null, 8, EnumBenchTestCommand.Popup, null, 0, 0, true, 0, 0, 1));

            // Both clock steps are numbered 9 and share the "@ActualValueText@" token. The
            // ObjectOperation step comes first, then the ValidateObject step with the argument
            // "-1".
            result.Add(new BenchTestStep("WPIxladexTestingClockPleaseWait", new[] {"@ActualValueText@" }, 9, EnumBenchTestCommand.ObjectOperation,null,0,0,true));
            result.Add(new BenchTestStep("ClockAccuracyEqualsSPerDay", new[] { "@ActualValueText@" }, 9, EnumBenchTestCommand.ValidateObject, new[] {"-1"}));

            result.Add(new BenchTestStep("WPIxladexEndOfSemiAutomaticTestDigital", null, 10, EnumBenchTestCommand.Popup));

            return result;
        }

        #endregion
    }
}
