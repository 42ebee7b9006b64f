/*
 * Builds and returns one fixed, ordered script of bench-test steps as a list of BenchTestStep
 * objects, each given as 27 positional constructor arguments. The script runs through a group of
 * speed-scale rows, a series of instruction rows, nine six-row speed-check blocks, three duty-mode
 * pairs, an odometer comparison and a final print-dialog row. Nothing is computed or branched on:
 * every row is a literal, apart from the Translate calls, so the returned order is exactly the
 * order of the Add calls below. Callers get the steps in that order, and moving a row moves it in
 * the script.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders.NonRadio
{
	using System.Collections.Generic;

	using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
	using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
	using Fenmerex.WP.Common.XCut.Enum;

	/// <summary>
	/// Adds a single override to BenchTestDataProviderBase and holds no fields. All of its
	/// behaviour lives in the literal rows of GetTestSteps.
	/// </summary>
	public class BelgianNonRadioBenchTestDataProvider : BenchTestDataProviderBase
	{
		/// <summary>
		/// Creates a new list and new BenchTestStep objects on every call. A caller can therefore
		/// edit or reorder the returned list without changing what the next call returns. There are
		/// 92 Add calls, all unconditional, so the result always has 92 entries in the order
		/// written.
		/// </summary>
		public override List<IBenchTestStep> GetTestSteps(int benchTestType)
		{
			// The list starts empty and only grows through the Add calls below. No row is removed
			// or inserted out of sequence, so list position equals source position.
			var testSteps =  new List<IBenchTestStep>();

			// Opening row of the speed-scale group. It has command None, null values and 1 as its
			// third argument, and it is followed by five KmPerH rows and then by two five-row runs
			// that repeat the same five speeds.
			testSteps.Add(new BenchTestStep("SelectSpeedScale"		                            , null					, 1  , EnumBenchTestCommand.None                      , null    , 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 1, "", false, false, false, 0, false, false));
			// The five KmPerH rows pass the speeds 100, 125, 140, 160 and 180 as their only value.
			// Their third argument climbs 3, 5, 7, 9, 11 across them, and each carries 5 in its
			// eleventh argument. Adding or removing a speed here means changing the matching
			// WaitForSec and SelectSpeedScale rows below as well, because those repeat the same
			// five speeds in the same order.
			testSteps.Add(new BenchTestStep("KmPerH"				                            , new[]{"100"}			, 3  , EnumBenchTestCommand.None                      , null    , 0, 0, false, 0, 0, 5, 1, 0, false, false, 0, false, 0, 0, 1, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep("KmPerH"				                            , new[]{"125"}			, 5  , EnumBenchTestCommand.None                      , null    , 0, 0, false, 0, 0, 5, 1, 0, false, false, 0, false, 0, 0, 1, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep("KmPerH"				                            , new[]{"140"}			, 7  , EnumBenchTestCommand.None                      , null    , 0, 0, false, 0, 0, 5, 1, 0, false, false, 0, false, 0, 0, 1, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep("KmPerH"				                            , new[]{"160"}			, 9  , EnumBenchTestCommand.None                      , null    , 0, 0, false, 0, 0, 5, 1, 0, false, false, 0, false, 0, 0, 1, "", false, false, false, 0, false, false));
			// This 180 row is the only KmPerH row whose eighth argument is true. In the other four
			// rows of this group that flag is false.
			testSteps.Add(new BenchTestStep("KmPerH"				                            , new[]{"180"}			, 11 , EnumBenchTestCommand.None                      , null    , 0, 0, true , 0, 0, 5, 1, 0, false, false, 0, false, 0, 0, 1, "", false, false, false, 0, false, false));
			// The five WaitForSec rows carry the same speeds as the KmPerH rows, as command
			// arguments rather than values. Their eighteenth argument counts down 4, 3, 2, 1, 0
			// while the speeds rise. For example, "100" is paired with 4 and "180" with 0.
			testSteps.Add(new BenchTestStep(""					                                , null					, 0  , EnumBenchTestCommand.WaitForSec                , new[]{"100"}	, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 4, 0, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep(""					                                , null					, 0  , EnumBenchTestCommand.WaitForSec                , new[]{"125"}	, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 3, 0, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep(""					                                , null					, 0  , EnumBenchTestCommand.WaitForSec                , new[]{"140"}	, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 2, 0, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep(""					                                , null					, 0  , EnumBenchTestCommand.WaitForSec                , new[]{"160"}	, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 1, 0, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep(""					                                , null					, 0  , EnumBenchTestCommand.WaitForSec                , new[]{"180"}	, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
			// The five SelectSpeedScale command rows repeat that pairing but move the speed into
			// the nineteenth argument: 4 with 100, 3 with 125, and so on down to 0 with 180. Each
			// of them sets the seventeenth argument to true and has 1 as its third argument, even
			// though its name is empty.
			testSteps.Add(new BenchTestStep(""					                                , null					, 1  , EnumBenchTestCommand.SelectSpeedScale          , null    , 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true , 4, 100, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep(""					                                , null					, 1  , EnumBenchTestCommand.SelectSpeedScale          , null    , 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true , 3, 125, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep(""					                                , null					, 1  , EnumBenchTestCommand.SelectSpeedScale          , null    , 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true , 2, 140, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep(""					                                , null					, 1  , EnumBenchTestCommand.SelectSpeedScale          , null    , 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true , 1, 160, 0, "", false, false, false, 0, false, false));
			// The last SelectSpeedScale row, 0 with 180, is the only row in the whole list whose
			// twenty-second argument is true.
			testSteps.Add(new BenchTestStep(""					                                , null					, 1  , EnumBenchTestCommand.SelectSpeedScale          , null    , 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true , 0, 180, 0, "", true , false, false, 0, false, false));
			// The instruction rows from here to NoteOdometer share one layout: command None, the
			// eighth argument true, and 1 in the eleventh argument. Their third argument counts up
			// 2 through 11, with only the values array and that counter differing between them.
			testSteps.Add(new BenchTestStep("CheckTachographSettingsConnectDriveLeadSwitch"	, null					, 2  , EnumBenchTestCommand.None                      , null    , 0, 0, true , 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep("ItIsAMandatoryRequirementToPerform"	            , null					, 3  , EnumBenchTestCommand.None                      , null    , 0, 0, true , 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep("VerifyTellTaleTurnsAndBulbsWork"		            , null					, 4  , EnumBenchTestCommand.None                      , null    , 0, 0, true , 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep("FitTestChartsAndCloseDrawerCheck"		            , null					, 5  , EnumBenchTestCommand.None                      , null    , 0, 0, true , 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
			// Translate runs while the list is being built. The value stored is whatever text it
			// returns at the moment GetTestSteps is called, not the key "Work".
			testSteps.Add(new BenchTestStep("SetDriver12To"			                            , new[]{Resources.Utils.Translate("Work")}	, 6  , EnumBenchTestCommand.None  , null    , 0, 0, true , 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
			// The first value "60" is repeated in the sixth argument and the second value "10" in
			// the sixteenth. The row waits on WaitToTransmitterText with the command argument
			// "Continue", so the two copies of each number have to be kept in step when one is
			// edited.
			testSteps.Add(new BenchTestStep("KmPerHForS"			                            , new[]{"60","10"}		, 7  , EnumBenchTestCommand.WaitToTransmitterText     , new[]{"Continue"}	, 60, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 0, 0, "", false, false, false, 0, false, false));
			// Uses the same command and "Continue" argument as the row before, and also has 10 in
			// the sixteenth argument. It is the only row with the twenty-sixth argument set to
			// true, and its values array holds four strings where the row above holds two.
			testSteps.Add(new BenchTestStep("KmForSec2"				                            , new[]{"60","10","0","10"}	, 8  , EnumBenchTestCommand.WaitToTransmitterText , new[]{"Continue"}	, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 0, 0, "", false, false, false, 0, true , false));
			// Passes the two literal strings "00:00" and "5" as values. This instruction row
			// otherwise shares the None-command layout of its neighbours.
			testSteps.Add(new BenchTestStep("OpenDrawerAndVerifyClockToChart"		            , new[]{"00:00","5"}	, 9  , EnumBenchTestCommand.None                      , null    , 0, 0, true , 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep("CloseDrawer"			                            , null					, 10 , EnumBenchTestCommand.None                      , null    , 0, 0, true , 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep("NoteOdometer"			                            , null					, 11 , EnumBenchTestCommand.None                      , null    , 0, 0, true , 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
			// A FunctionCall row with an empty name, null values and null command arguments. It
			// directly precedes the first speed-check block, so its position relative to that
			// block is set purely by list order.
			testSteps.Add(new BenchTestStep(""					                                , null					, 0  , EnumBenchTestCommand.FunctionCall              , null    , 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
			// Starts the first of nine speed-check blocks, each made of six rows in a fixed order:
			// CompareValues, CheckArrayReferencedValue, SubtractInts, SubtractInts,
			// CheckRangesText, WaitSecWithText. In the CompareValues row the compared number
			// appears three times: twice in the values, once after "@ActualValueText@" in the
			// command arguments, and again as the sixth argument. Here that number is 39 while the
			// block's later rows use 40. This row also sets the seventeenth argument to true,
			// which the CompareValues rows of the 80 and 100 blocks do not.
			testSteps.Add(new BenchTestStep(""					                                , new[]{"39","39"}		, 0  , EnumBenchTestCommand.CompareValues             , new[]{"@ActualValueText@","39"}	, 39, 0, false, 0, 0, 1, 1, 0, false, false, 0, true , 0, 0, 0, "", false, false, false, 0, false, false));
			// Pairs "@ActualValueText@" with the block's speed, 40 here. Every
			// CheckArrayReferencedValue row in the list uses 1, 2 and 3 in the ninth, tenth and
			// eleventh arguments and sets the eighth to true. The literal token is only passed
			// through here as text.
			testSteps.Add(new BenchTestStep("SpeedKmPerHPointerToKmPerH"		                , new[]{"@ActualValueText@","40"}	, 2  , EnumBenchTestCommand.CheckArrayReferencedValue , null    , 0, 0, true , 1, 2, 3, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
			// The two SubtractInts rows of every block are identical apart from the repeated speed
			// in the first one's values. The first uses {"-2","1"} with -1 in the eighteenth
			// argument, and the second uses {"-3","-1"} with -2 and null values.
			testSteps.Add(new BenchTestStep(""					                                , new[]{"@ActualValueText@","40"}	, 0  , EnumBenchTestCommand.SubtractInts              , new[]{"-2","1"}		, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -1, 0, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep(""					                                , null					, 0  , EnumBenchTestCommand.SubtractInts              , new[]{"-3","-1"}		, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -2, 0, 0, "", false, false, false, 0, false, false));
			// Closes the measured part of the block with "@ActualValueText@" and "120" as values
			// and 120 in the sixteenth argument. This CheckRangesText layout is repeated unchanged
			// in all nine blocks; only the third argument differs.
			testSteps.Add(new BenchTestStep("SpeedKmPerHForS"		                            , new[]{"@ActualValueText@","120"}	, 3  , EnumBenchTestCommand.CheckRangesText           , new[]{"@ActualValueText@"}	, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 0, 0, "", false, false, false, 0, false, false));
			// In the 40, 80 and first 100 blocks the closing WaitSecWithText row has null values
			// and arguments. From the 125 block onward it carries {"-1"} in both places instead.
			testSteps.Add(new BenchTestStep(""					                                , null					, 0  , EnumBenchTestCommand.WaitSecWithText           , null    , 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
			// Second block, for 80. Its CompareValues row uses 79, one below the speed, the same
			// offset the 40 block used with 39.
			testSteps.Add(new BenchTestStep(""					                                , new[]{"79","79"}		, 0  , EnumBenchTestCommand.CompareValues             , new[]{"@ActualValueText@","79"}	, 79, 0, false, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep("SpeedKmPerHPointerToKmPerH"		                , new[]{"@ActualValueText@","80"}	, 5  , EnumBenchTestCommand.CheckArrayReferencedValue , null    , 0, 0, true , 1, 2, 3, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep(""					                                , new[]{"@ActualValueText@","80"}	, 0  , EnumBenchTestCommand.SubtractInts              , new[]{"-2","1"}		, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -1, 0, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep(""					                                , null					, 0  , EnumBenchTestCommand.SubtractInts              , new[]{"-3","-1"}		, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -2, 0, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep("SpeedKmPerHForS"		                            , new[]{"@ActualValueText@","120"}	, 6  , EnumBenchTestCommand.CheckRangesText           , new[]{"@ActualValueText@"}	, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 0, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep(""					                                , null					, 0  , EnumBenchTestCommand.WaitSecWithText           , null    , 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
			// Block for 100. From here through the 180 block, every row of a block carries that
			// block's speed in the nineteenth argument: 100 here, then 125, 140, 160 and 180. The
			// 40 and 80 blocks and the two closing blocks leave it at 0.
			testSteps.Add(new BenchTestStep(""					                                , new[]{"99","99"}		, 0  , EnumBenchTestCommand.CompareValues             , new[]{"@ActualValueText@","99"}	, 99, 0, false, 0, 0, 1, 1, 0, false, false, 0, false, 0, 100, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep("SpeedKmPerHPointerToKmPerH"		                , new[]{"@ActualValueText@","100"}	, 8  , EnumBenchTestCommand.CheckArrayReferencedValue , null    , 0, 0, true , 1, 2, 3, 1, 0, false, false, 0, false, 0, 100, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep(""					                                , new[]{"@ActualValueText@","100"}	, 0  , EnumBenchTestCommand.SubtractInts              , new[]{"-2","1"}		, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -1, 100, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep(""					                                , null					, 0  , EnumBenchTestCommand.SubtractInts              , new[]{"-3","-1"}		, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -2, 100, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep("SpeedKmPerHForS"		                            , new[]{"@ActualValueText@","120"}	, 9  , EnumBenchTestCommand.CheckRangesText           , new[]{"@ActualValueText@"}	, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 100, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep(""					                                , null					, 0  , EnumBenchTestCommand.WaitSecWithText           , null    , 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 100, 0, "", false, false, false, 0, false, false));
			// Block for 125. It compares 124 and follows the one-below pattern. Its rows reuse the
			// third-argument values 8 and 9, as do the 140, 160 and 180 blocks, so the counter
			// does not rise between these blocks.
			testSteps.Add(new BenchTestStep(""					                                , new[]{"124","124"}	, 0  , EnumBenchTestCommand.CompareValues             , new[]{"@ActualValueText@","124"}	, 124, 0, false, 0, 0, 1, 1, 0, false, false, 0, false, 0, 125, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep("SpeedKmPerHPointerToKmPerH"		                , new[]{"@ActualValueText@","125"}	, 8  , EnumBenchTestCommand.CheckArrayReferencedValue , null    , 0, 0, true , 1, 2, 3, 1, 0, false, false, 0, false, 0, 125, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep(""					                                , new[]{"@ActualValueText@","125"}	, 0  , EnumBenchTestCommand.SubtractInts              , new[]{"-2","1"}		, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -1, 125, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep(""					                                , null					, 0  , EnumBenchTestCommand.SubtractInts              , new[]{"-3","-1"}		, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -2, 125, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep("SpeedKmPerHForS"		                            , new[]{"@ActualValueText@","120"}	, 9  , EnumBenchTestCommand.CheckRangesText           , new[]{"@ActualValueText@"}	, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 125, 0, "", false, false, false, 0, false, false));
			// The first closing row in the list to carry {"-1"} as both its values and its command
			// arguments. Every later WaitSecWithText row keeps that form.
			testSteps.Add(new BenchTestStep(""					                                , new[]{"-1"}			, 0  , EnumBenchTestCommand.WaitSecWithText           , new[]{"-1"}		, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 125, 0, "", false, false, false, 0, false, false));
			// Block for 140, comparing 139 and carrying 140 in the nineteenth argument on all six
			// rows.
			testSteps.Add(new BenchTestStep(""					                                , new[]{"139","139"}	, 0  , EnumBenchTestCommand.CompareValues             , new[]{"@ActualValueText@","139"}	, 139, 0, false, 0, 0, 1, 1, 0, false, false, 0, false, 0, 140, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep("SpeedKmPerHPointerToKmPerH"		                , new[]{"@ActualValueText@","140"}	, 8  , EnumBenchTestCommand.CheckArrayReferencedValue , null    , 0, 0, true , 1, 2, 3, 1, 0, false, false, 0, false, 0, 140, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep(""					                                , new[]{"@ActualValueText@","140"}	, 0  , EnumBenchTestCommand.SubtractInts              , new[]{"-2","1"}		, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -1, 140, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep(""					                                , null					, 0  , EnumBenchTestCommand.SubtractInts              , new[]{"-3","-1"}		, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -2, 140, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep("SpeedKmPerHForS"		                            , new[]{"@ActualValueText@","120"}	, 9  , EnumBenchTestCommand.CheckRangesText           , new[]{"@ActualValueText@"}	, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 140, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep(""					                                , new[]{"-1"}			, 0  , EnumBenchTestCommand.WaitSecWithText           , new[]{"-1"}		, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 140, 0, "", false, false, false, 0, false, false));
			// Block for 160, comparing 159 and carrying 160 in the nineteenth argument on all six
			// rows.
			testSteps.Add(new BenchTestStep(""					                                , new[]{"159","159"}	, 0  , EnumBenchTestCommand.CompareValues             , new[]{"@ActualValueText@","159"}	, 159, 0, false, 0, 0, 1, 1, 0, false, false, 0, false, 0, 160, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep("SpeedKmPerHPointerToKmPerH"		                , new[]{"@ActualValueText@","160"}	, 8  , EnumBenchTestCommand.CheckArrayReferencedValue , null    , 0, 0, true , 1, 2, 3, 1, 0, false, false, 0, false, 0, 160, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep(""					                                , new[]{"@ActualValueText@","160"}	, 0  , EnumBenchTestCommand.SubtractInts              , new[]{"-2","1"}		, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -1, 160, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep(""					                                , null					, 0  , EnumBenchTestCommand.SubtractInts              , new[]{"-3","-1"}		, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -2, 160, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep("SpeedKmPerHForS"		                            , new[]{"@ActualValueText@","120"}	, 9  , EnumBenchTestCommand.CheckRangesText           , new[]{"@ActualValueText@"}	, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 160, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep(""					                                , new[]{"-1"}			, 0  , EnumBenchTestCommand.WaitSecWithText           , new[]{"-1"}		, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 160, 0, "", false, false, false, 0, false, false));
			// Block for 180 and the last of the rising blocks. It compares 179 and carries 180 in
			// the nineteenth argument.
			testSteps.Add(new BenchTestStep(""					                                , new[]{"179","179"}	, 0  , EnumBenchTestCommand.CompareValues             , new[]{"@ActualValueText@","179"}	, 179, 0, false, 0, 0, 1, 1, 0, false, false, 0, false, 0, 180, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep("SpeedKmPerHPointerToKmPerH"		                , new[]{"@ActualValueText@","180"}	, 8  , EnumBenchTestCommand.CheckArrayReferencedValue , null    , 0, 0, true , 1, 2, 3, 1, 0, false, false, 0, false, 0, 180, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep(""					                                , new[]{"@ActualValueText@","180"}	, 0  , EnumBenchTestCommand.SubtractInts              , new[]{"-2","1"}		, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -1, 180, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep(""					                                , null					, 0  , EnumBenchTestCommand.SubtractInts              , new[]{"-3","-1"}		, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -2, 180, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep("SpeedKmPerHForS"		                            , new[]{"@ActualValueText@","120"}	, 9  , EnumBenchTestCommand.CheckRangesText           , new[]{"@ActualValueText@"}	, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 180, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep(""					                                , new[]{"-1"}			, 0  , EnumBenchTestCommand.WaitSecWithText           , new[]{"-1"}		, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 180, 0, "", false, false, false, 0, false, false));
			// The speeds now go back down, and the compared number moves to one above the block
			// speed. Here 101 is checked against 100, where the rising 100 block checked 99. This
			// CompareValues row again sets the seventeenth argument to true, as the 40 block did,
			// and its block returns the nineteenth argument to 0.
			testSteps.Add(new BenchTestStep(""					                                , new[]{"101","101"}	, 0  , EnumBenchTestCommand.CompareValues             , new[]{"@ActualValueText@","101"}	, 101, 0, false, 0, 0, 1, 1, 0, false, false, 0, true , 0, 0, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep("SpeedKmPerHPointerToKmPerH"		                , new[]{"@ActualValueText@","100"}	, 1  , EnumBenchTestCommand.CheckArrayReferencedValue , null    , 0, 0, true , 1, 2, 3, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep(""					                                , new[]{"@ActualValueText@","100"}	, 0  , EnumBenchTestCommand.SubtractInts              , new[]{"-2","1"}		, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -1, 0, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep(""					                                , null					, 0  , EnumBenchTestCommand.SubtractInts              , new[]{"-3","-1"}		, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -2, 0, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep("SpeedKmPerHForS"		                            , new[]{"@ActualValueText@","120"}	, 2  , EnumBenchTestCommand.CheckRangesText           , new[]{"@ActualValueText@"}	, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 0, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep(""					                                , new[]{"-1"}			, 0  , EnumBenchTestCommand.WaitSecWithText           , new[]{"-1"}		, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
			// Final block: 61 is compared against a speed of 60, keeping the one-above offset of
			// the falling side. The third arguments of its rows are 4 and 5.
			testSteps.Add(new BenchTestStep(""					                                , new[]{"61","61"}		, 0  , EnumBenchTestCommand.CompareValues             , new[]{"@ActualValueText@","61"}	, 61, 0, false, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep("SpeedKmPerHPointerToKmPerH"		                , new[]{"@ActualValueText@","60"}	, 4  , EnumBenchTestCommand.CheckArrayReferencedValue , null    , 0, 0, true , 1, 2, 3, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep(""					                                , new[]{"@ActualValueText@","60"}	, 0  , EnumBenchTestCommand.SubtractInts              , new[]{"-2","1"}		, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -1, 0, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep(""					                                , null					, 0  , EnumBenchTestCommand.SubtractInts              , new[]{"-3","-1"}		, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, -2, 0, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep("SpeedKmPerHForS"		                            , new[]{"@ActualValueText@","120"}	, 5  , EnumBenchTestCommand.CheckRangesText           , new[]{"@ActualValueText@"}	, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 0, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep(""					                                , new[]{"-1"}			, 0  , EnumBenchTestCommand.WaitSecWithText           , new[]{"-1"}		, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
			// A Delay row with no values, arguments or non-zero numbers. It sits between the last
			// speed-check block and the Stop wait.
			testSteps.Add(new BenchTestStep(""					                                , null					, 0  , EnumBenchTestCommand.Delay                     , null    , 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
			// Waits on WaitToTransmitterText with "Stop". The earlier transmitter waits used
			// "Continue", and this is the only row with the "Stop" argument.
			testSteps.Add(new BenchTestStep(""					                                , null					, 0  , EnumBenchTestCommand.WaitToTransmitterText     , new[]{"Stop"}	, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
			// Starts three pairs of rows, for "Work", "Available" and "Rest". In each pair, an
			// instruction row passes the translated mode twice plus "120" as values, and is
			// followed by a "ForSecs" row with the same third argument: 7, 8 and 9.
			testSteps.Add(new BenchTestStep("SetDriverCrewDutyModesForS"		                , new[]{Resources.Utils.Translate("Work"), Resources.Utils.Translate("Work"), "120"}	, 7  , EnumBenchTestCommand.None	, null	, 0, 0, true , 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
			// The WaitForDutyModes row of each pair passes the untranslated mode after "Both" as
			// command arguments. The translated mode and "120" go in the values, with 120 repeated
			// in the sixteenth argument. The translated text and the literal here are separate
			// strings, so changing a mode means editing both.
			testSteps.Add(new BenchTestStep("ForSecs"				                            , new[]{Resources.Utils.Translate("Work"), "120"}	, 7  , EnumBenchTestCommand.WaitForDutyModes	, new[]{"Both", "Work"}	, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 0, 0, "", false, false, false, 0, false, false));
			// Second duty-mode pair, "Available". It has the same layout as the "Work" pair, with
			// the third argument 8.
			testSteps.Add(new BenchTestStep("SetDriverCrewDutyModesForS"		                , new[]{Resources.Utils.Translate("Available"), Resources.Utils.Translate("Available"), "120"}	, 8  , EnumBenchTestCommand.None	, null	, 0, 0, true , 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep("ForSecs"				                            , new[]{Resources.Utils.Translate("Available"), "120"}	, 8  , EnumBenchTestCommand.WaitForDutyModes	, new[]{"Both", "Available"}	, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 0, 0, "", false, false, false, 0, false, false));
			// Third duty-mode pair, "Rest", with the third argument 9. Its following ForSecs row
			// is the last wait in the script.
			testSteps.Add(new BenchTestStep("SetDriverCrewDutyModesForS"		                , new[]{Resources.Utils.Translate("Rest"), Resources.Utils.Translate("Rest"), "120"}	, 9  , EnumBenchTestCommand.None	, null	, 0, 0, true , 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
			testSteps.Add(new BenchTestStep("ForSecs"				                            , new[]{Resources.Utils.Translate("Rest"), "120"}	, 9  , EnumBenchTestCommand.WaitForDutyModes	, new[]{"Both", "Rest"}	, 0, 0, false, 0, 0, 0, 1, 0, false, false, 120, false, 0, 0, 0, "", false, false, false, 0, false, false));
			// The only CompareDifferenceDistanceAndOdometer row. It passes "@ActualValueText@" in
			// both the values and the command arguments, and comes after the NoteOdometer
			// instruction row, which appears much earlier in the list.
			testSteps.Add(new BenchTestStep("CheckOdometerPlusKm"	                            , new[]{"@ActualValueText@"}	, 11 , EnumBenchTestCommand.CompareDifferenceDistanceAndOdometer	, new[]{"@ActualValueText@"}	, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
			// Last instruction row, with the third argument 12. It is one higher than the odometer
			// row before it, both of which follow the duty-mode pairs.
			testSteps.Add(new BenchTestStep("OpenDrawerAndCompareChartWithThe"		            , null					, 12 , EnumBenchTestCommand.None                      , null    , 0, 0, true , 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
			// The ShowPrintDialog row is added last, so it is always the final entry of the
			// returned list.
			testSteps.Add(new BenchTestStep(""					                                , null					, 0  , EnumBenchTestCommand.ShowPrintDialog           , null    , 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
			// Returns the freshly built list itself; no copy or read-only wrapper is made. Changes
			// the caller makes to it stay local to this result.
			return testSteps;
		}
	}
}
