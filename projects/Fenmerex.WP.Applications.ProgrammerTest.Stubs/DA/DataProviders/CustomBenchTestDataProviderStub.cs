/*
 * Supplies the custom bench test as an ordered list of steps by mixing fixed, hard-coded steps
 * with steps read through the base class's GetData. GetCustomBenchTestSteps builds the whole
 * sequence in a set order: a fixed opening and recording section, then the speed-sweep steps from
 * GetCustomBenchTestSpeeds, then the driver-duty steps from GetCustomBenchTestDuties, then a fixed
 * closing. Both private builders query the same stored procedure with the same test type ID and
 * differ only in the step-type parameter and in how each row becomes steps.
 * GetCustomBenchTestSelected reads a separate stored procedure to report whether the configured
 * analogue bench test type is the custom one.
 */
using System.Collections.Generic;
using System.Data;
using Fenmerex.WP.Applications.Programmer.Libraries.DA;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources;

namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataProviders
{
    /// <summary>
    /// Defines the <see cref="CustomBenchTestDataProviderStub" />
    /// </summary>
    public class CustomBenchTestDataProviderStub : DataProviderBase, ICustomBenchTestDataProvider
    {
        /// <summary>
        ///    Initializes a new instance of the <see cref="CustomBenchTestDataProviderStub"/> class.
        /// </summary>
        /// <param name="serverName">
        ///    The server name <see cref="string"/>.
        /// </param>
        /// <param name="databaseName">
        ///    The database name <see cref="string"/>.
        /// </param>
        public CustomBenchTestDataProviderStub(string serverName, string databaseName)
            : base(serverName, databaseName) { }

        /// <summary>
        ///    Gets Custom Bench Test Steps.
        /// </summary>
        /// <returns>
        ///    List of IBenchTestStep Bench Test Steps
        /// </returns>
        public List<IBenchTestStep> GetCustomBenchTestSteps()
        {
            // The three lists keep the fixed steps, the speed sweep and the duty steps apart;
            // speedBenchTestSteps and dutyBenchTestSteps start empty and are replaced by the
            // builders' results further down.
            List<IBenchTestStep> recordBenchTestSteps = new List<IBenchTestStep>();
            List<IBenchTestStep> speedBenchTestSteps = new List<IBenchTestStep>();
            List<IBenchTestStep> dutyBenchTestSteps = new List<IBenchTestStep>();
            // benchTestSteps is the same list object as recordBenchTestSteps, not a copy, so every
            // step added below, including the appended speed and duty steps, lands in that one
            // list, which is what the method returns.
            List<IBenchTestStep> benchTestSteps = recordBenchTestSteps;

            // Steps run in the order they are added; the third argument is the step's number
            // within its section, as the numbering in GetCustomBenchTestSpeeds shows, and
            // text-less steps pass 0.
            benchTestSteps.Add(new BenchTestStep("CBTItIsAMandatoryRequirementToPerform", null, 1, EnumBenchTestCommand.OnAValuePressYes, null, 0, 0, true, 0, 0, 1));
            benchTestSteps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.DTCCode, new[] {"180"}, 0, 0, false, 0, 0));
            // The "@ActualValueText@" argument is passed as literal text; nothing in this method
            // replaces it.
            benchTestSteps.Add(new BenchTestStep("CBTKFactorIsSetTo", new[] {"@ActualValueText@"}, 2, EnumBenchTestCommand.DisplayKFactor, null, 0, 0, true, 0, 0));

            benchTestSteps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.RunFirmwareConfigTest, null, 0, 0, true, 0, 0));
            // The ON and Off steps share step number 3 and the same resource key and differ only
            // in the translated argument and the last constructor argument, so both are always in
            // the list.
            benchTestSteps.Add(new BenchTestStep("CBTAutoDuty", new[] {Utils.Translate("ON")}, 3, EnumBenchTestCommand.OnAValuePressYes, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, true, true));
            benchTestSteps.Add(new BenchTestStep("CBTAutoDuty", new[] {Utils.Translate("Off")}, 3, EnumBenchTestCommand.OnAValuePressYes, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, true, false));
            benchTestSteps.Add(new BenchTestStep("CBTCheckTachographSettingsConnectDriveLeadSwitch", null, 4, EnumBenchTestCommand.OnAValuePressYes, null, 0, 0, true, 0, 0, 1));
            benchTestSteps.Add(new BenchTestStep("CBTClockAndIllumination", null, 5, EnumBenchTestCommand.OnAValuePressYes, null, 0, 0, true, 0, 0, 1));

            // A text-less step numbered 0 that passes true in the same argument position where the
            // SectionBoundary steps built by GetCustomBenchTestSpeeds also pass true.
            benchTestSteps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.OnAValuePressYes, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true, 0, 0, 0));
            // Each pair here adds a YesNo variant and a Yes-only variant of the same prompt under
            // the same number; the YesNo one passes an extra trailing true that the Yes-only one
            // omits.
            benchTestSteps.Add(new BenchTestStep("CBTPrepChartsAndCloseTacho", null, 1, EnumBenchTestCommand.OnAValuePressYesNo, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, "", false, true, true));
            benchTestSteps.Add(new BenchTestStep("CBTPrepChartsAndCloseTacho", null, 1, EnumBenchTestCommand.OnAValuePressYes, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, "", false, true));
            benchTestSteps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SectionBoundary, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, true, true));
            // These three steps repeat, with a fixed "Work" activity, the pattern
            // GetCustomBenchTestDuties builds per database row: a DriverDutyCardEvent, a
            // SendBothDriverDutyCardEvent, then a yes prompt.
            benchTestSteps.Add(new BenchTestStep("CBTSendBothDriverAutoDuty", new[] {Utils.Translate("Work"), Utils.Translate("Work")}, 2, EnumBenchTestCommand.DriverDutyCardEvent, new[] {"Both", "Work"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, true, true));
            benchTestSteps.Add(new BenchTestStep("CBTSendBothDriverAutoDuty", new[] {Utils.Translate("Work"), Utils.Translate("Work")}, 2, EnumBenchTestCommand.SendBothDriverDutyCardEvent, new[] {"Both", "Work"}, 0, 0, true, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, true, true));
            benchTestSteps.Add(new BenchTestStep("CBTSetBothDriverDuty", new[] {Utils.Translate("Work")}, 2, EnumBenchTestCommand.OnAValuePressYes, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, "", false, true, false));
            // Drives speed to 180 and then back to 0, each for 10; the value appears both as a
            // text argument and as the numeric argument that GetCustomBenchTestSpeeds fills from
            // the StepTime column.
            benchTestSteps.Add(new BenchTestStep("CBTKmPerHForS", new[] {"180", "10"}, 3, EnumBenchTestCommand.StartSpeedControl, new[] {"180"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 0, 0, "", false, false));
            benchTestSteps.Add(new BenchTestStep("CBTKmPerHForS", new[] {"0", "10"}, 4, EnumBenchTestCommand.StartSpeedControl, new[] {"0"}, 0, 0, false, 0, 0, 0, 1, 0, false, false, 10, false, 0, 0, 0, "", false, false));


            benchTestSteps.Add(new BenchTestStep("CBTOpenTachographAndCheckChartToClock", new[] {"5"}, 5, EnumBenchTestCommand.OnAValuePressYesNo, new[] {"0"}, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, "", false, true, true));
            benchTestSteps.Add(new BenchTestStep("CBTOpenTachographAndCheckChartToClock", new[] {"5"}, 5, EnumBenchTestCommand.OnAValuePressYes, new[] {"0"}, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, "", false, true));
            // Closes the recording section with a SectionBoundary followed by a text-less yes
            // step, before the database-driven speed sweep starts.
            benchTestSteps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SectionBoundary, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true, 0, 0, 0, "", false, true, true));
            benchTestSteps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.OnAValuePressYes, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true, 0, 0, 0, "", false, true, false));

            // Add the speed & duty steps.
            speedBenchTestSteps = GetCustomBenchTestSpeeds();
            // The cast to the concrete BenchTestStep succeeds because GetCustomBenchTestSpeeds
            // only creates BenchTestStep objects; any other IBenchTestStep implementation would
            // throw InvalidCastException here. An empty speed table adds nothing and the method
            // carries on.
            foreach (IBenchTestStep step in speedBenchTestSteps)
            {
                BenchTestStep s = (BenchTestStep) step;
                benchTestSteps.Add(s);
            }

            // Separates the speed sweep from the duty steps; it is added even when either database
            // list is empty.
            benchTestSteps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.OnAValuePressYes, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true, 0, 0, 0, "", false, false, false));
            // Each duty row with a StepTime yields four steps, so two such rows add eight steps
            // here.
            dutyBenchTestSteps = GetCustomBenchTestDuties();
            foreach (IBenchTestStep step in dutyBenchTestSteps)
            {
                BenchTestStep s = (BenchTestStep) step;
                benchTestSteps.Add(s);
            }

            // Closing sequence: a separator, the chart recordings check and the completion prompt,
            // always added last in this order.
            benchTestSteps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.OnAValuePressYes, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true, 0, 0, 0, "", false, false, false));
            benchTestSteps.Add(new BenchTestStep("CBTCheckChartRecordings", null, 1, EnumBenchTestCommand.OnAValuePressYes, null, 0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false));
            benchTestSteps.Add(new BenchTestStep("CBTBenchTestComplete", null, 2, EnumBenchTestCommand.OnAValuePressYes, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, false, false));
            // Nothing is cached: every call rebuilds the list and runs both stored procedure
            // queries again.
            return benchTestSteps;
        }

        /// <summary>
        ///     Gets Custom Bench Test Selected.
        /// </summary>
        /// <returns> True is custom test. </returns>
        public bool GetCustomBenchTestSelected()
        {
            bool returnValue = false;
            DataTable dataTable;
            short analogueBenchTestType;

            // Only the first row of the result is read; an empty result makes Rows[0] throw
            // IndexOutOfRangeException rather than return false.
            dataTable = GetData("usp_BenchTestType_Select");
            DataRow dr = dataTable.Rows[0];

            // The unboxing cast requires the column to hold a short (SQL smallint); a DBNull or
            // any other numeric type throws InvalidCastException.
            analogueBenchTestType = (short) dr["AnalogueBenchTestType_ID"];

            // Any other type ID, such as 0 or 2, leaves the result false.
            if (analogueBenchTestType == 1)
            {
                // 1 = Custom Bench Test.
                returnValue = true;
            }

            return returnValue;
        }

        #region Private Methods

            /// <summary>
            /// Gets the CBTSpeeds bench test steps.
            /// </summary>
            /// <returns>List of IBenchTestStep</returns>
            private List<IBenchTestStep> GetCustomBenchTestSpeeds()
            {
                List<IBenchTestStep> benchTestSteps = new List<IBenchTestStep>();
                DBNullConverter nullConverter = new DBNullConverter();
                int? speed = 0;
                int? stepTime = 0;
                // lineJump counts how many step numbers earlier sections have consumed, so
                // subtracting it restarts numbering at 1 after each boundary.
                int lineJump = 0;

                // Speed-sweep rows for bench test type 6; the order in which the procedure returns
                // rows becomes the step order, since nothing here sorts them.
                DataTable dtBenchTestSteps = GetData("usp_BenchTestSteps_Select",
                    new List<SyleliaSqlParameter>
                    {
                        new SyleliaSqlParameter("@benchTestTypeID", SqlDbType.Int, 6,ParameterDirection.Input),
                        new SyleliaSqlParameter("@benchTestStepType", SqlDbType.TinyInt, (byte)EnumBenchTestStepType.SpeedSweep, ParameterDirection.Input)
                    });

                DataRow dr = null;

                // Step numbers follow the row index, not the count of steps added: with ten rows
                // where row 2 has a null Speed, steps are numbered 1, 2, 4, 5, 6, 7, 8, then a
                // boundary, then 1, 2 for rows 8 and 9.
                for (int row = 0; row < dtBenchTestSteps.Rows.Count; row++)
                {
                    dr = dtBenchTestSteps.Rows[row];

                    // Reading both columns as nullable ints lets a missing Speed or StepTime skip
                    // the row below instead of failing a cast.
                    speed = nullConverter.DBToNullable<int>(dr["Speed"]);
                    stepTime = nullConverter.DBToNullable<int>(dr["StepTime"]);

                    if (speed != null && stepTime != null)
                    {
                        // stepTime is passed twice: as text for the CBTKmPerHForS arguments and as
                        // the numeric argument in the same position where the fixed speed steps in
                        // GetCustomBenchTestSteps pass 10.
                        benchTestSteps.Add(new BenchTestStep("CBTKmPerHForS",
                                                             new[] { speed.ToString(), stepTime.ToString() },
                                                             row + 1 - lineJump,
                                                             EnumBenchTestCommand.StartSpeedControl, new[] { speed.ToString() },
                                                             0,
                                                             0, false, 0, 0, 0, 1, 0, false, false, stepTime.Value, false, 0, 0, 0));

                        // Inserts a section boundary after the 8th, 16th, 24th... row (row 7, 15,
                        // 23...), so each section is numbered 1 to 8, but only when that row produced
                        // a step; a row skipped for a null Speed or StepTime at such an index inserts
                        // no boundary and adds nothing to lineJump.
                        if ((row + 1) % 8 == 0)
                        {
                            benchTestSteps.Add(new BenchTestStep("", null, 0, EnumBenchTestCommand.SectionBoundary, null, 0, 0, false, 0, 0, 0, 1, 0, false, false, 0, true, 0, 0, 0));
                            lineJump += 8;
                        }
                    }

                }

                return benchTestSteps;
            }

            /// <summary>
            /// Gets the CBTDuties bench test steps.
            /// </summary>
            /// <returns>List of IBenchTestStep</returns>
            private List<IBenchTestStep> GetCustomBenchTestDuties()
            {
                List<IBenchTestStep> benchTestSteps = new List<IBenchTestStep>();
                DBNullConverter nullConverter = new DBNullConverter();

                byte driverActivityType = 0;
                string driverActivityDesc = string.Empty;
                string driverResource = string.Empty;
                int? stepTime = 0;

                // Same procedure and test type as the speed sweep, filtered to the Duty step type.
                DataTable dtBenchTestSteps = GetData("usp_BenchTestSteps_Select", 
                    new List<SyleliaSqlParameter>
                    {
                        new SyleliaSqlParameter("@benchTestTypeID", SqlDbType.Int, 6,ParameterDirection.Input),
                        new SyleliaSqlParameter("@benchTestStepType", SqlDbType.TinyInt, (byte)EnumBenchTestStepType.Duty, ParameterDirection.Input)
                    });

                DataRow dr = null;

                for (int row = 0; row < dtBenchTestSteps.Rows.Count; row++)
                {
                    dr = dtBenchTestSteps.Rows[row];

                    // These direct casts need non-null values of exactly byte and string; a DBNull
                    // in any of these three columns throws InvalidCastException, unlike StepTime,
                    // which may be null.
                    driverActivityType = (byte)dr["DriverActivity_ID"];
                    driverActivityDesc = (string)dr["DriverActivityTypeDescription"];
                    driverResource = (string)dr["DriverResourceID"];
                    stepTime = nullConverter.DBToNullable<int>(dr["StepTime"]);

                    // A null StepTime skips the row, but numbers still come from row + 1, so the
                    // following row keeps its own number and a gap appears.
                    if (stepTime != null)
                    {
                        // Each row becomes four steps sharing the number row + 1: for two rows
                        // with StepTimes 60 and 120, numbers run 1, 1, 1, 1, 2, 2, 2, 2. The
                        // resource ID is translated for display, while the activity description
                        // goes untranslated into the command arguments.
                        benchTestSteps.Add(new BenchTestStep("CBTSendBothDriverAutoDuty",
                                                            new[] { Utils.Translate(driverResource), Utils.Translate(driverResource), stepTime.ToString() },
                                                            row + 1,
                                                            EnumBenchTestCommand.DriverDutyCardEvent, new[] { "Both", driverActivityDesc },
                                                            0, 0, false, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, true, true));

                        benchTestSteps.Add(new BenchTestStep("CBTSendBothDriverAutoDuty",
                                                            new[] { Utils.Translate(driverResource), Utils.Translate(driverResource), stepTime.ToString() },
                                                            row + 1,
                                                            EnumBenchTestCommand.SendBothDriverDutyCardEvent, new[] { "Both", driverActivityDesc },
                                                            0, 0, true, 0, 0, 0, 1, 0, false, false, 0, false, 0, 0, 0, "", false, true, true));

                        benchTestSteps.Add(new BenchTestStep("CBTSetBothDriverDuty",
                                                            new[] { Utils.Translate(driverResource) },
                                                            row + 1,
                                                            EnumBenchTestCommand.OnAValuePressYes, null,
                                                            0, 0, true, 0, 0, 1, 1, 0, false, false, 0, false, 0, 0, 0, "", false, true, false));

                        // Only this last step gets stepTime.Value as its numeric argument; the
                        // card event steps pass 0 in that position.
                        benchTestSteps.Add(new BenchTestStep("CBTRecordingDuty",
                                                            new[] { Utils.Translate(driverResource), stepTime.ToString() },
                                                            row + 1,
                                                            EnumBenchTestCommand.CheckRecording, null,
                                                            0, 0, false, 0, 0, 0, 1, 0, false, false, stepTime.Value, false, 0, 0, 0, "", false, true, true));
                    }

                }

                // An empty duty table returns an empty list, so the caller's separators and
                // closing steps follow the speed sweep directly.
                return benchTestSteps;
            }

        #endregion
    }// CustomBenchTestDataProviderStub
}// Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataProviders
