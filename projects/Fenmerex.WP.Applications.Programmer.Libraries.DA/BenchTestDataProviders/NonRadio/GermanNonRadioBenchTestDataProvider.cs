using System.Collections.Generic;
using Fenmerex.WP.Common.XCut.Enum;
using GenericRes = Fenmerex.WP.Resources;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders.NonRadio
{
    /// <summary>
    /// Supplies the bench test sequence as one flat ordered list. The runner is given the steps in
    /// list order, so the position of each Add is part of the test. Moving, dropping or duplicating
    /// a line changes what the technician is asked to do and in what order.
    /// </summary>
    public class GermanNonRadioBenchTestDataProvider : BenchTestDataProviderBase
    {
        /// <summary>
        /// Builds and returns a new list on every call, so the caller owns it and may change it
        /// without affecting later calls. The sequence is the same whatever value is passed in. It
        /// always ends with a single EndTest step.
        /// </summary>
        override public List<Interfaces.DataModels.IBenchTestStep> GetTestSteps(int benchTestType)
        {
            List<Interfaces.DataModels.IBenchTestStep> aTestStepList = new List<Interfaces.DataModels.IBenchTestStep>();
            // Opening table of speed scales. These prompts carry the step numbers 1, 3, 5, 7, 9
            // and 11, spaced two apart. Only the last entry, at 180 km/h, sets the eighth argument
            // to true.
            aTestStepList.Add(new DataModels.BenchTestStep("SelectSpeedScale", null, 1, EnumBenchTestCommand.Wait, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 1)); ;//Select the KM/H scale to be tested.
            // Each scale prompt passes its scale as the only text argument. The eleventh argument
            // is 5 here, where the first prompt has 0.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerH", new string[] { "100" }, 3, EnumBenchTestCommand.Wait, null, 0, 0, false, 0, 0, 5, 1, 0, false, false, 0, false, 0, 0, 1)); ;//Set the application to simulate a speed of 100km/h.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerH", new string[] { "125" }, 5, EnumBenchTestCommand.Wait, null, 0, 0, false, 0, 0, 5, 1, 0, false, false, 0, false, 0, 0, 1)); ;//Set the application to simulate a speed of 125km/h.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerH", new string[] { "140" }, 7, EnumBenchTestCommand.Wait, null, 0, 0, false, 0, 0, 5, 1, 0, false, false, 0, false, 0, 0, 1)); ;//Set the application to simulate a speed of 140km/h.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerH", new string[] { "160" }, 9, EnumBenchTestCommand.Wait, null, 0, 0, false, 0, 0, 5, 1, 0, false, false, 0, false, 0, 0, 1)); ;//Set the application to simulate a speed of 160km/h.
            // This is the only entry in the opening table with the eighth argument set to true, so
            // it closes the table.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerH", new string[] { "180" }, 11, EnumBenchTestCommand.Wait, null, 0, 0, true, 0, 0, 5, 1, 0, false, false, 0, false, 0, 0, 1)); ;//Set the application to simulate a speed of 180km/h.
            //Check that the word Limited TestMF is shown on the rotating screen display
            aTestStepList.Add(new DataModels.BenchTestStep("", null, 0, EnumBenchTestCommand.Undefined, new string[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 4, 0, 0)); ;//Select the KM/H scale to be tested.
            aTestStepList.Add(new DataModels.BenchTestStep("", null, 0, EnumBenchTestCommand.Undefined, new string[] { "125" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 3, 0, 0)); ;//Select the KM/H scale to be tested.
            aTestStepList.Add(new DataModels.BenchTestStep("", null, 0, EnumBenchTestCommand.Undefined, new string[] { "140" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 2, 0, 0)); ;//Select the KM/H scale to be tested.
            aTestStepList.Add(new DataModels.BenchTestStep("", null, 0, EnumBenchTestCommand.Undefined, new string[] { "160" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 1, 0, 0)); ;//Select the KM/H scale to be tested.
            // Last row of the countdown, with argument eighteen at 0 for the 180 km/h scale.
            aTestStepList.Add(new DataModels.BenchTestStep("", null, 0, EnumBenchTestCommand.Undefined, new string[] { "180" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0)); ;//Select the KM/H scale to be tested.
            // Argument seventeen is true on this step. The same flag is set on the first step of
            // each speed-profile block and on the first duty-mode step near the end.
            aTestStepList.Add(new DataModels.BenchTestStep("ItIsAMandatoryRequirementToPerform", null, 1, EnumBenchTestCommand.Wait, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true, 0, 0, 0)); ;//It is a mandatory requirement to perform this test at the speed scales shown in this table. PLEASE PRESS <ENTER> TO CONTINUE
            // The eleventh argument is 1 here and on the drawer step that follows. The sixth
            // argument is 1 only on these two steps.
            aTestStepList.Add(new DataModels.BenchTestStep("CheckTachographSettingsConnectDriveLeadSwitch", null, 2, EnumBenchTestCommand.Wait, null, 1, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0)); ;//Before starting verify the tilt sensor switch is not set. Connect, Drive Lead and Remote Start switch.
            aTestStepList.Add(new DataModels.BenchTestStep("FitTestChartsAndCloseDrawerCheck", null, 3, EnumBenchTestCommand.Wait, null, 1, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0)); ;//Fit the calibration charts in the tachograph and close the drawer. Check the instrument is switched on and the identification screen is show in the display.
            // Worked bounds from the formula in the trailing comment. For the 100 scale,
            // 0.98*100+0.75 = 98.75 and 1.02*100+0.75 = 102.75. For 180, the bounds are 177.15 and
            // 184.35. "@ActualVal@" is passed as literal text alongside the scale. The scale is
            // repeated as argument nineteen.
            aTestStepList.Add(new DataModels.BenchTestStep("ScaleTypeKmPerH", new string[] { "100", "@ActualVal@" }, 4, EnumBenchTestCommand.Wait, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 100, 0)); //The scaled speed within the instrument is shown on the display, this must be between 0.98*@ActualVal@+0.75 (and) 1.02*@ActualVal@+0.75 and be of the form [@ActualVal@] km/h, where @ActualVal@ is the current scale.
            // For the 125 scale the bounds are 123.25 and 128.25.
            aTestStepList.Add(new DataModels.BenchTestStep("ScaleTypeKmPerH", new string[] { "125", "@ActualVal@" }, 4, EnumBenchTestCommand.Wait, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 125, 0)); //The scaled speed within the instrument is shown on the display, this must be between 0.98*@ActualVal@+0.75 (and) 1.02*@ActualVal@+0.75 and be of the form [@ActualVal@] km/h, where @ActualVal@ is the current scale.
            // For the 140 scale the bounds are 137.95 and 143.55.
            aTestStepList.Add(new DataModels.BenchTestStep("ScaleTypeKmPerH", new string[] { "140", "@ActualVal@" }, 4, EnumBenchTestCommand.Wait, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 140, 0)); //The scaled speed within the instrument is shown on the display, this must be between 0.98*@ActualVal@+0.75 (and) 1.02*@ActualVal@+0.75 and be of the form [@ActualVal@] km/h, where @ActualVal@ is the current scale.
            // For the 160 scale the bounds are 157.55 and 163.95.
            aTestStepList.Add(new DataModels.BenchTestStep("ScaleTypeKmPerH", new string[] { "160", "@ActualVal@" }, 4, EnumBenchTestCommand.Wait, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 160, 0)); //The scaled speed within the instrument is shown on the display, this must be between 0.98*@ActualVal@+0.75 (and) 1.02*@ActualVal@+0.75 and be of the form [@ActualVal@] km/h, where @ActualVal@ is the current scale.
            // All five scale checks share step number 4 and differ only in the scale value.
            aTestStepList.Add(new DataModels.BenchTestStep("ScaleTypeKmPerH", new string[] { "180", "@ActualVal@" }, 4, EnumBenchTestCommand.Wait, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 180, 0)); //The scaled speed within the instrument is shown on the display, this must be between 0.98*@ActualVal@+0.75 (and) 1.02*@ActualVal@+0.75 and be of the form [@ActualVal@] km/h, where @ActualVal@ is the current scale.
            // Unnamed keypress step with the eighth argument true. The scale checks end here and
            // the duty-mode set-up begins.
            aTestStepList.Add(new DataModels.BenchTestStep("", null, 0, EnumBenchTestCommand.WaitForKeypress, null, 0, 0, true, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0));
            // The mode names shown to the user go through Translate. The fifth argument keeps the
            // untranslated "Both" and mode keywords, so only the display text depends on the
            // language.
            aTestStepList.Add(new DataModels.BenchTestStep("SetDriverCrewDutyModes", new string[] { GenericRes.Utils.Translate("Rest"), GenericRes.Utils.Translate("Rest") }, 5, EnumBenchTestCommand.Wait, new string[] { "Both", "Rest" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0)); // Select the Rest duty mode for both driver and co driver.
            // Same prompt repeated with the eighth argument true and the eleventh set to 1. Every
            // duty-mode step below uses this same pair pattern.
            aTestStepList.Add(new DataModels.BenchTestStep("SetDriverCrewDutyModes", new string[] { GenericRes.Utils.Translate("Rest"), GenericRes.Utils.Translate("Rest") }, 5, EnumBenchTestCommand.Wait, new string[] { "Both", "Rest" }, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0));
            // Speed profiles are built up one segment at a time. Each row's text argument holds
            // every (speed, seconds) pair so far. The fifth argument is the newest speed. Argument
            // sixteen is that newest segment's seconds.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "170", "5" }, 6, EnumBenchTestCommand.SetSpeedMode, new string[] { "170" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 0, 0)); //Set simulated speed and direction.
            // Worked example: the pairs are 170 for 5 s, then 180 for 10 s. The fifth argument is
            // "180" and argument sixteen is 10, taken from the second pair.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec2", new string[] { "170", "5", "180", "10" }, 6, EnumBenchTestCommand.SetSpeedMode, new string[] { "180" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 0, 0)); //Set simulated speed and direction.
            // The third segment drops to 0 km/h for 10 s. The text now carries all three pairs,
            // the fifth argument is "0" and argument sixteen is 10.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec3", new string[] { "170", "5", "180", "10", "0", "10" }, 6, EnumBenchTestCommand.SetSpeedMode, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 0, 0)); //Set simulated speed and direction.
            // Wait step with the eighth argument true and the eleventh at 1, the same pattern as
            // the other technician checks.
            aTestStepList.Add(new DataModels.BenchTestStep("CheckClock", null, 7, EnumBenchTestCommand.Wait, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0)); //With the CANDesigner application check that the real time clock is not updating at this point.
            // This chart advance uses the AdvanceAnalogueGraph command with 180 as argument
            // sixteen, matching the "180" text. Later chart advances inside the scale blocks use
            // SetSpeedMode with speed "0" instead.
            aTestStepList.Add(new DataModels.BenchTestStep("AdvanceChartForS", new string[] { "180" }, 8, EnumBenchTestCommand.AdvanceAnalogueGraph, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 0, 0)); //After drawer has closed, ensure charts begin to advance.
            // Technician check: the eighth argument is true and the eleventh is 1.
            aTestStepList.Add(new DataModels.BenchTestStep("CloseThe", null, 9, EnumBenchTestCommand.Wait, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0)); //Close the drawer and leave the tachograph running
            // Start of the 100 km/h scale block. From here every step carries the scale as
            // argument nineteen until the block ends. The block opens at step 10, then restarts at
            // 1 and runs to 12.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "90", "5" }, 10, EnumBenchTestCommand.SetSpeedMode, new string[] { "90" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 100, 0)); //Set simulated speed and direction.
            // Two segments: 90 for 5 s, then 100 for 120 s. Argument sixteen is 120, taken from
            // the last pair.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec2", new string[] { "90", "5", "100", "120" }, 10, EnumBenchTestCommand.SetSpeedMode, new string[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 100, 0)); //Set simulated speed and direction.
            // Chart advance made as a SetSpeedMode step. It sets speed "0" for 180 s and keeps
            // scale 100 in argument nineteen.
            aTestStepList.Add(new DataModels.BenchTestStep("AdvanceChartForS", new string[] { "180" }, 11, EnumBenchTestCommand.SetSpeedMode, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 100, 0)); //After drawer has closed, ensure charts begin to advance.
            // Step numbering restarts at 1 here. Argument seventeen is true on this first step of
            // the restarted numbering. The 125, 140, 160 and 180 blocks all repeat this.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "30", "15" }, 1, EnumBenchTestCommand.SetSpeedMode, new string[] { "30" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, true, 0, 100, 0)); //Set simulated speed and direction.
            // 30 for 15 s, then 60 for 15 s. Argument sixteen is 15.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec2", new string[] { "30", "15", "60", "15" }, 1, EnumBenchTestCommand.SetSpeedMode, new string[] { "60" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 100, 0)); //Set simulated speed and direction.
            // Rising steps of 30, 60 and 90 km/h, each held for 15 s, for 45 s in all.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec3", new string[] { "30", "15", "60", "15", "90", "15" }, 1, EnumBenchTestCommand.SetSpeedMode, new string[] { "90" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 100, 0)); //Set simulated speed and direction.
            // Falling profile that starts at the top speed of 100 km/h for 5 s.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "100", "5" }, 2, EnumBenchTestCommand.SetSpeedMode, new string[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 100, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec2", new string[] { "100", "5", "90", "15" }, 2, EnumBenchTestCommand.SetSpeedMode, new string[] { "90" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 100, 0)); //Set simulated speed and direction.
            // 100 for 5 s, then 90 for 15 s, then 60 for 15 s. The fifth argument is "60".
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec3", new string[] { "100", "5", "90", "15", "60", "15" }, 2, EnumBenchTestCommand.SetSpeedMode, new string[] { "60" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 100, 0)); //Set simulated speed and direction.
            // Single 15 s segment at 30 km/h before the chart advance.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "30", "15" }, 3, EnumBenchTestCommand.SetSpeedMode, new string[] { "30" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 100, 0)); //Set simulated speed and direction.
            // Each later chart advance alternates with a short single-speed step and uses the next
            // step number.
            aTestStepList.Add(new DataModels.BenchTestStep("AdvanceChartForS", new string[] { "180" }, 4, EnumBenchTestCommand.SetSpeedMode, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 100, 0)); //After drawer has closed, ensure charts begin to advance.
            // Short 5 s hold at 30 km/h between chart advances.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "30", "5" }, 5, EnumBenchTestCommand.SetSpeedMode, new string[] { "30" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 100, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("AdvanceChartForS", new string[] { "180" }, 6, EnumBenchTestCommand.SetSpeedMode, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 100, 0)); //After drawer has closed, ensure charts begin to advance.
            // 10 s hold at 60 km/h.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "60", "10" }, 7, EnumBenchTestCommand.SetSpeedMode, new string[] { "60" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 100, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("AdvanceChartForS", new string[] { "180" }, 8, EnumBenchTestCommand.SetSpeedMode, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 100, 0)); //After drawer has closed, ensure charts begin to advance.
            // 80 for 5 s, continued on the next line by 90 for 10 s.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "80", "5" }, 9, EnumBenchTestCommand.SetSpeedMode, new string[] { "80" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 100, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec2", new string[] { "80", "5", "90", "10" }, 9, EnumBenchTestCommand.SetSpeedMode, new string[] { "90" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 100, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("AdvanceChartForS", new string[] { "180" }, 10, EnumBenchTestCommand.SetSpeedMode, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 100, 0)); //After drawer has closed, ensure charts begin to advance.
            // Three segments under step 11: 90 for 5 s, 100 for 10 s, then 90 for 120 s.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "90", "5" }, 11, EnumBenchTestCommand.SetSpeedMode, new string[] { "90" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 100, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec2", new string[] { "90", "5", "100", "10" }, 11, EnumBenchTestCommand.SetSpeedMode, new string[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 100, 0)); //Set simulated speed and direction.
            // The final segment lasts 120 s, so argument sixteen is 120 rather than the 10 of the
            // line above.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec3", new string[] { "90", "5", "100", "10", "90", "120" }, 11, EnumBenchTestCommand.SetSpeedMode, new string[] { "90" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 100, 0)); //Set simulated speed and direction.
            // Step 12 holds 60 for 120 s and then 30 for 120 s, 240 s in all.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "60", "120" }, 12, EnumBenchTestCommand.SetSpeedMode, new string[] { "60" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 100, 0)); //Set simulated speed and direction.
            // Last step of the 100 block. Only this step uses the longer overload, which ends with
            // true. Each scale block ends with one such step, and the next block begins after it.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec2", new string[] { "60", "120", "30", "120" }, 12, EnumBenchTestCommand.SetSpeedMode, new string[] { "30" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 100, 0, "", false, false, false, 0, true)); //Set simulated speed and direction.
            // Start of the 125 km/h block. It has the same step layout and timings as the 100
            // block, with speeds raised and argument nineteen set to 125.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "115", "5" }, 10, EnumBenchTestCommand.SetSpeedMode, new string[] { "115" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 125, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec2", new string[] { "115", "5", "125", "120" }, 10, EnumBenchTestCommand.SetSpeedMode, new string[] { "125" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 125, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("AdvanceChartForS", new string[] { "180" }, 11, EnumBenchTestCommand.SetSpeedMode, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 125, 0)); //After drawer has closed, ensure charts begin to advance.
            // First step after the restart at 1, with argument seventeen true as in the other
            // blocks.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "40", "15" }, 1, EnumBenchTestCommand.SetSpeedMode, new string[] { "40" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, true, 0, 125, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec2", new string[] { "40", "15", "80", "15" }, 1, EnumBenchTestCommand.SetSpeedMode, new string[] { "80" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 125, 0)); //Set simulated speed and direction.
            // Rising steps of 40, 80 and 120 km/h, each held for 15 s.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec3", new string[] { "40", "15", "80", "15", "120", "15" }, 1, EnumBenchTestCommand.SetSpeedMode, new string[] { "120" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 125, 0)); //Set simulated speed and direction.
            // The falling profile starts at 125, the scale value itself.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "125", "5" }, 2, EnumBenchTestCommand.SetSpeedMode, new string[] { "125" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 125, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec2", new string[] { "125", "5", "120", "15" }, 2, EnumBenchTestCommand.SetSpeedMode, new string[] { "120" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 125, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec3", new string[] { "125", "5", "120", "15", "80", "15" }, 2, EnumBenchTestCommand.SetSpeedMode, new string[] { "80" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 125, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "40", "15" }, 3, EnumBenchTestCommand.SetSpeedMode, new string[] { "40" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 125, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("AdvanceChartForS", new string[] { "180" }, 4, EnumBenchTestCommand.SetSpeedMode, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 125, 0)); //After drawer has closed, ensure charts begin to advance.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "40", "5" }, 5, EnumBenchTestCommand.SetSpeedMode, new string[] { "40" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 125, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("AdvanceChartForS", new string[] { "180" }, 6, EnumBenchTestCommand.SetSpeedMode, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 125, 0)); //After drawer has closed, ensure charts begin to advance.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "80", "10" }, 7, EnumBenchTestCommand.SetSpeedMode, new string[] { "80" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 125, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("AdvanceChartForS", new string[] { "180" }, 8, EnumBenchTestCommand.SetSpeedMode, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 125, 0)); //After drawer has closed, ensure charts begin to advance.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "110", "5" }, 9, EnumBenchTestCommand.SetSpeedMode, new string[] { "110" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 125, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec2", new string[] { "110", "5", "120", "10" }, 9, EnumBenchTestCommand.SetSpeedMode, new string[] { "120" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 125, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("AdvanceChartForS", new string[] { "180" }, 10, EnumBenchTestCommand.SetSpeedMode, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 125, 0)); //After drawer has closed, ensure charts begin to advance.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "115", "5" }, 11, EnumBenchTestCommand.SetSpeedMode, new string[] { "115" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 125, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec2", new string[] { "115", "5", "125", "10" }, 11, EnumBenchTestCommand.SetSpeedMode, new string[] { "125" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 125, 0)); //Set simulated speed and direction.
            // The final 120 s segment at 120 km/h sets argument sixteen to 120.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec3", new string[] { "115", "5", "125", "10", "120", "120" }, 11, EnumBenchTestCommand.SetSpeedMode, new string[] { "120" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 125, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "80", "120" }, 12, EnumBenchTestCommand.SetSpeedMode, new string[] { "80" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 125, 0)); //Set simulated speed and direction.
            // Last step of the 125 block, using the longer overload with the trailing true.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec2", new string[] { "80", "120", "40", "120" }, 12, EnumBenchTestCommand.SetSpeedMode, new string[] { "40" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 125, 0, "", false, false, false, 0, true)); //Set simulated speed and direction.
            // Start of the 140 km/h block. It has the same layout as the 125 block, with argument
            // nineteen set to 140.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "130", "5" }, 10, EnumBenchTestCommand.SetSpeedMode, new string[] { "130" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 140, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec2", new string[] { "130", "5", "140", "120" }, 10, EnumBenchTestCommand.SetSpeedMode, new string[] { "140" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 140, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("AdvanceChartForS", new string[] { "180" }, 11, EnumBenchTestCommand.SetSpeedMode, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 140, 0)); //After drawer has closed, ensure charts begin to advance.
            // First step after the restart at 1, with argument seventeen true.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "40", "15" }, 1, EnumBenchTestCommand.SetSpeedMode, new string[] { "40" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, true, 0, 140, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec2", new string[] { "40", "15", "80", "15" }, 1, EnumBenchTestCommand.SetSpeedMode, new string[] { "80" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 140, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec3", new string[] { "40", "15", "80", "15", "120", "15" }, 1, EnumBenchTestCommand.SetSpeedMode, new string[] { "120" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 140, 0)); //Set simulated speed and direction.
            // The falling profile starts at 140, the scale value itself.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "140", "5" }, 2, EnumBenchTestCommand.SetSpeedMode, new string[] { "140" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 140, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec2", new string[] { "140", "5", "120", "15" }, 2, EnumBenchTestCommand.SetSpeedMode, new string[] { "120" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 140, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec3", new string[] { "140", "5", "120", "15", "80", "15" }, 2, EnumBenchTestCommand.SetSpeedMode, new string[] { "80" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 140, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "40", "15" }, 3, EnumBenchTestCommand.SetSpeedMode, new string[] { "40" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 140, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("AdvanceChartForS", new string[] { "180" }, 4, EnumBenchTestCommand.SetSpeedMode, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 140, 0)); //After drawer has closed, ensure charts begin to advance.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "40", "5" }, 5, EnumBenchTestCommand.SetSpeedMode, new string[] { "40" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 140, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("AdvanceChartForS", new string[] { "180" }, 6, EnumBenchTestCommand.SetSpeedMode, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 140, 0)); //After drawer has closed, ensure charts begin to advance.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "80", "10" }, 7, EnumBenchTestCommand.SetSpeedMode, new string[] { "80" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 140, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("AdvanceChartForS", new string[] { "180" }, 8, EnumBenchTestCommand.SetSpeedMode, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 140, 0)); //After drawer has closed, ensure charts begin to advance.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "110", "5" }, 9, EnumBenchTestCommand.SetSpeedMode, new string[] { "110" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 140, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec2", new string[] { "110", "5", "120", "10" }, 9, EnumBenchTestCommand.SetSpeedMode, new string[] { "120" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 140, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("AdvanceChartForS", new string[] { "180" }, 10, EnumBenchTestCommand.SetSpeedMode, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 140, 0)); //After drawer has closed, ensure charts begin to advance.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "130", "5" }, 11, EnumBenchTestCommand.SetSpeedMode, new string[] { "130" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 140, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec2", new string[] { "130", "5", "140", "10" }, 11, EnumBenchTestCommand.SetSpeedMode, new string[] { "140" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 140, 0)); //Set simulated speed and direction.
            // Three segments: 130 for 5 s, 140 for 10 s, then 120 for 120 s.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec3", new string[] { "130", "5", "140", "10", "120", "120" }, 11, EnumBenchTestCommand.SetSpeedMode, new string[] { "120" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 140, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "80", "120" }, 12, EnumBenchTestCommand.SetSpeedMode, new string[] { "80" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 140, 0)); //Set simulated speed and direction.
            // Last step of the 140 block, using the longer overload with the trailing true.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec2", new string[] { "80", "120", "40", "120" }, 12, EnumBenchTestCommand.SetSpeedMode, new string[] { "40" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 140, 0, "", false, false, false, 0, true)); //Set simulated speed and direction.
            // Start of the 160 km/h block, with argument nineteen set to 160.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "150", "5" }, 10, EnumBenchTestCommand.SetSpeedMode, new string[] { "150" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 160, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec2", new string[] { "150", "5", "160", "120" }, 10, EnumBenchTestCommand.SetSpeedMode, new string[] { "160" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 160, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("AdvanceChartForS", new string[] { "180" }, 11, EnumBenchTestCommand.SetSpeedMode, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 160, 0)); //After drawer has closed, ensure charts begin to advance.
            // First step after the restart at 1, with argument seventeen true. The rising steps
            // here are 60, 100 and 140.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "60", "15" }, 1, EnumBenchTestCommand.SetSpeedMode, new string[] { "60" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, true, 0, 160, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec2", new string[] { "60", "15", "100", "15" }, 1, EnumBenchTestCommand.SetSpeedMode, new string[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 160, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec3", new string[] { "60", "15", "100", "15", "140", "15" }, 1, EnumBenchTestCommand.SetSpeedMode, new string[] { "140" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 160, 0)); //Set simulated speed and direction.
            // The falling profile starts at 160, the scale value itself.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "160", "5" }, 2, EnumBenchTestCommand.SetSpeedMode, new string[] { "160" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 160, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec2", new string[] { "160", "5", "140", "15" }, 2, EnumBenchTestCommand.SetSpeedMode, new string[] { "140" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 160, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec3", new string[] { "160", "5", "140", "15", "100", "15" }, 2, EnumBenchTestCommand.SetSpeedMode, new string[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 160, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "60", "15" }, 3, EnumBenchTestCommand.SetSpeedMode, new string[] { "60" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 160, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("AdvanceChartForS", new string[] { "180" }, 4, EnumBenchTestCommand.SetSpeedMode, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 160, 0)); //After drawer has closed, ensure charts begin to advance.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "60", "5" }, 5, EnumBenchTestCommand.SetSpeedMode, new string[] { "60" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 160, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("AdvanceChartForS", new string[] { "180" }, 6, EnumBenchTestCommand.SetSpeedMode, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 160, 0)); //After drawer has closed, ensure charts begin to advance.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "100", "10" }, 7, EnumBenchTestCommand.SetSpeedMode, new string[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 160, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("AdvanceChartForS", new string[] { "180" }, 8, EnumBenchTestCommand.SetSpeedMode, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 160, 0)); //After drawer has closed, ensure charts begin to advance.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "110", "5" }, 9, EnumBenchTestCommand.SetSpeedMode, new string[] { "110" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 160, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec2", new string[] { "110", "5", "140", "10" }, 9, EnumBenchTestCommand.SetSpeedMode, new string[] { "140" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 160, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("AdvanceChartForS", new string[] { "180" }, 10, EnumBenchTestCommand.SetSpeedMode, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 160, 0)); //After drawer has closed, ensure charts begin to advance.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "150", "5" }, 11, EnumBenchTestCommand.SetSpeedMode, new string[] { "150" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 160, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec2", new string[] { "150", "5", "160", "10" }, 11, EnumBenchTestCommand.SetSpeedMode, new string[] { "160" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 160, 0)); //Set simulated speed and direction.
            // Three segments: 150 for 5 s, 160 for 10 s, then 140 for 120 s.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec3", new string[] { "150", "5", "160", "10", "140", "120" }, 11, EnumBenchTestCommand.SetSpeedMode, new string[] { "140" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 160, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "100", "120" }, 12, EnumBenchTestCommand.SetSpeedMode, new string[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 160, 0)); //Set simulated speed and direction.
            // Last step of the 160 block, using the longer overload with the trailing true.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec2", new string[] { "100", "120", "60", "120" }, 12, EnumBenchTestCommand.SetSpeedMode, new string[] { "60" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 160, 0, "", false, false, false, 0, true)); //Set simulated speed and direction.
            // Start of the 180 km/h block, the last scale block, with argument nineteen set to
            // 180.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "170", "5" }, 10, EnumBenchTestCommand.SetSpeedMode, new string[] { "170" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 180, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec2", new string[] { "170", "5", "180", "120" }, 10, EnumBenchTestCommand.SetSpeedMode, new string[] { "180" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 180, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("AdvanceChartForS", new string[] { "180" }, 11, EnumBenchTestCommand.SetSpeedMode, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 180, 0)); //After drawer has closed, ensure charts begin to advance.
            // First step after the restart at 1, with argument seventeen true. The rising steps
            // here are 40, 100 and 160.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "40", "15" }, 1, EnumBenchTestCommand.SetSpeedMode, new string[] { "40" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, true, 0, 180, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec2", new string[] { "40", "15", "100", "15" }, 1, EnumBenchTestCommand.SetSpeedMode, new string[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 180, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec3", new string[] { "40", "15", "100", "15", "160", "15" }, 1, EnumBenchTestCommand.SetSpeedMode, new string[] { "160" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 180, 0)); //Set simulated speed and direction.
            // The falling profile starts at 180, the scale value itself.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "180", "5" }, 2, EnumBenchTestCommand.SetSpeedMode, new string[] { "180" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 180, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec2", new string[] { "180", "5", "160", "15" }, 2, EnumBenchTestCommand.SetSpeedMode, new string[] { "160" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 180, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec3", new string[] { "180", "5", "160", "15", "100", "15" }, 2, EnumBenchTestCommand.SetSpeedMode, new string[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 180, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "40", "15" }, 3, EnumBenchTestCommand.SetSpeedMode, new string[] { "40" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 15, false, 0, 180, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("AdvanceChartForS", new string[] { "180" }, 4, EnumBenchTestCommand.SetSpeedMode, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 180, 0)); //After drawer has closed, ensure charts begin to advance.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "40", "5" }, 5, EnumBenchTestCommand.SetSpeedMode, new string[] { "40" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 180, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("AdvanceChartForS", new string[] { "180" }, 6, EnumBenchTestCommand.SetSpeedMode, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 180, 0)); //After drawer has closed, ensure charts begin to advance.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "100", "10" }, 7, EnumBenchTestCommand.SetSpeedMode, new string[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 180, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("AdvanceChartForS", new string[] { "180" }, 8, EnumBenchTestCommand.SetSpeedMode, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 180, 0)); //After drawer has closed, ensure charts begin to advance.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "150", "5" }, 9, EnumBenchTestCommand.SetSpeedMode, new string[] { "150" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 180, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec2", new string[] { "150", "5", "160", "10" }, 9, EnumBenchTestCommand.SetSpeedMode, new string[] { "160" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 180, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("AdvanceChartForS", new string[] { "180" }, 10, EnumBenchTestCommand.SetSpeedMode, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 180, 0)); //After drawer has closed, ensure charts begin to advance.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "170", "5" }, 11, EnumBenchTestCommand.SetSpeedMode, new string[] { "170" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 5, false, 0, 180, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec2", new string[] { "170", "5", "180", "10" }, 11, EnumBenchTestCommand.SetSpeedMode, new string[] { "180" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 180, 0)); //Set simulated speed and direction.
            // Three segments: 170 for 5 s, 180 for 10 s, then 160 for 120 s.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec3", new string[] { "170", "5", "180", "10", "160", "120" }, 11, EnumBenchTestCommand.SetSpeedMode, new string[] { "160" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 180, 0)); //Set simulated speed and direction.
            aTestStepList.Add(new DataModels.BenchTestStep("KmPerHForS", new string[] { "100", "120" }, 12, EnumBenchTestCommand.SetSpeedMode, new string[] { "100" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 180, 0)); //Set simulated speed and direction.
            // Last speed-profile step in the list, using the longer overload with the trailing
            // true.
            aTestStepList.Add(new DataModels.BenchTestStep("KmForSec2", new string[] { "100", "120", "40", "120" }, 12, EnumBenchTestCommand.SetSpeedMode, new string[] { "40" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 180, 0, "", false, false, false, 0, true)); //Set simulated speed and direction.
            // Duty-mode phase. Each mode is set by a prompt pair, followed by an unnamed chart
            // advance of 180 s. The "180" in the text matches that advance. Argument nineteen goes
            // back to 0 here, outside the scale blocks.
            aTestStepList.Add(new DataModels.BenchTestStep("SetDriverCrewDutyModesForS", new string[] { GenericRes.Utils.Translate("Work"), GenericRes.Utils.Translate("Work"), "180" }, 1, EnumBenchTestCommand.Wait, new string[] { "Both", "Work" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true, 0, 0, 0)); // Select the Work duty mode for both driver and co driver.
            // Second half of the Work pair, with the eighth argument true and the eleventh set to
            // 1.
            aTestStepList.Add(new DataModels.BenchTestStep("SetDriverCrewDutyModesForS", new string[] { GenericRes.Utils.Translate("Work"), GenericRes.Utils.Translate("Work"), "180" }, 1, EnumBenchTestCommand.Wait, new string[] { "Both", "Work" }, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0));
            // Unnamed chart advance of 180 s that follows the Work pair.
            aTestStepList.Add(new DataModels.BenchTestStep("", null, 0, EnumBenchTestCommand.AdvanceAnalogueGraph, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 0, 0)); //Advance the chart.
            // Available mode gets step number 2, using the same pair pattern.
            aTestStepList.Add(new DataModels.BenchTestStep("SetDriverCrewDutyModesForS", new string[] { GenericRes.Utils.Translate("Available"), GenericRes.Utils.Translate("Available"), "180" }, 2, EnumBenchTestCommand.Wait, new string[] { "Both", "Available" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0)); // Select the Available duty mode for both driver and co driver.
            aTestStepList.Add(new DataModels.BenchTestStep("SetDriverCrewDutyModesForS", new string[] { GenericRes.Utils.Translate("Available"), GenericRes.Utils.Translate("Available"), "180" }, 2, EnumBenchTestCommand.Wait, new string[] { "Both", "Available" }, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0));
            // Unnamed chart advance of 180 s that follows the Available pair.
            aTestStepList.Add(new DataModels.BenchTestStep("", null, 0, EnumBenchTestCommand.AdvanceAnalogueGraph, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 0, 0)); //Advance the chart.
            // Rest mode gets step number 3, using the same pair pattern.
            aTestStepList.Add(new DataModels.BenchTestStep("SetDriverCrewDutyModesForS", new string[] { GenericRes.Utils.Translate("Rest"), GenericRes.Utils.Translate("Rest"), "180" }, 3, EnumBenchTestCommand.Wait, new string[] { "Both", "Rest" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0)); // Select the Rest duty mode for both driver and co driver.
            aTestStepList.Add(new DataModels.BenchTestStep("SetDriverCrewDutyModesForS", new string[] { GenericRes.Utils.Translate("Rest"), GenericRes.Utils.Translate("Rest"), "180" }, 3, EnumBenchTestCommand.Wait, new string[] { "Both", "Rest" }, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0));
            // Unnamed chart advance of 180 s that follows the Rest pair.
            aTestStepList.Add(new DataModels.BenchTestStep("", null, 0, EnumBenchTestCommand.AdvanceAnalogueGraph, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 180, false, 0, 0, 0)); //Advance the chart.
            // Final technician check of the recorded chart, before the test ends.
            aTestStepList.Add(new DataModels.BenchTestStep("OpenDrawerAndCompareChartWithThe", null, 5, EnumBenchTestCommand.Wait, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0)); //Open the drawer and compare the recorded chart.
            // EndTest closes the sequence, so it must stay the last entry.
            aTestStepList.Add(new DataModels.BenchTestStep("", null, 0, EnumBenchTestCommand.EndTest, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0));
            return aTestStepList;
        }
    }
}
