/*
 * Builds the ordered list of steps for a custom bench test and reports whether that test type is
 * currently selected, using stored procedures through the base data provider.
 * GetCustomBenchTestSteps lays out a fixed opening sequence, appends wheel-speed steps and
 * driver-duty steps read from the database, sets each block off with blank separator steps, and
 * ends with two fixed closing steps. Speeds and duties come from the same procedure, called with
 * bench test type 6 and step type 2 or 1 respectively. Rows with a missing step time, or a missing
 * speed, produce no steps. Nothing is cached, so each call queries the database again.
 */
using System.Collections.Generic;
using System.Data;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    /// <summary>
    /// Declares no fields of its own, so each method works only from the database and the fixed
    /// data written here, and the methods may be called in any order.
    /// </summary>
    public class CustomBenchTestDataProvider : DataProviderBase, ICustomBenchTestDataProvider
    {
        public CustomBenchTestDataProvider(string serverName, string databaseName)
            : base(serverName, databaseName)
        {
        }

        /// <summary>
        /// Returns a new list on each call, and the numbering depends on its fixed order. Step
        /// numbers restart at 1 after each blank separator step, which is a NONE step with empty
        /// text whose seventeenth argument is true. Steps with empty text are numbered 0. Two
        /// database queries run partway through, so an exception from either one propagates and no
        /// list is returned.
        /// </summary>
        public List<IBenchTestStep> GetCustomBenchTestSteps()
        {
            List<IBenchTestStep> list = new List<IBenchTestStep>();
            List<IBenchTestStep> speedsList = new List<IBenchTestStep>();
            List<IBenchTestStep> dutiesList = new List<IBenchTestStep>();

            // Each BenchTestStep takes 27 positional arguments. Across every step built here, only
            // these vary: text key, text arguments, step number, command, command arguments, the
            // eighth flag, the eleventh value, the sixteenth value, and the seventeenth,
            // twenty-third and twenty-fourth flags.
            list.Add(new BenchTestStep("CBTItIsAMandatoryRequirementToPerform", null, 1, EnumBenchTestCommand.NONE, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
            // The SPKK command carries 180 as its only command argument, the same figure used by
            // the first fixed wheel-speed step further down.
            list.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SPKK, new string[] { "180" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
            // The placeholder @ActualValueText@ is passed as a literal text argument, and nothing
            // in this class replaces it.
            list.Add(new BenchTestStep("CBTKFactorIsSetTo", new string[] { "@ActualValueText@" }, 2, EnumBenchTestCommand.KF, null, 0, 0, true, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
            list.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.MASTER_NONE, null, 0, 0, true, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));

            // These two steps repeat the text key and the number 3. They differ only in the
            // translated argument and in the twenty-fourth flag, which is true and then false, so
            // the step receives display text rather than the raw word.
            list.Add(new BenchTestStep("CBTAutoDuty", new string[] { Utils.Translate("ON") }, 3, EnumBenchTestCommand.NONE, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, true, true, 0, false, false));
            list.Add(new BenchTestStep("CBTAutoDuty", new string[] { Utils.Translate("Off") }, 3, EnumBenchTestCommand.NONE, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, true, false, 0, false, false));

            list.Add(new BenchTestStep("CBTCheckTachographSettingsConnectDriveLeadSwitch", null, 4, EnumBenchTestCommand.NONE, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
            list.Add(new BenchTestStep("CBTClockAndIllumination", null, 5, EnumBenchTestCommand.NONE, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
            list.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.NONE, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true, 0, 0, 0, "", false, false, false, 0, false, false));

            // The CLOSE_TACH step and the NONE step after it share text and number 1. The first
            // carries the command, and the second carries none and has the twenty-fourth flag
            // false. The open-tachograph pair below follows the same pattern.
            list.Add(new BenchTestStep("CBTPrepChartsAndCloseTacho", null, 1, EnumBenchTestCommand.CLOSE_TACH, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, "", false, true, true, 0, false, false));
            list.Add(new BenchTestStep("CBTPrepChartsAndCloseTacho", null, 1, EnumBenchTestCommand.NONE, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, "", false, true, false, 0, false, false));
            // Empty-text steps are numbered 0, so the following auto-duty steps continue at 2.
            list.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.WP_DOCK, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, true, true, 0, false, false));
            // Two parallel argument arrays are used here: translated words fill the displayed
            // text, while the command arguments keep the untranslated Both and Work. The TO_TACH
            // and FROM_TACH steps share number 2. Only the FROM_TACH step and the set-duty step
            // after it set the eighth flag, which is the same shape each database duty row
            // produces.
            list.Add(new BenchTestStep("CBTSendBothDriverAutoDuty", new string[] { Utils.Translate("Work"), Utils.Translate("Work") }, 2, EnumBenchTestCommand.TO_TACH_USING_NON_TRUSTED_COMMS, new string[] { "Both", "Work" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, true, true, 0, false, false));
            list.Add(new BenchTestStep("CBTSendBothDriverAutoDuty", new string[] { Utils.Translate("Work"), Utils.Translate("Work") }, 2, EnumBenchTestCommand.FROM_TACH_USING_NON_TRUSTED_COMMS, new string[] { "Both", "Work" }, 0, 0, true, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, true, true, 0, false, false));
            list.Add(new BenchTestStep("CBTSetBothDriverDuty", new string[] { Utils.Translate("Work") }, 2, EnumBenchTestCommand.NONE, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, "", false, true, false, 0, false, false));

            // Fixed wheel-speed pair, 180 and then 0. The speed appears as a text argument and as
            // a command argument, and the duration 10 appears as a text argument and as the
            // sixteenth argument. This matches what GetCustomBenchTestSpeeds builds from database
            // rows.
            list.Add(new BenchTestStep("CBTKmPerHForS", new string[] { "180", "10" }, 3, EnumBenchTestCommand.WHEEL_SPEED, new string[] { "180" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 0, 0, "", false, false, false, 0, false, false));
            list.Add(new BenchTestStep("CBTKmPerHForS", new string[] { "0", "10" }, 4, EnumBenchTestCommand.WHEEL_SPEED, new string[] { "0" }, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 0, 0, "", false, false, false, 0, false, false));

            // Numbering continues at 5 after wheel-speed steps 3 and 4, because no separator lies
            // between them.
            list.Add(new BenchTestStep("CBTOpenTachographAndCheckChartToClock", new string[] { "5" }, 5, EnumBenchTestCommand.CLOSE_TACH, new string[] { "0" }, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, "", false, true, true, 0, false, false));
            list.Add(new BenchTestStep("CBTOpenTachographAndCheckChartToClock", new string[] { "5" }, 5, EnumBenchTestCommand.NONE, new string[] { "0" }, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, "", false, true, false, 0, false, false));
            // Two separators close the fixed block. The first also carries WP_DOCK, and the second
            // carries no command.
            list.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.WP_DOCK, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true, 0, 0, 0, "", false, true, true, 0, false, false));
            list.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.NONE, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true, 0, 0, 0, "", false, true, false, 0, false, false));

            // Speed steps are numbered from 1 because of the separator just above. The list may
            // contain its own separators, inserted every eight database rows.
            speedsList = GetCustomBenchTestSpeeds();
            // The loop variable is typed BenchTestStep, so each element is cast. This works
            // because both private builders only ever add BenchTestStep objects.
            foreach (BenchTestStep step in speedsList)
            {
                list.Add(step);
            }

            // This separator is added even when either database list is empty, so two separators
            // can end up next to each other.
            list.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.NONE, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true, 0, 0, 0, "", false, false, false, 0, false, false));

            // Duty steps are numbered by database row rather than by count, so a skipped row
            // leaves a gap in the numbers.
            dutiesList = GetCustomBenchTestDuties();
            foreach (BenchTestStep step in dutiesList)
            {
                list.Add(step);
            }

            list.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.NONE, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true, 0, 0, 0, "", false, false, false, 0, false, false));
            // The closing steps are numbered 1 and 2 because they follow the final separator.
            list.Add(new BenchTestStep("CBTCheckChartRecordings", null, 1, EnumBenchTestCommand.NONE, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));
            list.Add(new BenchTestStep("CBTBenchTestComplete", null, 2, EnumBenchTestCommand.NONE, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false, 0, false, false));

            return list;
        }

        /// <summary>
        /// Reads AnalogueBenchTestType_ID from the first row returned by usp_BenchTestType_Select
        /// and returns true only when it equals 1. Any other value gives false, and any further
        /// rows are ignored.
        /// </summary>
        public bool GetCustomBenchTestSelected()
        {
            bool customBenchTestSelected = false;

            DataTable dt = GetData("usp_BenchTestType_Select", null);

            // An empty result makes Rows[0] throw IndexOutOfRangeException. The unboxing cast
            // below throws InvalidCastException if the column is DBNull or not stored as a short.
            // In both cases the caller gets an exception, not false.
            DataRow dr = dt.Rows[0];
            short type = (short)dr["AnalogueBenchTestType_ID"];

            if (type == 1)
                customBenchTestSelected = true;

            return customBenchTestSelected;
        }

        /// <summary>
        /// Turns each speed row into one WHEEL_SPEED step. Its text arguments are the speed and the
        /// step time, its command argument is the speed, and its sixteenth argument is the step
        /// time as an int. Rows come in the order the procedure returns them. Example: rows (30,
        /// 10) and (60, 20) become steps 1 and 2, with arguments 30/10 and 60/20.
        /// </summary>
        private List<IBenchTestStep> GetCustomBenchTestSpeeds()
        {
            List<IBenchTestStep> benchTestStepList = new List<IBenchTestStep>();
            DBNullConverter dbNullConverter = new DBNullConverter();
            // Both values are overwritten on every row before they are read, so the initial 0
            // never reaches a step.
            int? intSpeed = 0;
            int? intStepTime = 0;
            // countOffset is subtracted from row + 1 so that numbering restarts after each
            // inserted separator.
            int countOffset = 0;

            // Step type 2 returns the rows read here as speeds. Step type 1 returns the duty rows,
            // and the type ID 6 is the same in both queries.
            DataTable dtSpeeds = GetData("usp_BenchTestSteps_Select",
                 new List<SyleliaSqlParameter>
                 {
                     new SyleliaSqlParameter("@benchTestTypeID", SqlDbType.Int, 6, ParameterDirection.Input),
                     new SyleliaSqlParameter("@benchTestStepType", SqlDbType.TinyInt, (byte)2, ParameterDirection.Input)
                 });

            DataRow dr = null;
            for (int row = 0; row < dtSpeeds.Rows.Count; row++)
            {
                dr = dtSpeeds.Rows[row];
                // Both columns are read as nullable ints, and the row adds a step only when both
                // have values.
                intSpeed = dbNullConverter.DBToNullable<int>(dr["Speed"]);
                intStepTime = dbNullConverter.DBToNullable<int>(dr["StepTime"]);

                if (intSpeed.HasValue && intStepTime.HasValue)
                {
                    // Because HasValue was checked, ToString on the nullable ints gives the plain
                    // number. The same speed string serves as both display text and command
                    // argument.
                    benchTestStepList.Add(new BenchTestStep("CBTKmPerHForS",
                                                            new string[] { intSpeed.ToString(), intStepTime.ToString() },
                                                            row + 1 - countOffset,
                                                            EnumBenchTestCommand.WHEEL_SPEED,
                                                            new string[] { intSpeed.ToString() },
                                                            0,
                                                            0,
                                                            false,
                                                            0,
                                                            0,
                                                            0,
                                                            1,
                                                            0,
                                                            false,
                                                            false,
                                                            (int)intStepTime,
                                                            false, 0, 0, 0, "", false, false, false, 0, false, false));

                    // The break depends on the row index, not on how many steps were added, and it
                    // comes after the row's own step. For example, row 7 becomes step 8 and a
                    // separator follows, so countOffset becomes 8. Row 8 then becomes 8 + 1 - 8 =
                    // 1. When row 7 is skipped because of a null, no break is inserted at that
                    // point.
                    if ((row + 1) % 8 == 0)
                    {
                        benchTestStepList.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.NONE, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true, 0, 0, 0, "", false, false, false, 0, false, false));
                        // If row 7 was skipped, countOffset stays 0 until row 15. In that case row
                        // 8 becomes step 9, row 15 becomes step 16, the offset then rises to 8,
                        // and row 16 becomes step 9.
                        countOffset += 8;
                    }
                }
            }
            return benchTestStepList;
        }

        /// <summary>
        /// Each duty row with a step time produces five steps, all numbered row + 1: a TO_TACH
        /// send, a FROM_TACH step with the same arguments, a recording step holding the step time,
        /// a set-duty step, and a second recording step. Rows without a StepTime add nothing but
        /// still use up a number. Unlike the speeds, no separators are inserted. Example: two timed
        /// rows give ten steps, five numbered 1 and five numbered 2.
        /// </summary>
        private List<IBenchTestStep> GetCustomBenchTestDuties()
        {
            List<IBenchTestStep> benchTestStepList = new List<IBenchTestStep>();
            DBNullConverter dbNullConverter = new DBNullConverter();
            byte driverActivityID = 0;
            string driverActivityDescription = string.Empty;
            string driverResourceID = string.Empty;
            int? intStepTime = 0;

            DataTable dtTimings = GetData("usp_BenchTestSteps_Select",
                new List<SyleliaSqlParameter>
                 {
                     new SyleliaSqlParameter("@benchTestTypeID", SqlDbType.Int, 6, ParameterDirection.Input),
                     new SyleliaSqlParameter("@benchTestStepType", SqlDbType.TinyInt, (byte)1, ParameterDirection.Input)
                 });

            DataRow dr = null;
            for (int row = 0; row < dtTimings.Rows.Count; row++)
            {
                dr = dtTimings.Rows[row];
                // These casts run before the StepTime check. So a DBNull or differently typed
                // value in DriverActivity_ID, DriverActivityTypeDescription or DriverResourceID
                // throws InvalidCastException, even for a row that would otherwise be skipped.
                driverActivityID = (byte)dr["DriverActivity_ID"];
                driverActivityDescription = (string)dr["DriverActivityTypeDescription"];
                // DriverResourceID goes through Utils.Translate for every text argument.
                // DriverActivityTypeDescription goes untranslated into the command arguments, next
                // to Both.
                driverResourceID = (string)dr["DriverResourceID"];
                intStepTime = dbNullConverter.DBToNullable<int>(dr["StepTime"]);

                if (intStepTime.HasValue)
                {
                    benchTestStepList.Add(new BenchTestStep("CBTSendBothDriverAutoDuty",
                                                            new string[] { Utils.Translate(driverResourceID), Utils.Translate(driverResourceID), intStepTime.ToString() },
                                                            row + 1,
                                                            EnumBenchTestCommand.TO_TACH_USING_NON_TRUSTED_COMMS,
                                                            new string[] { "Both", driverActivityDescription },
                                                            0,
                                                            0,
                                                            false,
                                                            0,
                                                            0,
                                                            0,
                                                            1,
                                                            0,
                                                            false,
                                                            false,
                                                            0,
                                                            false, 0, 0, 0, "", false, true, true, 0, false, false));

                    // Same text and arguments as the previous step. Only the command and the
                    // eighth flag, which is true here, differ.
                    benchTestStepList.Add(new BenchTestStep("CBTSendBothDriverAutoDuty",
                                                            new string[] { Utils.Translate(driverResourceID), Utils.Translate(driverResourceID), intStepTime.ToString() },
                                                            row + 1,
                                                            EnumBenchTestCommand.FROM_TACH_USING_NON_TRUSTED_COMMS,
                                                            new string[] { "Both", driverActivityDescription },
                                                            0,
                                                            0,
                                                            true,
                                                            0,
                                                            0,
                                                            0,
                                                            1,
                                                            0,
                                                            false,
                                                            false,
                                                            0,
                                                            false, 0, 0, 0, "", false, true, true, 0, false, false));

                    // A recording step takes the translated duty and the time as text, has no
                    // command arguments, and carries the step time as its sixteenth argument, as
                    // the wheel-speed steps do.
                    benchTestStepList.Add(new BenchTestStep("CBTRecordingDuty",
                                                            new string[] { Utils.Translate(driverResourceID), intStepTime.ToString() },
                                                            row + 1,
                                                            EnumBenchTestCommand.FROM_TACH_RECORDING,
                                                            null,
                                                            0,
                                                            0,
                                                            false,
                                                            0,
                                                            0,
                                                            0,
                                                            1,
                                                            0,
                                                            false,
                                                            false,
                                                            (int)intStepTime,
                                                            false,
                                                            0,
                                                            0,
                                                            0,
                                                            "",
                                                            false,
                                                            true,
                                                            true, 0, false, false));

                    // The set-duty step sets the eighth flag and puts 1 in the eleventh argument,
                    // matching the fixed CBTSetBothDriverDuty step in GetCustomBenchTestSteps.
                    benchTestStepList.Add(new BenchTestStep("CBTSetBothDriverDuty", new string[] { Utils.Translate(driverResourceID) }, row + 1, EnumBenchTestCommand.NONE, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, "", false, true, false, 0, false, false));

                    // Repeats the recording step with the twenty-fourth flag false, mirroring the
                    // true-then-false pairs among the fixed steps.
                    benchTestStepList.Add(new BenchTestStep("CBTRecordingDuty",
                                                            new string[] { Utils.Translate(driverResourceID), intStepTime.ToString() },
                                                            row + 1,
                                                            EnumBenchTestCommand.FROM_TACH_RECORDING,
                                                            null,
                                                            0,
                                                            0,
                                                            false,
                                                            0,
                                                            0,
                                                            0,
                                                            1,
                                                            0,
                                                            false,
                                                            false,
                                                            (int)intStepTime,
                                                            false, 0, 0, 0, "", false, true, false, 0, false, false));

                }
            }

            // Returned without a trailing separator, because GetCustomBenchTestSteps adds one
            // after these steps.
            return benchTestStepList;
        }
    }
}
