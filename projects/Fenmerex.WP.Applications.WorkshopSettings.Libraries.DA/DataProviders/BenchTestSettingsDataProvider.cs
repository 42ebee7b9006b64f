/*
 * Reads and writes bench-test settings through stored procedures. It uses GetData from
 * DataProviderBase for queries that return a DataTable and Execute for commands that return an
 * int. One method reports whether the stored analogue bench test type is Custom, and one saves the
 * selected type. Three methods handle the step list for a given bench test type: reading it into
 * IBenchTestStep objects, storing one step, and clearing the steps. The base constructor takes the
 * server and database name, and this class keeps no state of its own between calls.
 */
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using Fenmerex.WP.Common.Utils;
using System;
using System.Collections.Generic;
using System.Data;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataProviders
{
    public class BenchTestSettingsDataProvider : DataProviderBase, IBenchTestSettingsDataProvider
    {

        public BenchTestSettingsDataProvider(String serverName, String databaseName)
            : base(serverName, databaseName)
        {

        }

        #region IBenchTestSettingsDataProvider Members

        /// <summary>
        /// Assumes the select returns at least one row, since Rows[0] throws
        /// IndexOutOfRangeException on an empty table. The unboxing cast to short also needs the
        /// column to come back as a 16-bit value.
        /// </summary>
        public bool GetCustomBenchTestSelected()
        {
            bool result = false;
            short benchTestTypeID;
            DataTable table = GetData("usp_BenchTestType_Select", null);
            DataRow row = table.Rows[0];

            benchTestTypeID = (short)row["AnalogueBenchTestType_ID"];
            // Only the first row is read, and the result is true only when its ID equals the
            // numeric value of AnalogueBenchTestTypes.Custom.
            if (benchTestTypeID == (short)Interfaces.Enums.AnalogueBenchTestTypes.Custom)
            {
                result = true;
            }

            return result;
        }

        public int StoreBenchTestStep(IBenchTestStep step)
        {
            int returnVal = 0;

            DBNullConverter convert = new DBNullConverter();

            // Speed and Duration are nullable and go through DBNullConverter before being added;
            // the other step fields are passed as they are.
            object speed = convert.NullableToDB<int>(step.Speed);
            object stepTime = convert.NullableToDB<int>(step.Duration);

            List<SyleliaSqlParameter> storeStepParameters = new List<SyleliaSqlParameter>();

            storeStepParameters.Add(new SyleliaSqlParameter("@benchTestTypeID", SqlDbType.SmallInt, step.BenchTestTypeID, ParameterDirection.Input));
            storeStepParameters.Add(new SyleliaSqlParameter("@stepNumber", SqlDbType.SmallInt, step.StepNumber, ParameterDirection.Input));
            storeStepParameters.Add(new SyleliaSqlParameter("@stepType", SqlDbType.TinyInt, step.StepType, ParameterDirection.Input));
            storeStepParameters.Add(new SyleliaSqlParameter("@driverActivityID", SqlDbType.TinyInt, step.DriverActivityID, ParameterDirection.Input));
            storeStepParameters.Add(new SyleliaSqlParameter("@crewActivityID", SqlDbType.TinyInt, step.CrewActivityID, ParameterDirection.Input));
            storeStepParameters.Add(new SyleliaSqlParameter("@instructionID", SqlDbType.Int, step.InstructionID, ParameterDirection.Input));
            storeStepParameters.Add(new SyleliaSqlParameter("@speed", SqlDbType.Int, speed, ParameterDirection.Input));
            storeStepParameters.Add(new SyleliaSqlParameter("@stepTime", SqlDbType.Int, stepTime, ParameterDirection.Input));
            

            // The result is whatever Execute returns for usp_BenchTestSteps_Update, passed on
            // unchanged.
            returnVal = Execute("usp_BenchTestSteps_Update", storeStepParameters);

            return returnVal;
        }

        public List<IBenchTestStep> GetBenchTestSteps(short benchTestType, byte stepType)
        {
            List<IBenchTestStep> actvities = new List<IBenchTestStep>();
            DBNullConverter converter = new DBNullConverter();

            String procedureName = "usp_BenchTestSteps_Select";

            List<SyleliaSqlParameter> selectParameters = new List<SyleliaSqlParameter>();
            // The type ID is sent as Int here but as SmallInt when a step is stored; the short
            // argument widens without loss.
            selectParameters.Add(new SyleliaSqlParameter("@benchTestTypeID", SqlDbType.Int, benchTestType, ParameterDirection.Input));
            selectParameters.Add(new SyleliaSqlParameter("@benchTestStepType", SqlDbType.TinyInt, stepType, ParameterDirection.Input));

            DataTable table = GetData(procedureName, selectParameters);

            for (int i = 0; i < table.Rows.Count; i++)
            {
                DataRow stepRow = table.Rows[i];

                IBenchTestStep step = new DataModels.BenchTestStep();

                // BenchTestTypeID and StepType come from the arguments, not from the row. The list
                // keeps the row order of the result table, and an empty table gives an empty list.
                step.BenchTestTypeID = benchTestType;
                step.StepNumber = (short)stepRow["StepNumber"];
                step.StepType = stepType;
                // These direct casts need each column to be non-null and of exactly the cast type,
                // or an InvalidCastException is thrown; the instruction text, speed and time
                // columns go through the converter instead.
                step.DriverActivityID = (byte)stepRow["DriverActivity_ID"];
                step.DriverActivityResourceID = (string)stepRow["DriverResourceID"];
                step.CrewActivityID = (byte)stepRow["CrewActivity_ID"];
                step.CrewActivityResourceID = (string)stepRow["CrewResourceID"];
                step.InstructionID = (int)stepRow["Instruction_ID"];
                step.Instruction = converter.DBToType<String>(stepRow["Instruction"]);
                step.InstructionResourceID = converter.DBToType<String>(stepRow["InstructionResourceID"]);
                step.Speed = converter.DBToNullable<int>(stepRow["Speed"]);
                step.Duration = converter.DBToNullable<int>(stepRow["StepTime"]);

                actvities.Add(step);
            }

            return actvities;
        }

        public int ClearBenchTestSteps(short benchTestType)
        {
            String procedureName = "usp_BenchTestSteps_Clear";

            List<SyleliaSqlParameter> parameters = new List<SyleliaSqlParameter>();
            // The short is widened to int explicitly to match the Int parameter type.
            parameters.Add(new SyleliaSqlParameter("@benchTestTypeID", SqlDbType.Int, (int)benchTestType, ParameterDirection.Input));
 
            return Execute(procedureName, parameters);
        }

        public int SaveSelectedBenchTestType(short selectedBenchTestType)
        {
            String procedureName = "usp_AnalogueBenchTestType_Update";

            List<SyleliaSqlParameter> parameters = new List<SyleliaSqlParameter>();
            // Sent as SmallInt, the same 16-bit width that GetCustomBenchTestSelected casts
            // AnalogueBenchTestType_ID to.
            parameters.Add(new SyleliaSqlParameter("@benchTestTypeID", SqlDbType.SmallInt, selectedBenchTestType, ParameterDirection.Input));
            return Execute(procedureName, parameters);
        }
        #endregion
    }
}
