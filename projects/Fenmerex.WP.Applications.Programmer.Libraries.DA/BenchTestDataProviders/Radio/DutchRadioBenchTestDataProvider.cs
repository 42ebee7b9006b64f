/*
 * Builds the fixed, ordered script of steps for one bench-test run and returns it as a list.
 * GetTestSteps, overriding the base class method, appends BenchTestStep objects in running order:
 * drive-lead disconnect, operator prompts, time set, Rest duty modes, a first speed run between
 * clearing and checking a distance reading, drawer prompts, a second speed run in five blocks,
 * printer waits, Work duty modes and a summary print. No field or shared state is kept. Each step
 * is set only through 27 positional constructor arguments, so its place in the list and its
 * argument positions are what tie it to the code that runs it.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders.Radio
{
    /// -----------------------------------------------------------------------------------------------------------
    /// <summary>
    ///     These steps have been transferred from the file UK EAT Robot Program example23-10-2012 6.0.xls, 'Program'
    ///     worksheet. It may be that CheckTachographSettingsConnectDriveLeadSwitch should be used as the
    ///     opening or setup routine as monitor activity must be enabled so that communications with the tachograph are
    ///     undertaken using K-Line communication.
    ///  </summary>
    /// -----------------------------------------------------------------------------------------------------------
    public class DutchRadioBenchTestDataProvider : BenchTestDataProviderBase
    {
        /// -----------------------------------------------------------------------------------------------------------
        /// <summary>
        ///     These steps have been transferred from the file UK EAT Robot Program example23-10-2012 6.0.xls,
        ///     'Program' worksheet. It may be that CheckTachographSettingsConnectDriveLeadSwitch should be
        ///     used as the opening or setup routine as monitor activity must be enabled so that communications with the
        ///     tachograph are undertaken using K-Line communication.
        ///  </summary>
        /// -----------------------------------------------------------------------------------------------------------
        public override List<IBenchTestStep> GetTestSteps(int benchTestType)
        {
            // A new list of new step objects is built on every call, so a caller that edits or
            // reorders the result does not change what the next call returns. List order is the
            // only sequencing this method gives, apart from the small integer in each step's third
            // argument, which climbs 1 to 6 in the first half, restarts at 1 after the drawer
            // prompts and reaches 6 again at the end; several steps, named or not, use 0 there.
            var BenchTestSteps = new List<IBenchTestStep>();

            //
            // Disconnect everything from the tachograph so that it is safe to run the bench test.
            //
            BenchTestSteps.Add(new BenchTestStep("", null, 0,
                                                 EnumBenchTestCommand.DisconnectTachographDrivelead,
                                                 null, 0.0, 0, false, 0, 00, 0, 1, 0.0, false, false, 0,
                                                 false, 0, 00, 00, "", false, false, false, 0, false,
                                                 false));
            // Assume that the bench test activity has been read and printed from the tachograph,
            // that the time has been set to zero, and that the circuit is connected as the steps
            // for this bench test have been specified.
            //
            BenchTestSteps.Add(new BenchTestStep("CheckTachographSettingsConnectDriveLeadSwitch",
                                                 null, 1,
                                                 EnumBenchTestCommand.WaitForUserInput, null, 0.0, 0,
                                                 true, 0, 00, 1, 1, 0.0, false, false, 0, false, 0,
                                                 00, 00, "", false, false, false, 0, false, false));
            //
            // Ensure that the time at start of the bench test run is set to zero (which also enables
            // debug mode at the same time.)
            //
            BenchTestSteps.Add(new BenchTestStep("WPSettingTimeTo0", null, 2,
                                                 EnumBenchTestCommand.SetTime, new[] { "00:00" }, 0.0, 0,
                                                 false, 0, 00, 00, 1, 0.0, false, false, 0, false, 0, 00,
                                                 00, "", false, false, false, 0, false, false));
            //
            // Bench test with stationary vehicle
            //
            BenchTestSteps.Add(new BenchTestStep("SettingDriverCrewDutyModes",
                                                 new[] { Utils.Translate("Rest"), Utils.Translate("Rest") }, 3,
                                                 EnumBenchTestCommand.DriverOrCrewModeTo,
                                                 new[] { "Both", "Rest" }, 0.0, 0, false, 0, 00, 00, 1, 0.0,
                                                 false, false, 0, false, 0, 0, 0, "", false, false, false, 0,
                                                 false, false));
            // Same name, display array, third argument 3 and command array as the step above, but
            // it issues RemoveCard and sets the eighth argument true, so mode setting and card
            // removal are two steps that must stay adjacent and in this order. The Work pair near
            // the end repeats this shape with Work in place of Rest.
            BenchTestSteps.Add(new BenchTestStep("SettingDriverCrewDutyModes",
                                                 new[] { Utils.Translate("Rest"), Utils.Translate("Rest") }, 3,
                                                 EnumBenchTestCommand.RemoveCard,
                                                 new[] { "Both", "Rest" }, 0.0, 0, true, 0, 00, 00, 1, 0.0,
                                                 false, false, 0, false, 0, 00, 00, "", false, false, false, 0,
                                                 false, false));

            //
            // The bench test printout at these points indicates no KM travelled.  The test of 0 km travelled
            // passes if the overall KM distance travelled compared with the chart record is not more than 1km.
            //
            BenchTestSteps.Add(new BenchTestStep("FitTestChartsAndCloseDrawerCheck",
                                                 null, 0,
                                                 EnumBenchTestCommand.RequestSaveAndPrintFile, null, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 0, false, 0, 00, 00,
                                                 "", false, false, false, 0, false, false));
            //
            // Remove the front dongle;  the test result of 0 distance travelled is a  direct print out
            // from the bench test run.  The bench test printout times do not need to be consecutive, i.e.
            // there may be a gap between the end of one and the beginning of the next bench test run.
            //
            BenchTestSteps.Add(new BenchTestStep("WPRemoveFrontDongle",
                                                 new[] { Utils.Translate("Rest") }, 4,
                                                 EnumBenchTestCommand.WaitForUserInput, null, 0.0, 0, true,
                                                 0, 00, 1, 1, 0.0, false, false, 0, false, 0, 00, 00, "",
                                                 false, false, false, 0, false, false));
            //
            // Close the drawer
            //
            BenchTestSteps.Add(new BenchTestStep("FitTestChartsAndCloseDrawerCheck", null, 0,
                                                 EnumBenchTestCommand.ClearCurrentKmTravelledReading,
                                                 new[] { "1324" }, 0.0, 0, false, 0, 00, 00, 1, 0.0, false,
                                                 false, 0, false, 0, 00, 00, "", false, false, false, 0,
                                                 false, false));
            // Prompt-only WaitForUserInput with third argument 5 whose eighth argument is false,
            // unlike the prompts at third arguments 1 and 4, which set it true along with 1 in the
            // eleventh argument. It comes after the reading is cleared with 1324 and before any
            // speed is sent.
            BenchTestSteps.Add(new BenchTestStep("WPNoteClockTime", null, 5,
                                                 EnumBenchTestCommand.WaitForUserInput, null, 0.0, 0, false, 0, 00,
                                                 00, 1, 0.0, false, false, 0, false, 0, 00, 00, "", false,
                                                 false, false, 0, false, false));
            //
            // 2 sets of data representing speed and wheel speed are sent at a time.
            //
            BenchTestSteps.Add(new BenchTestStep("KmPerHForS", new[] { "90", "10" }, 6,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "90" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 10, false, 0,
                                                 100, 00, "", false, false, false, 0, false, false));

            // Repeats the pair from the KmPerHForS step above and appends a second one: display
            // {"90","10"} grows to {"90","10","0","10"}, while the command array holds only the
            // newest speed, "0". The second value of each pair, 10, equals the sixteenth argument
            // of both steps, and both carry 100 in the nineteenth argument.
            BenchTestSteps.Add(new BenchTestStep("KmForSec2", new[] { "90", "10", "0", "10" }, 6,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "0" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 10, false, 0,
                                                 100, 00, "", false, false, false, 0, false, false));

            //
            // Set speed to 120 km/h (a few bench test seconds later)
            //
            BenchTestSteps.Add(new BenchTestStep("KmPerHForS", new[] { "120", "10" }, 6,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "120" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 10, false, 0,
                                                 125, 00, "", false, false, false, 0, false, false));

            // Second pair of this run: the KmPerHForS step above sends 120 and this one returns to
            // 0, with display {"120","10","0","10"}. Both share 125 in the nineteenth argument; in
            // this first run that value rises 100, 125, 140, 160, 180 from pair to pair even where
            // the speed repeats, as the next pair shows.
            BenchTestSteps.Add(new BenchTestStep("KmForSec2", new[] { "120", "10", "0", "10" }, 6,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "0" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 10, false, 0,
                                                 125, 00, "", false, false, false, 0, false, false));

            // Sends 120 again, differing from the pair above only in the nineteenth argument, 140
            // instead of 125. In every speed step the first value of the display array repeats the
            // command value, here "120" and "120", so a speed edit has to change both arrays.
            BenchTestSteps.Add(new BenchTestStep("KmPerHForS", new[] { "120", "10" }, 6,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "120" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 10, false, 0,
                                                 140, 00, "", false, false, false, 0, false, false));

            // Drops this pair back to 0; every pair in the first run ends with a KmForSec2 step
            // whose command is "0", so the simulated vehicle is stationary between rises.
            BenchTestSteps.Add(new BenchTestStep("KmForSec2", new[] { "120", "10", "0", "10" }, 6,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "0" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 10, false, 0,
                                                 140, 00, "", false, false, false, 0, false, false));

            // Rises to 140 with nineteenth argument 160, one step above the speed itself; in this
            // first run the nineteenth argument is always higher than the pair's speed, for
            // example 100 against 90 and 180 against 160.
            BenchTestSteps.Add(new BenchTestStep("KmPerHForS", new[] { "140", "10" }, 6,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "140" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 10, false, 0,
                                                 160, 00, "", false, false, false, 0, false, false));

            // Returns to 0 after the 140 rise; display {"140","10","0","10"} follows the same
            // append rule as the earlier KmForSec2 steps.
            BenchTestSteps.Add(new BenchTestStep("KmForSec2", new[] { "140", "10", "0", "10" }, 6,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "0" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 10, false, 0,
                                                 160, 00, "", false, false, false, 0, false, false));

            // Last and highest rise of the first run, 160, with nineteenth argument 180.
            BenchTestSteps.Add(new BenchTestStep("KmPerHForS", new[] { "160", "10" }, 6,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "160" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 10, false, 0,
                                                 180, 00, "", false, false, false, 0, false, false));

            // Final drop to 0 of the first run. The step after it checks the reading with the same
            // argument, 1324, that the earlier clear used, so any speed step inserted between them
            // falls inside that check.
            BenchTestSteps.Add(new BenchTestStep("KmForSec2", new[] { "160", "10", "0", "10" }, 6,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "0" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 10, false, 0,
                                                 180, 00, "", false, false, false, 0, false, false));

            //
            // bench Test stationary vehicle (End)
            //
            BenchTestSteps.Add(new BenchTestStep("", null, 0,
                                                 EnumBenchTestCommand.CheckCurrentKmTravelledReading, new[] { "1324" }, 0.0, 0,
                                                 false, 0, 00, 00, 1, 0.0, false, false, 000, false, 00, 00,
                                                 00, "", false, false, false, 0, false, false));
            // Plain prompt with eighth argument false. Its name is shared by the save-and-print
            // step, both clear steps with 1324 and this wait, so the name does not decide the
            // command; the fourth argument does.
            BenchTestSteps.Add(new BenchTestStep("FitTestChartsAndCloseDrawerCheck", null, 0,
                                                 EnumBenchTestCommand.WaitForUserInput, null, 0.0, 0,
                                                 false, 0, 00, 00, 1, 0.0, false, false, 0, false, 0, 00,
                                                 00, "", false, false, false, 0, false, false));
            //
            // Bench test at speeds 120 km (01.50 - 01.56)
            //
            // Work mode not to be set to "OK" till first print out appears and the print out
            // is then closed (at which point time is started on the tacho). Start clock paused
            // by having a time with no speed or wheel speed for 60 bench test seconds.
            //
            BenchTestSteps.Add(new BenchTestStep("OpenDrawerAndVerifyClockToChart",
                                                 new[] { "00:01", "5" }, 7,
                                                 EnumBenchTestCommand.WaitForUserInput, null, 0.0, 0, true,
                                                 0, 00, 1, 1, 0.0, false, false, 0, false, 0, 0, 0, "", false,
                                                 false, false, 0, false, false));

            // Follows the OpenDrawerAndVerifyClockToChart prompt. It is the only step with 1.0 in
            // the sixth argument, and like the other operator prompts it sets the eighth argument
            // true and 1 in the eleventh; its third argument is 8, the highest in the method.
            BenchTestSteps.Add(new BenchTestStep("CloseDrawer", null, 8,
                                                 EnumBenchTestCommand.WaitForUserInput, null,
                                                 1.0, 0, true, 0, 00, 1, 1, 0.0, false, false, 0, false, 0,
                                                 00, 00, "", false, false, false, 0, false, false));

            // Clears the reading with 1324 again, the value used for the clear and check of the
            // first run, just before the second speed run starts. The next step to touch the
            // reading is the clear with 2400 after the last block.
            BenchTestSteps.Add(new BenchTestStep("FitTestChartsAndCloseDrawerCheck", null, 0,
                                                 EnumBenchTestCommand.ClearCurrentKmTravelledReading, new[] { "1324" },
                                                 0.0, 0, false, 0, 00, 00, 1, 0.0, false, false, 0, false, 0,
                                                 00, 00, "", false, false, false, 0, false, false));

            // Opens the second speed run by sending 0 with pair {"0","120"}. It is the only step
            // whose seventeenth argument is true, and its nineteenth argument is 0 rather than a
            // block value. From here the second value of each pair and the sixteenth argument are
            // both 120, where the first run used 10 for both.
            BenchTestSteps.Add(new BenchTestStep("KmPerHForS", new[] { "0", "120" }, 1,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "0" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, true, 0, 00,
                                                 00, "", false, false, false, 0, false, false));

            //
            // Set speed to 30 K/h
            //
            BenchTestSteps.Add(new BenchTestStep("KmForSec2", new[] { "0", "120", "30", "120" }, 1,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "30" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0,
                                                 100, 00, "", false, false, false, 0, false, false));

            // Extends the KmForSec2 step above by a third pair: {"0","120","30","120"} becomes
            // {"0","120","30","120","60","120"}, and the command array holds just "60".
            // KmPerHForS, KmForSec2 and KmForSec3 steps form triples sharing a third argument: 1
            // here, 2 and 3 for the next two triples.
            BenchTestSteps.Add(new BenchTestStep("KmForSec3",
                                                 new[] { "0", "120", "30", "120", "60", "120" }, 1,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "60" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0,
                                                 100, 00, "", false, false, false, 0, false, false));
            //
            // Set speed to 90 K/h
            //
            BenchTestSteps.Add(new BenchTestStep("KmPerHForS", new[] { "90", "120" }, 2,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "90" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0,
                                                 100, 00, "", false, false, false, 0, false, false));

            // Middle triple of the first block goes 90, 100, 90; this step carries the peak,
            // giving display {"90","120","100","120"} and command "100".
            BenchTestSteps.Add(new BenchTestStep("KmForSec2", new[] { "90", "120", "100", "120" }, 2,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "100" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0,
                                                 100, 00, "", false, false, false, 0, false, false));

            // Third pair returns to 90, so the display array ends {"100","120","90","120"}: a
            // value may repeat within the array since each pair is simply appended.
            BenchTestSteps.Add(new BenchTestStep("KmForSec3",
                                                 new[] { "90", "120", "100", "120", "90", "120" }, 2,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "90" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0,
                                                 100, 00, "", false, false, false, 0, false, false));

            // Third triple of the block starts at 60 with third argument 3 and a fresh one-pair
            // display array; the earlier pairs are not carried over from triple to triple.
            BenchTestSteps.Add(new BenchTestStep("KmPerHForS", new[] { "60", "120" }, 3,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "60" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0,
                                                 100, 00, "", false, false, false, 0, false, false));

            // Falls to 30, display {"60","120","30","120"}.
            BenchTestSteps.Add(new BenchTestStep("KmForSec2", new[] { "60", "120", "30", "120" }, 3,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "30" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0,
                                                 100, 00, "", false, false, false, 0, false, false));

            // Closes the first block at 90. Only the step ending a block sets the twenty-sixth
            // argument true, here and at the third-argument-3 KmForSec3 of each later block. The
            // nineteenth argument, 100 across this block, equals its highest speed, the 100 sent
            // two triples back.
            BenchTestSteps.Add(new BenchTestStep("KmForSec3", new[] { "60", "120", "30", "120", "90", "120" }, 3,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "90" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0, 100,
                                                 0, "", false, false, false, 0, true, false));
            //
            // Set speed to 120 K/h
            //
            BenchTestSteps.Add(new BenchTestStep("KmForSec2", new[] { "0", "120", "40", "120" }, 1,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "40" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0,
                                                 125, 00, "", false, false, false, 0, false, false));

            // Block two opens with KmForSec2 at 40 instead of a KmPerHForS step, so its first
            // triple has two steps and its display array starts from {"0","120"}; this step
            // appends 80. Every step in the block carries 125 in the nineteenth argument.
            BenchTestSteps.Add(new BenchTestStep("KmForSec3", new[] { "0", "120", "40", "120", "80", "120" }, 1,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "80" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0,
                                                 125, 00, "", false, false, false, 0, false, false));

            // Middle triple of block two, 120, 125, 120, starts here with third argument 2.
            BenchTestSteps.Add(new BenchTestStep("KmPerHForS", new[] { "120", "120" }, 2,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "120" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0,
                                                 125, 00, "", false, false, false, 0, false, false));

            // Sends 125, the peak of the block and equal to its nineteenth argument, as in every
            // block of this run.
            BenchTestSteps.Add(new BenchTestStep("KmForSec2", new[] { "120", "120", "125", "120" }, 2,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "125" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0,
                                                 125, 00, "", false, false, false, 0, false, false));

            // Back to 120; display {"120","120","125","120","120","120"} holds the whole triple.
            BenchTestSteps.Add(new BenchTestStep("KmForSec3", new[] { "120", "120", "125", "120", "120", "120" }, 2,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "120" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0,
                                                 125, 00, "", false, false, false, 0, false, false));

            // Third triple starts at 80 with third argument 3.
            BenchTestSteps.Add(new BenchTestStep("KmPerHForS", new[] { "80", "120" }, 3,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "80" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0,
                                                 125, 00, "", false, false, false, 0, false, false));

            // Falls to 40, display {"80","120","40","120"}.
            BenchTestSteps.Add(new BenchTestStep("KmForSec2", new[] { "80", "120", "40", "120" }, 3,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "40" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0,
                                                 125, 00, "", false, false, false, 0, false, false));

            // Closes block two at 120 and sets the twenty-sixth argument true. The step after it
            // begins block three with no speed step to 0 in between.
            BenchTestSteps.Add(new BenchTestStep("KmForSec3", new[] { "80", "120", "40", "120", "120", "120" }, 3,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "120" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0,
                                                 125, 00, "", false, false, false, 0, true, false));

            // Block three repeats block two's speeds except the peak, 140 instead of 125, and
            // carries 140 in the nineteenth argument; it also opens at 40 after {"0","120"}.
            BenchTestSteps.Add(new BenchTestStep("KmForSec2", new[] { "0", "120", "40", "120" }, 1,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "40" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0,
                                                 140, 00, "", false, false, false, 0, false, false));

            // Rises to 80, completing the two-step opening triple.
            BenchTestSteps.Add(new BenchTestStep("KmForSec3", new[] { "0", "120", "40", "120", "80", "120" }, 1,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "80" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0,
                                                 140, 00, "", false, false, false, 0, false, false));

            // Middle triple starts at 120, third argument 2.
            BenchTestSteps.Add(new BenchTestStep("KmPerHForS", new[] { "120", "120" }, 2,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "120" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0,
                                                 140, 00, "", false, false, false, 0, false, false));

            // Peak of block three, 140.
            BenchTestSteps.Add(new BenchTestStep("KmForSec2", new[] { "120", "120", "140", "120" }, 2,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "140" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0,
                                                 140, 00, "", false, false, false, 0, false, false));

            // Back to 120 to close the middle triple.
            BenchTestSteps.Add(new BenchTestStep("KmForSec3", new[] { "120", "120", "140", "120", "120", "120" }, 2,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "120" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0,
                                                 140, 00, "", false, false, false, 0, false, false));

            // Third triple starts at 80.
            BenchTestSteps.Add(new BenchTestStep("KmPerHForS", new[] { "80", "120" }, 3,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "80" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0,
                                                 140, 00, "", false, false, false, 0, false, false));

            // Falls to 40.
            BenchTestSteps.Add(new BenchTestStep("KmForSec2", new[] { "80", "120", "40", "120" }, 3,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "40" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0,
                                                 140, 00, "", false, false, false, 0, false, false));

            // Closes block three at 120, twenty-sixth argument true.
            BenchTestSteps.Add(new BenchTestStep("KmForSec3", new[] { "80", "120", "40", "120", "120", "120" }, 3,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "120" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0,
                                                 140, 00, "", false, false, false, 0, true, false));

            // Block four opens at 60 after {"0","120"}, with 160 in the nineteenth argument.
            BenchTestSteps.Add(new BenchTestStep("KmForSec2", new[] { "0", "120", "60", "120" }, 1,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "60" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0,
                                                 160, 00, "", false, false, false, 0, false, false));

            // Rises to 100, completing the opening triple.
            BenchTestSteps.Add(new BenchTestStep("KmForSec3", new[] { "0", "120", "60", "120", "100", "120" }, 1,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "100" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0,
                                                 160, 00, "", false, false, false, 0, false, false));

            // Middle triple starts at 140.
            BenchTestSteps.Add(new BenchTestStep("KmPerHForS", new[] { "140", "120" }, 2,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "140" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0,
                                                 160, 00, "", false, false, false, 0, false, false));

            // Peak of block four, 160.
            BenchTestSteps.Add(new BenchTestStep("KmForSec2", new[] { "140", "120", "160", "120" }, 2,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "160" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0,
                                                 160, 00, "", false, false, false, 0, false, false));

            // Back to 140 to close the middle triple.
            BenchTestSteps.Add(new BenchTestStep("KmForSec3", new[] { "140", "120", "160", "120", "140", "120" }, 2,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "140" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0,
                                                 160, 00, "", false, false, false, 0, false, false));

            // Third triple starts at 100.
            BenchTestSteps.Add(new BenchTestStep("KmPerHForS", new[] { "100", "120" }, 3,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "100" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0,
                                                 160, 00, "", false, false, false, 0, false, false));

            // Falls to 60, display {"100","120","60","120"}.
            BenchTestSteps.Add(new BenchTestStep("KmForSec2", new[] { "100", "120", "60", "120" }, 3,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "60" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0,
                                                 160, 00, "", false, false, false, 0, false, false));

            // Closes block four at 140, twenty-sixth argument true.
            BenchTestSteps.Add(new BenchTestStep("KmForSec3", new[] { "100", "120", "60", "120", "140", "120" }, 3,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "140" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0,
                                                 160, 00, "", false, false, false, 0, true, false));

            // Last block opens at 40 with 180 in the nineteenth argument.
            BenchTestSteps.Add(new BenchTestStep("KmForSec2", new[] { "0", "120", "40", "120" }, 1,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "40" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0,
                                                 180, 00, "", false, false, false, 0, false, false));

            // Jumps to 100, not 80 as in blocks two and three.
            BenchTestSteps.Add(new BenchTestStep("KmForSec3", new[] { "0", "120", "40", "120", "100", "120" }, 1,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "100" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0,
                                                 180, 00, "", false, false, false, 0, false, false));

            // Middle triple starts at 160.
            BenchTestSteps.Add(new BenchTestStep("KmPerHForS", new[] { "160", "120" }, 2,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "160" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0,
                                                 180, 00, "", false, false, false, 0, false, false));

            // Sends 180, the highest speed anywhere in this method.
            BenchTestSteps.Add(new BenchTestStep("KmForSec2", new[] { "160", "120", "180", "120" }, 2,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "180" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0,
                                                 180, 00, "", false, false, false, 0, false, false));

            // Back to 160 to close the middle triple.
            BenchTestSteps.Add(new BenchTestStep("KmForSec3", new[] { "160", "120", "180", "120", "160", "120" }, 2,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "160" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0,
                                                 180, 00, "", false, false, false, 0, false, false));

            // Third triple starts at 100.
            BenchTestSteps.Add(new BenchTestStep("KmPerHForS", new[] { "100", "120" }, 3,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "100" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0,
                                                 180, 00, "", false, false, false, 0, false, false));

            // Unlike the earlier blocks, this third triple rises after its start: 100, 140, then
            // 160.
            BenchTestSteps.Add(new BenchTestStep("KmForSec2", new[] { "100", "120", "140", "120" }, 3,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "140" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0,
                                                 180, 00, "", false, false, false, 0, false, false));

            // Closes the last block at 160 and sets the twenty-sixth argument true for the fifth
            // and final time.
            BenchTestSteps.Add(new BenchTestStep("KmForSec3", new[] { "100", "120", "140", "120", "160", "120" }, 3,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "160" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0,
                                                 180, 00, "", false, false, false, 0, true, false));

            // Brings speed back to 0 after the last block with the same display array,
            // {"0","120"}, and nineteenth argument 0 as the step that opened this run, but with
            // third argument 4 and seventeenth argument false.
            BenchTestSteps.Add(new BenchTestStep("KmPerHForS", new[] { "0", "120" }, 4,
                                                 EnumBenchTestCommand.BenchTestSetSpeed, new[] { "0" }, 0.0,
                                                 0, false, 0, 00, 00, 1, 0.0, false, false, 120, false, 0,
                                                 00, 00, "", false, false, false, 0, false, false));
            //
            // Print out after 120 K/h work mode set to "OK" after close drawer and time started.
            // Bench test printout shows speed peak of 180 km/h, speed average of 120 km/h,
            // wheel speed average of 120. Both within 1% so bench test passes. (with VR32).
            // Workshop is a VR32
            //
            BenchTestSteps.Add(new BenchTestStep("", null, 0,
                                                 EnumBenchTestCommand.WaitForUserInput,
                                                 null, 0.0, 0, false, 0, 00, 00, 1, 0.0, false, false, 00,
                                                 false, 00, 00, 00, "", false, false, false, 0, false,
                                                 false));
            // Printer wait with 5 in the sixteenth argument, after a nameless WaitForUserInput;
            // the later printer wait uses 120 in the same position.
            BenchTestSteps.Add(new BenchTestStep("", null, 0,
                                                 EnumBenchTestCommand.OptionallyWaitUntilPrinterStopped,
                                                 null, 0.0, 0, false, 0, 00, 00, 1, 0.0, false, false, 05,
                                                 false, 00, 00, 00, "", false, false, false, 0, false,
                                                 false));

            // Clears the reading with 2400, a value used by no other step, once the printer wait
            // has passed.
            BenchTestSteps.Add(new BenchTestStep("", null, 0,
                                                 EnumBenchTestCommand.ClearCurrentKmTravelledReading, new[] { "2400" },
                                                 0.0, 0, false, 0, 00, 00, 1, 0.0, false, false, 0, false, 00, 00, 00,
                                                 "", false, false, false, 0, false, false));
            //
            // Bench test conditions summary
            //
            BenchTestSteps.Add(new BenchTestStep("SettingDriverCrewDutyModesForS",
                                                 new[]
                                                     {
                                                         Utils.Translate("Work"), Utils.Translate("Work"), "120"
                                                     }, 5, EnumBenchTestCommand.DriverOrCrewModeTo,
                                                 new[] { "Both", "Work" }, 0.0, 0, false, 0, 00, 00, 1, 0.0,
                                                 false, false, 0, false, 00, 00, 0, "", false, false, false,
                                                 0, false, false));
            // Pairs with the Work mode step above as the Rest pair did earlier: same name, arrays
            // and third argument 5, but RemoveCard with the eighth argument true. Both display
            // arrays carry a third element, 120, which the Rest pair's arrays lack.
            BenchTestSteps.Add(new BenchTestStep("SettingDriverCrewDutyModesForS",
                                                 new[]
                                                     {
                                                         Utils.Translate("Work"), Utils.Translate("Work"), "120"
                                                     }, 5, EnumBenchTestCommand.RemoveCard,
                                                 new[] { "Both", "Work" }, 0.0, 0, true, 0, 00, 00, 1, 0.0,
                                                 false, false, 0, false, 00, 00, 00, "", false, false, false,
                                                 0, false, false));

            // Second printer wait, with 120 in the sixteenth argument against 5 in the first.
            BenchTestSteps.Add(new BenchTestStep("", null, 0,
                                                 EnumBenchTestCommand.OptionallyWaitUntilPrinterStopped,
                                                 null, 0.0, 0, false, 0, 00, 00, 1, 0.0, false, false, 120,
                                                 false, 00, 00, 00, "", false, false, false, 0, false,
                                                 false));

            // Operator prompt with third argument 6, eighth argument true and 1 in the eleventh,
            // the same settings as the other drawer prompts.
            BenchTestSteps.Add(new BenchTestStep("OpenDrawerAndCompareChartWithThe",
                                                 null, 6, EnumBenchTestCommand.WaitForUserInput, null, 0.0,
                                                 0, true, 0, 00, 1, 1, 0.0, false, false, 00, false, 00, 00,
                                                 00, "", false, false, false, 0, false, false));

            // Summary print, the last step added, so any step meant to run before the summary goes
            // above it.
            BenchTestSteps.Add(new BenchTestStep("", null, 0,
                                                 EnumBenchTestCommand.PrintTestResultsSummary, null, 0.0, 0,
                                                 false, 0, 00, 00, 1, 0.0, false, false, 00, false, 00, 00,
                                                 00, "", false, false, false, 0, false, false));

            // Hands the filled list to the caller; this method keeps no reference to it.
            return BenchTestSteps;
        }
    }
}
