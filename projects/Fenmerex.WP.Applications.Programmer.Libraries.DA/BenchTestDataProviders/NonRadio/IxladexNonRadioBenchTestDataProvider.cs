/*
 * Builds the fixed, ordered script of bench test steps for a non-radio Ixladex unit and returns it
 * as a list of BenchTestStep objects. The script runs in stages: a speed-scale part covering five
 * km/h points; an operator checklist with a wait step; a semi-automatic part with a 60 km/h
 * pointer check; odometer readings at 20 and 125 km/h; a speed test across the T03 to T07
 * GearPositionCommandIndex blocks; and a duty-mode activities part. Steps work together only
 * through their place in the list and through the values they pass. One shared value is the
 * "@ActualValueText@" token, which each SetActualValues step passes together with a number and
 * which the check steps right after it pass again.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders.NonRadio
{
    /// <summary>
    /// Adds nothing to BenchTestDataProviderBase except this override of GetTestSteps.
    /// </summary>
    public class IxladexNonRadioBenchTestDataProvider: BenchTestDataProviderBase
    {
        /// <summary>
        /// Builds a new list and new step objects on each call, so a caller can change the returned
        /// list without affecting later calls. Calls that pass fewer arguments leave the rest to
        /// whatever defaults or overloads the BenchTestStep constructor declares.
        /// </summary>
        public override List<IBenchTestStep> GetTestSteps(int benchTestType)
        {
            // The order in which steps are added is the order they have in the returned list.
            List<IBenchTestStep> steps = new List<IBenchTestStep>();

            // Heading text for the speed-scale part. The KmPerH steps after it list 100, 125, 140,
            // 160 and 180 and pass 3, 5, 7, 9 and 11 as the third argument.
            steps.Add(new BenchTestStep("SelectSpeedScale", null, 1, EnumBenchTestCommand.SetStringValue, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 1));

            steps.Add(new BenchTestStep("KmPerH", new[] {"100"}, 3, EnumBenchTestCommand.SetStringValue, null, 0, 0, false, 0, 0, 5, 1, 0, false, false, 0, false, 0, 0, 1));

            steps.Add(new BenchTestStep("KmPerH", new[] {"125"}, 5, EnumBenchTestCommand.SetStringValue, null, 0, 0, false, 0, 0, 5, 1, 0, false, false, 0, false, 0, 0, 1));

            steps.Add(new BenchTestStep("KmPerH", new[] {"140"}, 7, EnumBenchTestCommand.SetStringValue, null, 0, 0, false, 0, 0, 5, 1, 0, false, false, 0, false, 0, 0, 1));

            steps.Add(new BenchTestStep("KmPerH", new[] {"160"}, 9, EnumBenchTestCommand.SetStringValue, null, 0, 0, false, 0, 0, 5, 1, 0, false, false, 0, false, 0, 0, 1));

            // The last KmPerH step is the only one of the five that passes true as the eighth
            // argument; the other four pass false there.
            steps.Add(new BenchTestStep("KmPerH", new[] {"180"}, 11, EnumBenchTestCommand.SetStringValue, null, 0, 0, true, 0, 0, 5, 1, 0, false, false, 0, false, 0, 0, 1));

            // Loads the same five speeds as SetSpeedDataSet steps, passing 4, 3, 2 and 1 as the
            // eighteenth argument. For example, "100" is paired with 4 and "160" with 1.
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SetSpeedDataSet, new[] {"100"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 4));

            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SetSpeedDataSet, new[] {"125"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 3));

            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SetSpeedDataSet, new[] {"140"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 2));

            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SetSpeedDataSet, new[] {"160"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 1));

            // The "180" step passes only five arguments, so its eighteenth value comes from the
            // constructor's defaults and not from this list.
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SetSpeedDataSet, new[] {"180"}));

            // The SendSpeedData steps pass true as the seventeenth argument and pairs in the
            // eighteenth and nineteenth places: 4 and 100, 3 and 125, 2 and 140, 1 and 160, 0 and
            // 180. Each pair matches a SetSpeedDataSet step above; for example, 4 goes with "100"
            // in both.
            steps.Add(new BenchTestStep("", null, 1, EnumBenchTestCommand.SendSpeedData, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true, 4, 100));

            steps.Add(new BenchTestStep("", null, 1, EnumBenchTestCommand.SendSpeedData, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true, 3, 125));

            steps.Add(new BenchTestStep("", null, 1, EnumBenchTestCommand.SendSpeedData, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true, 2, 140));

            steps.Add(new BenchTestStep("", null, 1, EnumBenchTestCommand.SendSpeedData, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true, 1, 160));

            steps.Add(new BenchTestStep("", null, 1, EnumBenchTestCommand.SendSpeedData, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true, 0, 180));

            // Operator checklist steps. Their third argument climbs 2, 3, 4, 5, 6, and each passes
            // true as the eighth argument and 1 as the eleventh.
            steps.Add(new BenchTestStep("CheckTachographSettingsConnectDriveLeadSwitch", null, 2, EnumBenchTestCommand.SetStringValue, null, 0, 0, true, 0, 0, 1));

            steps.Add(new BenchTestStep("WPIxladexTestTheWatchOfTheTachograph", null, 3, EnumBenchTestCommand.SetStringValue, null, 0, 0, true, 0, 0, 1));

            steps.Add(new BenchTestStep("WPIxladexCheckTheLighting", null, 4, EnumBenchTestCommand.SetStringValue, null, 0, 0, true, 0, 0, 1));

            steps.Add(new BenchTestStep("WPIxladexInsertTheDiscsCloseAndCheck", null, 5, EnumBenchTestCommand.SetStringValue, null, 0, 0, true, 0, 0, 1));

            // This is the only WaitForMessageOrStop step. It sits between the disc step and the
            // semi-automatic heading and passes "D01" and "1" as given.
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.WaitForMessageOrStop, new[] {"D01","1"} ) );

            steps.Add(new BenchTestStep("WPIxladexTestSemiAutomatic", null, 6, EnumBenchTestCommand.SetStringValue, null, 0, 0, true, 0, 0, 1));

            // Section heading. The third argument goes back to 1 and the seventeenth is true; the
            // headings of the speed-test and activities parts repeat this pattern.
            steps.Add(new BenchTestStep("WPIxladexTestZeroSixtyZero", null, 1, EnumBenchTestCommand.SetStringValue, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true));


            // Sets 57 in four places: the text array, the parameter array next to
            // "@ActualValueText@", and the sixth argument. It also passes 1 as the eleventh
            // argument, which the later SetActualValues steps do not.
            steps.Add(new BenchTestStep("", new[]{"57","57"}, 0, EnumBenchTestCommand.SetActualValues, new[] {"@ActualValueText@", "57"}, 57, 0, false, 0, 0, 1));

            // Checks against a pointer value of 60. The 57 set just before is 3 below it. This
            // call stops at eleven arguments, while the later SpeedTestWithTolerance calls go on
            // to a twenty-seventh argument of true.
            steps.Add(new BenchTestStep("SpeedKmPerHPointerToKmPerH", new[]{"@ActualValueText@","60"}, 2, EnumBenchTestCommand.SpeedTestWithTolerance, null, 0, 0, true, 1, 2, 3));
            
            // This block's bounds are {"-2","1"} with -1 and then {"-3","-1"} with -2. Every later
            // block instead uses {"-3","1"} with -2 and {"-4","-1"} with -3.
            steps.Add(new BenchTestStep("", new[]{"@ActualValueText@","60"}, 0, EnumBenchTestCommand.SpeedCheckWithinXPlusOrMinus, new[] {"-2", "1"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -1));

            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SpeedCheckWithinXPlusOrMinus, new[] {"-3", "-1"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -2));


            // Target 0 with the text values {"0","120"}. The sixteenth argument, 120, matches the
            // "120" in the text. StopFindClutchRelease and then StopCheckGearPosition follow.
            steps.Add(new BenchTestStep("SpeedKmPerHForS", new[] {"0","120"}, 3, EnumBenchTestCommand.TargetSpeedKmPerH, new[] {"0"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120));

            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.StopFindClutchRelease));

            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.StopCheckGearPosition));

            // Odometer part. This step and the next five carry the third-argument values 5, 6 and
            // 7.
            steps.Add(new BenchTestStep("WPIxladexTestOdometer", null, 5, EnumBenchTestCommand.SetStringValue));

            steps.Add(new BenchTestStep("SpeedEqualsKmPerH", new[] {"20"}, 6, EnumBenchTestCommand.SetStringValue, null, 0, 0, true, 0, 0, 1));

            // Shares the third argument 6 and the value "20" with the SpeedEqualsKmPerH text step
            // above it.
            steps.Add(new BenchTestStep("", null, 6, EnumBenchTestCommand.TargetSpeedKmPerH, new[] {"20"}));

            steps.Add(new BenchTestStep("WPIxladexTakeOdometerReading", null, 7, EnumBenchTestCommand.SetStringValue, null, 0, 0, true, 0, 0, 1));

            // TachSpeedReading and OdometerReading come after the 20 km/h target and before the
            // 125 km/h step, so they run while 20 is the last target set.
            steps.Add(new BenchTestStep("", null, 7,  EnumBenchTestCommand.TachSpeedReading));

            steps.Add(new BenchTestStep("", null, 7,  EnumBenchTestCommand.OdometerReading));

            // The target of 125 passes 27 as its sixteenth argument. The next step goes back to 20
            // before the validation text.
            steps.Add(new BenchTestStep("", null, 7,  EnumBenchTestCommand.TargetSpeedKmPerH, new[] {"125"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 27));

            steps.Add(new BenchTestStep("", null, 7,  EnumBenchTestCommand.TargetSpeedKmPerH, new[] {"20"}));

            steps.Add(new BenchTestStep("WPIxladexValidateTheOdometer", null, 8, EnumBenchTestCommand.SetStringValue, null, 0, 0, true, 0, 0, 1));

            // Repeats the target-0 step from the semi-automatic part with the third argument 9,
            // then StopFindClutchRelease. The SetStringValue step after that shows the same
            // "SpeedKmPerHForS" text with the same third argument.
            steps.Add(new BenchTestStep("SpeedKmPerHForS", new[]{"0","120"}, 9,  EnumBenchTestCommand.TargetSpeedKmPerH, new[] {"0"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120));

            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.StopFindClutchRelease));

            steps.Add(new BenchTestStep("SpeedKmPerHForS", new []{"0","120"}, 9, EnumBenchTestCommand.SetStringValue, null, 0, 0, true, 0, 0, 1));


            // SetStartSpeed21To49 and then SetStartSpeed49To90 pass no values beyond the command,
            // both with the third argument 9.
            steps.Add(new BenchTestStep("", null, 9, EnumBenchTestCommand.SetStartSpeed21To49));

            steps.Add(new BenchTestStep("", null, 9, EnumBenchTestCommand.SetStartSpeed49To90));

            // Speed-test heading. The third-argument count starts again at 1 here.
            steps.Add(new BenchTestStep("WPIxladexSpeedTest", null, 1, EnumBenchTestCommand.SetStringValue, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true));


            // Shows the first start speed, 37, and sets it as the target. That target step passes
            // 125 as the sixteenth argument and true as the twenty-second, as does every target
            // step in this part up to 63.
            steps.Add(new BenchTestStep("WPIxladexStartSpeedOf", new[]{"37"}, 3, EnumBenchTestCommand.SetStringValue, null, 0, 0, true, 0, 0, 1));

            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.TargetSpeedKmPerH, new[]{"37"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 125, false, 0, 0, 0, "", true));

            // Each block runs StopCheckGearPosition after its target step and before
            // SetActualValues, which then sets the token value for the checks that follow.
            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.StopCheckGearPosition));


            // Same block pattern as at 57: SetActualValues carries 37,
            // CheckSpeedIsWithinXPlusOrMinus carries "-1", SpeedTestWithTolerance checks against
            // 40, and two SpeedCheckWithinXPlusOrMinus bounds follow.
            steps.Add(new BenchTestStep("", new[]{"37","37"}, 0, EnumBenchTestCommand.SetActualValues, new[] {"@ActualValueText@", "37"}, 37));

            // In each block the CheckSpeedIsWithinXPlusOrMinus step passes a third argument one
            // higher than the SpeedTestWithTolerance step that follows it. The pairs are 6/5, 8/7,
            // 10/9, 12/11 and 14/13.
            steps.Add(new BenchTestStep("SpeedKmPerHForS", new[]{"@ActualValueText@","120"}, 6, EnumBenchTestCommand.CheckSpeedIsWithinXPlusOrMinus, new[] { "-1" }));
            steps.Add(new BenchTestStep("SpeedKmPerHPointerToKmPerH", new[] { "@ActualValueText@", "40" }, 5, EnumBenchTestCommand.SpeedTestWithTolerance, null, 0, 0, true, 1, 2, 3, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, true));
            
            // Bounds {"-3","1"} with -2, then {"-4","-1"} with -3. The second step passes a null
            // text array.
            steps.Add(new BenchTestStep("", new[]{"@ActualValueText@","40"}, 0, EnumBenchTestCommand.SpeedCheckWithinXPlusOrMinus, new[] {"-3", "1"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -2));

            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SpeedCheckWithinXPlusOrMinus, new[] {"-4", "-1"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -3));


            // T03 starts the 77-against-80 block. From here on the target steps pass true as the
            // eighth argument, where the 37 target passed false.
            steps.Add(new BenchTestStep("", null, 0,  EnumBenchTestCommand.GearPositionCommandIndex, new[] {"T03"}));

            steps.Add(new BenchTestStep("", null, 0,  EnumBenchTestCommand.TargetSpeedKmPerH, new[] { "77" }, 0, 0, true, 0, 0, 0, 1, 0, false, false, 125, false, 0, 0, 0, "", true));

            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.StopCheckGearPosition));

            steps.Add(new BenchTestStep("", new[]{"77","77"}, 0, EnumBenchTestCommand.SetActualValues, new[] {"@ActualValueText@", "77"}, 77));

            steps.Add(new BenchTestStep("SpeedKmPerHForS", new[]{"@ActualValueText@","120"}, 8, EnumBenchTestCommand.CheckSpeedIsWithinXPlusOrMinus, new[] { "-1" }));
            steps.Add(new BenchTestStep("SpeedKmPerHPointerToKmPerH", new[] { "@ActualValueText@", "80" }, 7, EnumBenchTestCommand.SpeedTestWithTolerance, null, 0, 0, true, 1, 2, 3, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, true));
            
            steps.Add(new BenchTestStep("", new[]{"@ActualValueText@","80"}, 0, EnumBenchTestCommand.SpeedCheckWithinXPlusOrMinus, new[] {"-3", "1"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -2));

            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SpeedCheckWithinXPlusOrMinus, new[] {"-4", "-1"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -3));

            steps.Add(new BenchTestStep("", null, 0,  EnumBenchTestCommand.GearPositionCommandIndex, new[] {"T04"}));

            // The 97, 122, 137 and 177 blocks pass 100, 125, 140 and 180 in the nineteenth place
            // of each step. These match the speeds sent by the SendSpeedData steps; 160 has no
            // block of its own.
            steps.Add(new BenchTestStep("", null, 0,  EnumBenchTestCommand.TargetSpeedKmPerH, new[] { "97" }, 0, 0, true, 0, 0, 0, 1, 0, false, false, 125, false, 0, 100, 0, "", true));

            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.StopCheckGearPosition, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 100));

            steps.Add(new BenchTestStep("", new[]{"97","97"}, 0, EnumBenchTestCommand.SetActualValues, new[] {"@ActualValueText@", "97"}, 97, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 100));
            
            // In the 97, 122, 137 and 177 blocks the third-argument pair stays 10/9, and only the
            // nineteenth argument changes.
            steps.Add(new BenchTestStep("SpeedKmPerHForS", new[]{"@ActualValueText@","120"}, 10, EnumBenchTestCommand.CheckSpeedIsWithinXPlusOrMinus, new[] { "-1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 100));
            
            steps.Add(new BenchTestStep("SpeedKmPerHPointerToKmPerH", new[] { "@ActualValueText@", "100" }, 9, EnumBenchTestCommand.SpeedTestWithTolerance, null, 0, 0, true, 1, 2, 3, 1, 0, false, false, 0, false, 0, 100, 0, "", false, false, false, 0, false, true));
            
            steps.Add(new BenchTestStep("", new[]{"@ActualValueText@","100"}, 0, EnumBenchTestCommand.SpeedCheckWithinXPlusOrMinus, new[] {"-3", "1"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -2, 100));

            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SpeedCheckWithinXPlusOrMinus, new[] {"-4", "-1"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -3, 100));

            steps.Add(new BenchTestStep("", null, 0,  EnumBenchTestCommand.TargetSpeedKmPerH, new[] { "122" }, 0, 0, true, 0, 0, 0, 1, 0, false, false, 125, false, 0, 125, 0, "", true));

            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.StopCheckGearPosition, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 125));
            
            steps.Add(new BenchTestStep("", new[]{"122","122"}, 0, EnumBenchTestCommand.SetActualValues, new[] {"@ActualValueText@", "122"}, 122, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 125));
            
            steps.Add(new BenchTestStep("SpeedKmPerHForS", new[]{"@ActualValueText@","120"}, 10, EnumBenchTestCommand.CheckSpeedIsWithinXPlusOrMinus, new[] { "-1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 125));
            
            steps.Add(new BenchTestStep("SpeedKmPerHPointerToKmPerH", new[] { "@ActualValueText@", "125" }, 9, EnumBenchTestCommand.SpeedTestWithTolerance, null, 0, 0, true, 1, 2, 3, 1, 0, false, false, 0, false, 0, 125, 0, "", false, false, false, 0, false, true));
            
            steps.Add(new BenchTestStep("", new[]{"@ActualValueText@","125"}, 0, EnumBenchTestCommand.SpeedCheckWithinXPlusOrMinus, new[] {"-3", "1"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -2, 125));

            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SpeedCheckWithinXPlusOrMinus, new[] {"-4", "-1"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -3, 125));

            // Target 137 is checked against pointer 140, 3 below it, in the same way that 122 is
            // checked against 125.
            steps.Add(new BenchTestStep("", null, 0,  EnumBenchTestCommand.TargetSpeedKmPerH, new[] { "137" }, 0, 0, true, 0, 0, 0, 1, 0, false, false, 125, false, 0, 140, 0, "", true));

            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.StopCheckGearPosition, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 140));
            
            steps.Add(new BenchTestStep("", new[]{"137","137"}, 0, EnumBenchTestCommand.SetActualValues, new[] {"@ActualValueText@", "137"}, 137, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 140));
            
            steps.Add(new BenchTestStep("SpeedKmPerHForS", new[]{"@ActualValueText@","120"}, 10, EnumBenchTestCommand.CheckSpeedIsWithinXPlusOrMinus, new[] { "-1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 140));
            
            steps.Add(new BenchTestStep("SpeedKmPerHPointerToKmPerH", new[] { "@ActualValueText@", "140" }, 9, EnumBenchTestCommand.SpeedTestWithTolerance, null, 0, 0, true, 1, 2, 3, 1, 0, false, false, 0, false, 0, 140, 0, "", false, false, false, 0, false, true));
            
            steps.Add(new BenchTestStep("", new[]{"@ActualValueText@","140"}, 0, EnumBenchTestCommand.SpeedCheckWithinXPlusOrMinus, new[] {"-3", "1"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -2, 140));

            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SpeedCheckWithinXPlusOrMinus, new[] {"-4", "-1"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -3, 140));

            // Last block of the run that rises from 97 to 177, checked against 180.
            steps.Add(new BenchTestStep("", null, 0,  EnumBenchTestCommand.TargetSpeedKmPerH, new[] { "177" }, 0, 0, true, 0, 0, 0, 1, 0, false, false, 125, false, 0, 180, 0, "", true));

            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.StopCheckGearPosition, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 180));
            
            steps.Add(new BenchTestStep("", new[]{"177","177"}, 0, EnumBenchTestCommand.SetActualValues, new[] {"@ActualValueText@", "177"}, 177, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 180));
            
            steps.Add(new BenchTestStep("SpeedKmPerHForS", new[]{"@ActualValueText@","120"}, 10, EnumBenchTestCommand.CheckSpeedIsWithinXPlusOrMinus, new[] { "-1" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 180));
            
            steps.Add(new BenchTestStep("SpeedKmPerHPointerToKmPerH", new[] { "@ActualValueText@", "180" }, 9, EnumBenchTestCommand.SpeedTestWithTolerance, null, 0, 0, true, 1, 2, 3, 1, 0, false, false, 0, false, 0, 180, 0, "", false, false, false, 0, false, true));
            
            steps.Add(new BenchTestStep("", new[]{"@ActualValueText@","180"}, 0,  EnumBenchTestCommand.SpeedCheckWithinXPlusOrMinus, new[] {"-3", "1"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -2, 180));

            steps.Add(new BenchTestStep("", null, 0,  EnumBenchTestCommand.SpeedCheckWithinXPlusOrMinus, new[] {"-4", "-1"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -3, 180));

            // T05 gives the only block whose target is above its pointer: 103 against 100. Its
            // steps drop the nineteenth argument again.
            steps.Add(new BenchTestStep("", null, 0,  EnumBenchTestCommand.GearPositionCommandIndex, new[] {"T05"}));

            steps.Add(new BenchTestStep("", null, 0,  EnumBenchTestCommand.TargetSpeedKmPerH, new[] { "103" }, 0, 0, true, 0, 0, 0, 1, 0, false, false, 125, false, 0, 0, 0, "", true));

            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.StopCheckGearPosition));
            
            steps.Add(new BenchTestStep("", new[]{"103","103"}, 0, EnumBenchTestCommand.SetActualValues, new[] {"@ActualValueText@", "103"}, 103));
            steps.Add(new BenchTestStep("SpeedKmPerHForS", new[]{"@ActualValueText@","120"}, 12, EnumBenchTestCommand.CheckSpeedIsWithinXPlusOrMinus, new[] { "-1" }));
            
            steps.Add(new BenchTestStep("SpeedKmPerHPointerToKmPerH", new[] { "@ActualValueText@", "100" }, 11, EnumBenchTestCommand.SpeedTestWithTolerance, null, 0, 0, true, 1, 2, 3, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, true));
            
            steps.Add(new BenchTestStep("", new[]{"@ActualValueText@","100"}, 0, EnumBenchTestCommand.SpeedCheckWithinXPlusOrMinus, new[] {"-3", "1"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -2));

            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SpeedCheckWithinXPlusOrMinus, new[] {"-4", "-1"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -3));

            // T06 checks 63 against 60. Its third-argument pair, 14/13, is the highest in the
            // speed test.
            steps.Add(new BenchTestStep("", null, 0,  EnumBenchTestCommand.GearPositionCommandIndex, new[] {"T06"}));

            steps.Add(new BenchTestStep("", null, 0,  EnumBenchTestCommand.TargetSpeedKmPerH, new[] { "63" }, 0, 0, true, 0, 0, 0, 1, 0, false, false, 125, false, 0, 0, 0, "", true));

            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.StopCheckGearPosition));

            steps.Add(new BenchTestStep("", new[]{ "63","63" }, 0, EnumBenchTestCommand.SetActualValues, new[] {"@ActualValueText@", "63"}, 63));

            steps.Add(new BenchTestStep("SpeedKmPerHForS", new[]{"@ActualValueText@","120"}, 14, EnumBenchTestCommand.CheckSpeedIsWithinXPlusOrMinus, new[] { "-1" }));
            
            steps.Add(new BenchTestStep("SpeedKmPerHPointerToKmPerH", new[] { "@ActualValueText@", "60" }, 13, EnumBenchTestCommand.SpeedTestWithTolerance, null, 0, 0, true, 1, 2, 3, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, true));
            
            steps.Add(new BenchTestStep("", new[]{"@ActualValueText@","60"}, 0,  EnumBenchTestCommand.SpeedCheckWithinXPlusOrMinus, new[] {"-3", "1"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -2));

            steps.Add(new BenchTestStep("", null, 0,  EnumBenchTestCommand.SpeedCheckWithinXPlusOrMinus, new[] {"-4", "-1"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -3));

            // T07 is followed by a target of 0 with 1 as the sixteenth argument and a final
            // StopCheckGearPosition, which close the speed test.
            steps.Add(new BenchTestStep("", null, 0,  EnumBenchTestCommand.GearPositionCommandIndex, new[] {"T07"}));


            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.TargetSpeedKmPerH, new[] {"0"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 1));

            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.StopCheckGearPosition));

            // Activities heading. The third-argument count starts again at 1.
            steps.Add(new BenchTestStep("WPIxladexTestOfActivities", null, 1, EnumBenchTestCommand.SetStringValue, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true));

            // The text array uses the translated duty name, while the parameter array passes
            // "Both" and "Work" untranslated. The sixteenth argument, 120, matches the "120" shown
            // in the text.
            steps.Add(new BenchTestStep("ForSecs", new[]{Utils.Translate("Work", null),"120"}, 3, EnumBenchTestCommand.ShowDriverCrewDisplayDutyModes, new[] { "Both", "Work" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120));

            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.StopFindClutchRelease));

            // Available and then Rest repeat one pattern: a SetStringValue step with the
            // translated mode twice plus "120", a ShowDriverCrewDisplayDutyModes step, and then
            // StopFindClutchRelease. Available uses the third argument 5 and Rest uses 7.
            steps.Add(new BenchTestStep("SetDriverCrewDutyModesForS", new[]{Utils.Translate("Available", null),Utils.Translate("Available", null),"120"}, 5, EnumBenchTestCommand.SetStringValue, null, 0, 0, true, 0, 0, 1));
            
            steps.Add(new BenchTestStep("ForSecs", new[]{Utils.Translate("Available", null),"120"}, 5, EnumBenchTestCommand.ShowDriverCrewDisplayDutyModes, new[] { "Both", "Available" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120));

            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.StopFindClutchRelease));

            steps.Add(new BenchTestStep("SetDriverCrewDutyModesForS", new[]{Utils.Translate("Rest", null),Utils.Translate("Rest", null),"120"}, 7, EnumBenchTestCommand.SetStringValue, null, 0, 0, true, 0, 0, 1));
            
            steps.Add(new BenchTestStep("ForSecs", new[]{Utils.Translate("Rest", null),"120"}, 7, EnumBenchTestCommand.ShowDriverCrewDisplayDutyModes, new[] { "Both", "Rest" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120));

            steps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.StopFindClutchRelease));

            // Closing text for the semi-automatic test, with the third argument 9 and no values
            // beyond the command.
            steps.Add(new BenchTestStep("WPIxladexEndOfSemiAutomaticTest", null, 9, EnumBenchTestCommand.SetStringValue));

            // The list holds every step in the order it was added; no step is filtered or
            // reordered before it is returned.
            return steps;
        }
    }
}
