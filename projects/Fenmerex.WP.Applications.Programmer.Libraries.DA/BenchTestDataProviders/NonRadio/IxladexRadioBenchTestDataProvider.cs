/*
 * Builds a fixed, ordered list of bench-test steps for one tachograph check sequence. Each
 * BenchTestStep pairs a text key, an optional value array and a step number with an
 * EnumBenchTestCommand and its arguments. GetTestSteps creates a new list on each call, appends
 * the steps one after another and returns it, so the order of the Add calls is the order of the
 * returned list. The sequence covers setup and operator prompts, an odometer and distance part,
 * speed checks at several fixed speeds, and a timed pass through three duty modes. No state is
 * kept between calls.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources;


namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders.NonRadio
{
    /// <summary>
    /// Overrides only GetTestSteps from BenchTestDataProviderBase; any other behaviour of a
    /// provider comes from the base class.
    /// </summary>
    public class IxladexRadioBenchTestDataProvider : BenchTestDataProviderBase
    {
        /// <summary>
        /// Returns a newly built list on every call, so a caller may add, remove or reorder entries
        /// in the result without affecting the list returned by a later call.
        /// </summary>
        public override List<IBenchTestStep> GetTestSteps(int benchTestType)
        {
            // Grows by one entry per Add; insertion order is the step order the caller receives,
            // so moving an Add moves that step within the sequence.
            var steps = new List<IBenchTestStep>();

            // Every step in this list with an empty text key also has 0 as its step number, and
            // every step with a key has a non-zero number. These first two steps issue only a
            // command, with a null value array and no further arguments.
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.CheckTachographSettingsUnrestricted));
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.BeginSettingSpeedSpeedAndSetSpeedOffThreshold));
            // This prompt and the next few pass true and a final 1 in the same trailing positions.
            // The motion-detected card prompt further down uses the same trailing arguments as the
            // plain prompts.
            steps.Add(new BenchTestStep("CheckTachographSettingsConnectDriveLeadSwitch", null, 2, EnumBenchTestCommand.OperatorPrompt, null, 0, 0, true, 0, 0, 1));
            // The time is passed as the single string "00:00" in the argument array, not as a
            // number.
            steps.Add(new BenchTestStep("WPSettingTimeTo0", null, 3, EnumBenchTestCommand.SetSpeedSetTimeToGivenTime, new string[] { "00:00" }));
            steps.Add(new BenchTestStep("WPIxladexTestTheWatchOfTheTachograph", null, 4, EnumBenchTestCommand.OperatorPrompt, null, 0, 0, true, 0, 0, 1));
            steps.Add(new BenchTestStep("WPIxladexCheckTheLighting", null, 5, EnumBenchTestCommand.OperatorPrompt, null, 0, 0, true, 0, 0, 1));
            steps.Add(new BenchTestStep("WPIxladexInsertTheDiscsCloseAndCheck", null, 6, EnumBenchTestCommand.OperatorPromptMotionDetectedQuarirexCard, null, 0, 0, true, 0, 0, 1));
            // Passes the two string arguments "D01" and "1". It sits between the disc-insertion
            // prompt and the semi-automatic prompt, so it runs after the discs step and before
            // that section starts.
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.DigitalPrinterSetPrintThreshold, new string[] { "D01", "1" }));
            steps.Add(new BenchTestStep("WPIxladexTestSemiAutomatic", null, 7, EnumBenchTestCommand.OperatorPrompt, null, 0, 0, true, 0, 0, 1));
            // Starts the high-speed monitor ahead of the first speed check. It passes false where
            // the prompts above pass true, and true in the seventeenth position, the same place
            // the speed-test prompt later uses.
            steps.Add(new BenchTestStep("WPIxladexTestZeroSixtyZero", null, 1, EnumBenchTestCommand.SetSpeedStartHighSpeedMonitor, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true));
            // First speed block. The double value 57 appears three times: in the value array,
            // after the @ActualValueText@ token in the argument array, and as the numeric
            // argument. The next step uses 60 as its reference, so the entered speed is 3 below
            // it. Every later speed block repeats its speed in the same three places.
            steps.Add(new BenchTestStep("", new string[2] { "57", "57" }, 0, EnumBenchTestCommand.KeyboardEntryOfDoubleValue, new string[2] { "@ActualValueText@", "57" }, 57, 0, false, 0, 0, 1));
            // Error-percentage step against the 60 reference; the value array holds the
            // @ActualValueText@ token and then "60". The arguments true, 1, 2, 3 recur unchanged
            // on every error-percentage step here. This one passes false as its last boolean,
            // while all later blocks pass true.
            steps.Add(new BenchTestStep("SpeedKmPerHPointerToKmPerH", new string[2] { "@ActualValueText@", "60" }, 2, EnumBenchTestCommand.SetSpeedSpeedErrorPercentage, null, 0, 0, true, 1, 2, 3, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
            // The two decimal entries after an error-percentage step work as a pair. Here they are
            // {"-2","1"} with -1 in the eighteenth position, then {"-3","-1"} with -2. In every
            // block from 37 on, both shift down by one: {"-3","1"} with -2, then {"-4","-1"} with
            // -3.
            steps.Add(new BenchTestStep("", new string[2] { "@ActualValueText@", "60" }, 0, EnumBenchTestCommand.KeyboardDecimalEntry, new string[2] { "-2", "1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -1, 0, 0, "", false, false, false, 0, false, false));
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.KeyboardDecimalEntry, new string[2] { "-3", "-1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -2, 0, 0, ""));
            // Accelerates to "0" with 120 in the sixteenth position. The keyed values "0" and
            // "120" use the same text key as the two steps that close this part.
            steps.Add(new BenchTestStep("SpeedKmPerHForS", new string[2] { "0", "120" }, 3, EnumBenchTestCommand.SetSpeedAccelerateToGivenSpeed, new string[1] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 0, 0, ""));
            // ResetDisplay followed by SetSpeedCheckReadyToStop. This pair closes this part, and
            // ready-to-stop alone follows each acceleration in the speed section.
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.ResetDisplay));
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SetSpeedCheckReadyToStop));
            // Odometer part: a prompt, then an integer entry whose value array holds only the
            // @ActualValueText@ token.
            steps.Add(new BenchTestStep("WPIxladexTestOdometer", null, 5, EnumBenchTestCommand.OperatorPrompt));
            steps.Add(new BenchTestStep("ReadingOdometerKm", new string[] { "@ActualValueText@" }, 6, EnumBenchTestCommand.KeyboardIntegerEntry));
            // Passes 1 in the sixteenth position. That is where the two accelerations below pass
            // 28 and 5, for targets "125" and "20", and where the activity section passes 120.
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.DisplayDuration, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 1));
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SetSpeedAccelerateToGivenSpeed, new string[1] { "125" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 28));
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SetSpeedAccelerateToGivenSpeed, new string[1] { "20" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5));
            // Closes the odometer run with the end-of-test integer entry. It passes 10 in the
            // twelfth position, where the surrounding longer calls pass 1.
            steps.Add(new BenchTestStep("ReadingOdometerKm", new string[1] { "@ActualValueText@" }, 7, EnumBenchTestCommand.KeyboardIntegerEntryEndOfTest, null, 0, 0, false, 0, 0, 0, 10));
            // Passes 1000 in the sixth position, the same 10 as the entry before it, and then 1.
            // Its text key takes only the @ActualValueText@ token as its value.
            steps.Add(new BenchTestStep("DistanceTravelledEqualsKm", new string[1] { "@ActualValueText@" }, 8, EnumBenchTestCommand.CalculateDistanceTravelled, null, 1000, 0, false, 0, 0, 0, 10, 1));
            steps.Add(new BenchTestStep("SpeedKmPerHForS", new string[2] { "0", "120" }, 9, EnumBenchTestCommand.SetSpeedAccelerateToGivenSpeed, new string[1] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120));
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.ResetDisplay));
            // Uses the same key, values and step number 9 as the acceleration two steps earlier,
            // but as an operator prompt. It ends the first part before the speed test begins.
            steps.Add(new BenchTestStep("SpeedKmPerHForS", new string[2] { "0", "120" }, 9, EnumBenchTestCommand.OperatorPrompt, null, 0, 0, true, 0, 0, 1));

            // Speed-test section. Like the high-speed monitor step, its prompt passes true in the
            // seventeenth position.
            steps.Add(new BenchTestStep("WPIxladexSpeedTest", null, 1, EnumBenchTestCommand.OperatorPrompt, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true, 0, 0, 0, ""));
            // The value "37" shown here matches the first target speed below.
            steps.Add(new BenchTestStep("WPIxladexStartSpeedOf", new string[1] { "37" }, 3, EnumBenchTestCommand.OperatorPrompt, null, 0, 0, true, 0, 0, 1));
            // Each speed block has the same shape. It accelerates to the target with 125 in the
            // sixteenth position, checks ready to stop, enters the reading as a double, confirms
            // the speed region with "-1", runs the error-percentage step against a reference, then
            // does the two decimal entries. In order, the targets and references are 37/40, 77/80,
            // 97/100, 122/125, 137/140, 177/180, 103/100 and 63/60.
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SetSpeedAccelerateToGivenSpeed, new string[1] { "37" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 125, false, 0, 0, 0, "", true, false, false, 0, false, false));
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SetSpeedCheckReadyToStop));
            // Repeats 37 in the value array, the argument array and the numeric argument, as in
            // the 57 block.
            steps.Add(new BenchTestStep("", new string[2] { "37", "37" }, 0, EnumBenchTestCommand.KeyboardEntryOfDoubleValue, new string[2] { "@ActualValueText@", "37" }, 37, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));

            // Each ConfirmSpeedRegionM step's number is one above that of the error-percentage
            // step after it: 6/5, 8/7, 10/9 four times, 12/11 and 14/13.
            steps.Add(new BenchTestStep("SpeedKmPerHForS", new string[2] { "@ActualValueText@", "120" }, 6, EnumBenchTestCommand.ConfirmSpeedRegionM, new string[1] { "-1" }, 0, 0, false));
            // Against the 40 reference, entered 3 above the 37 target. From here on the last
            // boolean is true.
            steps.Add(new BenchTestStep("SpeedKmPerHPointerToKmPerH", new string[2] { "@ActualValueText@", "40" }, 5, EnumBenchTestCommand.SetSpeedSpeedErrorPercentage, null, 0, 0, true, 1, 2, 3, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, true));
            // The shifted decimal pair described at the first block: {"-3","1"} with -2, then
            // {"-4","-1"} with -3.
            steps.Add(new BenchTestStep("", new string[2] { "@ActualValueText@", "40" }, 0, EnumBenchTestCommand.KeyboardDecimalEntry, new string[2] { "-3", "1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -2, 0, 0, ""));
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.KeyboardDecimalEntry, new string[2] { "-4", "-1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -3, 0, 0, ""));
            // Low-spec boundary steps carry labels T03 to T07. They follow the blocks with
            // references 40, 80, 180, 100 (target 103) and 60 (target 63). The 100, 125 and 140
            // blocks reached from 97, 122 and 137 end without one.
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SetSpeedSpeedErrorPercentageLowSpecBoundary, new string[] { "T03" }));

            // From this block on, the acceleration passes true in the eighth position, where the
            // 37 block passed false. The 77 entry then omits the trailing arguments that the 37
            // entry spelled out.
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SetSpeedAccelerateToGivenSpeed, new string[1] { "77" }, 0, 0, true, 0, 0, 0, 1, 0, false, false, 125, false, 0, 0, 0, "", true));
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SetSpeedCheckReadyToStop));
            steps.Add(new BenchTestStep("", new string[2] { "77", "77" }, 0, EnumBenchTestCommand.KeyboardEntryOfDoubleValue, new string[2] { "@ActualValueText@", "77" }, 77));
            steps.Add(new BenchTestStep("SpeedKmPerHForS", new string[2] { "@ActualValueText@", "120" }, 8, EnumBenchTestCommand.ConfirmSpeedRegionM, new string[1] { "-1" }));
            steps.Add(new BenchTestStep("SpeedKmPerHPointerToKmPerH", new string[2] { "@ActualValueText@", "80" }, 7, EnumBenchTestCommand.SetSpeedSpeedErrorPercentage, null, 0, 0, true, 1, 2, 3, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, true));
            steps.Add(new BenchTestStep("", new string[2] { "@ActualValueText@", "80" }, 0, EnumBenchTestCommand.KeyboardDecimalEntry, new string[2] { "-3", "1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -2, 0, 0, ""));
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.KeyboardDecimalEntry, new string[2] { "-4", "-1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -3, 0, 0, ""));
            // Labelled T04; it follows the 80 reference block.
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SetSpeedSpeedErrorPercentageLowSpecBoundary, new string[] { "T04" }));

            // In the 97, 122, 137 and 177 blocks, every step also passes the block's reference
            // (100, 125, 140 or 180) in the nineteenth position. The other blocks leave that
            // position at 0.
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SetSpeedAccelerateToGivenSpeed, new string[1] { "97" }, 0, 0, true, 0, 0, 0, 1, 0, false, false, 125, false, 0, 100, 0, "", true));
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SetSpeedCheckReadyToStop, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 100));
            steps.Add(new BenchTestStep("", new string[2] { "97", "97" }, 0, EnumBenchTestCommand.KeyboardEntryOfDoubleValue, new string[2] { "@ActualValueText@", "97" }, 97, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 100));
            steps.Add(new BenchTestStep("SpeedKmPerHForS", new string[2] { "@ActualValueText@", "120" }, 10, EnumBenchTestCommand.ConfirmSpeedRegionM, new string[1] { "-1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 100));
            steps.Add(new BenchTestStep("SpeedKmPerHPointerToKmPerH", new string[2] { "@ActualValueText@", "100" }, 9, EnumBenchTestCommand.SetSpeedSpeedErrorPercentage, null, 0, 0, true, 1, 2, 3, 1, 0, false, false, 0, false, 0, 100, 0, "", false, false, false, 0, false, true));
            steps.Add(new BenchTestStep("", new string[2] { "@ActualValueText@", "100" }, 0, EnumBenchTestCommand.KeyboardDecimalEntry, new string[2] { "-3", "1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -2, 100, 0, ""));
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.KeyboardDecimalEntry, new string[2] { "-4", "-1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -3, 100, 0, ""));

            // Target 122 against reference 125, with 125 also in the nineteenth position of each
            // step. The target is 3 below the reference, as in the blocks before it.
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SetSpeedAccelerateToGivenSpeed, new string[1] { "122" }, 0, 0, true, 0, 0, 0, 1, 0, false, false, 125, false, 0, 125, 0, "", true));
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SetSpeedCheckReadyToStop, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 125));
            steps.Add(new BenchTestStep("", new string[2] { "122", "122" }, 0, EnumBenchTestCommand.KeyboardEntryOfDoubleValue, new string[2] { "@ActualValueText@", "122" }, 122, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 125));
            steps.Add(new BenchTestStep("SpeedKmPerHForS", new string[2] { "@ActualValueText@", "120" }, 10, EnumBenchTestCommand.ConfirmSpeedRegionM, new string[1] { "-1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 125));
            steps.Add(new BenchTestStep("SpeedKmPerHPointerToKmPerH", new string[2] { "@ActualValueText@", "125" }, 9, EnumBenchTestCommand.SetSpeedSpeedErrorPercentage, null, 0, 0, true, 1, 2, 3, 1, 0, false, false, 0, false, 0, 125, 0, "", false, false, false, 0, false, true));
            steps.Add(new BenchTestStep("", new string[2] { "@ActualValueText@", "125" }, 0, EnumBenchTestCommand.KeyboardDecimalEntry, new string[2] { "-3", "1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -2, 125, 0, ""));
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.KeyboardDecimalEntry, new string[2] { "-4", "-1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -3, 125, 0, ""));

            // Target 137 against reference 140, with 140 repeated in the nineteenth position.
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SetSpeedAccelerateToGivenSpeed, new string[1] { "137" }, 0, 0, true, 0, 0, 0, 1, 0, false, false, 125, false, 0, 140, 0, "", true));
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SetSpeedCheckReadyToStop, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 140));
            steps.Add(new BenchTestStep("", new string[2] { "137", "137" }, 0, EnumBenchTestCommand.KeyboardEntryOfDoubleValue, new string[2] { "@ActualValueText@", "137" }, 137, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 140));
            steps.Add(new BenchTestStep("SpeedKmPerHForS", new string[2] { "@ActualValueText@", "120" }, 10, EnumBenchTestCommand.ConfirmSpeedRegionM, new string[1] { "-1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 140));
            steps.Add(new BenchTestStep("SpeedKmPerHPointerToKmPerH", new string[2] { "@ActualValueText@", "140" }, 9, EnumBenchTestCommand.SetSpeedSpeedErrorPercentage, null, 0, 0, true, 1, 2, 3, 1, 0, false, false, 0, false, 0, 140, 0, "", false, false, false, 0, false, true));
            steps.Add(new BenchTestStep("", new string[2] { "@ActualValueText@", "140" }, 0, EnumBenchTestCommand.KeyboardDecimalEntry, new string[2] { "-3", "1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -2, 140, 0, ""));
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.KeyboardDecimalEntry, new string[2] { "-4", "-1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -3, 140, 0, ""));

            // Target 177 against reference 180; this is the last block before the T05 boundary
            // step.
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SetSpeedAccelerateToGivenSpeed, new string[1] { "177" }, 0, 0, true, 0, 0, 0, 1, 0, false, false, 125, false, 0, 180, 0, "", true));
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SetSpeedCheckReadyToStop, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 180));
            steps.Add(new BenchTestStep("", new string[2] { "177", "177" }, 0, EnumBenchTestCommand.KeyboardEntryOfDoubleValue, new string[2] { "@ActualValueText@", "177" }, 177, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 180));
            steps.Add(new BenchTestStep("SpeedKmPerHForS", new string[2] { "@ActualValueText@", "120" }, 10, EnumBenchTestCommand.ConfirmSpeedRegionM, new string[1] { "-1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 180));
            steps.Add(new BenchTestStep("SpeedKmPerHPointerToKmPerH", new string[2] { "@ActualValueText@", "180" }, 9, EnumBenchTestCommand.SetSpeedSpeedErrorPercentage, null, 0, 0, true, 1, 2, 3, 1, 0, false, false, 0, false, 0, 180, 0, "", false, false, false, 0, false, true));
            steps.Add(new BenchTestStep("", new string[2] { "@ActualValueText@", "180" }, 0, EnumBenchTestCommand.KeyboardDecimalEntry, new string[2] { "-3", "1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -2, 180, 0, ""));
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.KeyboardDecimalEntry, new string[2] { "-4", "-1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -3, 180, 0, ""));
            // Labelled T05; it closes the run of blocks that began with 97.
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SetSpeedSpeedErrorPercentageLowSpecBoundary, new string[] { "T05" }));

            // The last two blocks reverse the offset: 103 against reference 100, and 63 against
            // 60, are each 3 above the reference. Their confirm and error-percentage step numbers
            // rise to 12/11 and 14/13.
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SetSpeedAccelerateToGivenSpeed, new string[1] { "103" }, 0, 0, true, 0, 0, 0, 1, 0, false, false, 125, false, 0, 0, 0, "", true));
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SetSpeedCheckReadyToStop));
            steps.Add(new BenchTestStep("", new string[2] { "103", "103" }, 0, EnumBenchTestCommand.KeyboardEntryOfDoubleValue, new string[2] { "@ActualValueText@", "103" }, 103));
            steps.Add(new BenchTestStep("SpeedKmPerHForS", new string[2] { "@ActualValueText@", "120" }, 12, EnumBenchTestCommand.ConfirmSpeedRegionM, new string[1] { "-1" }));
            steps.Add(new BenchTestStep("SpeedKmPerHPointerToKmPerH", new string[2] { "@ActualValueText@", "100" }, 11, EnumBenchTestCommand.SetSpeedSpeedErrorPercentage, null, 0, 0, true, 1, 2, 3, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, true));
            steps.Add(new BenchTestStep("", new string[2] { "@ActualValueText@", "100" }, 0, EnumBenchTestCommand.KeyboardDecimalEntry, new string[2] { "-3", "1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -2, 0, 0, ""));
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.KeyboardDecimalEntry, new string[2] { "-4", "-1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -3, 0, 0, ""));
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SetSpeedSpeedErrorPercentageLowSpecBoundary, new string[] { "T06" }));

            // Target 63 against reference 60. As with 103, the nineteenth position stays at 0.
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SetSpeedAccelerateToGivenSpeed, new string[1] { "63" }, 0, 0, true, 0, 0, 0, 1, 0, false, false, 125, false, 0, 0, 0, "", true));
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SetSpeedCheckReadyToStop));
            steps.Add(new BenchTestStep("", new string[2] { "63", "63" }, 0, EnumBenchTestCommand.KeyboardEntryOfDoubleValue, new string[2] { "@ActualValueText@", "63" }, 63));
            steps.Add(new BenchTestStep("SpeedKmPerHForS", new string[2] { "@ActualValueText@", "120" }, 14, EnumBenchTestCommand.ConfirmSpeedRegionM, new string[1] { "-1" }));
            steps.Add(new BenchTestStep("SpeedKmPerHPointerToKmPerH", new string[2] { "@ActualValueText@", "60" }, 13, EnumBenchTestCommand.SetSpeedSpeedErrorPercentage, null, 0, 0, true, 1, 2, 3, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, true));
            steps.Add(new BenchTestStep("", new string[2] { "@ActualValueText@", "60" }, 0, EnumBenchTestCommand.KeyboardDecimalEntry, new string[2] { "-3", "1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -2, 0, 0, ""));
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.KeyboardDecimalEntry, new string[2] { "-4", "-1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -3, 0, 0, ""));
            // Labelled T07; it is the last boundary step before the speed is brought down.
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SetSpeedSpeedErrorPercentageLowSpecBoundary, new string[] { "T07" }));

            // Accelerates to "0" with 1 in the sixteenth position. The ready-to-stop check then
            // runs before the activity section.
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SetSpeedAccelerateToGivenSpeed, new string[1] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 1));
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SetSpeedCheckReadyToStop));

            // Activity section prompt. It passes true in the seventeenth position, like the
            // speed-test prompt.
            steps.Add(new BenchTestStep("WPIxladexTestOfActivities", null, 1, EnumBenchTestCommand.OperatorPrompt, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true));
            // Utils.Translate runs while the list is built, so the translated mode names are
            // computed on each GetTestSteps call and stored in the step. The (string)null cast
            // selects the overload whose second parameter is a string.
            steps.Add(new BenchTestStep("SettingDriverCrewDutyModes", new string[] { Utils.Translate("Work", (string)null), Utils.Translate("Work", (string)null) }, 3, EnumBenchTestCommand.ShowDisplay, new string[2] { "Both", "Work" }));
            // Each mode runs as ShowDisplay, then DisplayDuration with "120" in its values and 120
            // in the sixteenth position, then ResetDisplay. Both of its argument arrays start with
            // "Both" and name the mode. Step numbers go 3, 5 and 7 for Work, Available and Rest.
            steps.Add(new BenchTestStep("ForSecs", new string[] { Utils.Translate("Work", (string)null), "120" }, 3, EnumBenchTestCommand.DisplayDuration, new string[2] { "Both", "Work" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120));
            // Resets the display before the next mode is shown.
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.ResetDisplay));
            // Same three-step pattern for Available, using step number 5.
            steps.Add(new BenchTestStep("SettingDriverCrewDutyModes", new string[] { Utils.Translate("Available", (string)null), Utils.Translate("Available", (string)null) }, 5, EnumBenchTestCommand.ShowDisplay, new string[2] { "Both", "Available" }));
            steps.Add(new BenchTestStep("ForSecs", new string[] { Utils.Translate("Available", (string)null), "120" }, 5, EnumBenchTestCommand.DisplayDuration, new string[2] { "Both", "Available" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120));
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.ResetDisplay));
            // Same pattern for Rest, using step number 7.
            steps.Add(new BenchTestStep("SettingDriverCrewDutyModes", new string[] { Utils.Translate("Rest", (string)null), Utils.Translate("Rest", (string)null) }, 7, EnumBenchTestCommand.ShowDisplay, new string[2] { "Both", "Rest" }));
            steps.Add(new BenchTestStep("ForSecs", new string[] { Utils.Translate("Rest", (string)null), "120" }, 7, EnumBenchTestCommand.DisplayDuration, new string[2] { "Both", "Rest" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120));
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.ResetDisplay));

            // Final prompt, step number 9, with no arguments beyond the command.
            steps.Add(new BenchTestStep("WPIxladexEndOfSemiAutomaticTest", null, 9, EnumBenchTestCommand.OperatorPrompt));

            // Returns the list to the caller, with the steps in the order they were added.
            return steps;
        }
    }
}
