/*
 * Reads and writes the current tachograph calibration values held in the database, each through
 * its own stored procedure, using the GetData and Execute helpers inherited from DataProviderBase
 * with the server and database names passed to the constructor. Every getter runs a select
 * procedure, looks only at the first column of the first returned row, and converts it with
 * DBNullConverter, so both a missing row and a database NULL come back as a null result. Every
 * setter turns its nullable argument into a database value with NullableToDB, sends it as the
 * procedure's single input parameter and returns the integer that Execute reports. The class keeps
 * no state of its own, so the methods can be called in any order.
 */
namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataProviders
{
    using System.Collections.Generic;
    using System.Data;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
    using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
    using Fenmerex.WP.Common.Utils;

    /// <summary>
    /// ProgrammerDataProviderStub class
    /// </summary>
    public class ProgrammerDataProviderStub : DataProviderBase, IProgrammerDataProvider
    {
        /// <summary>
        /// ProgrammerDataProvider constructor
        /// </summary>
        /// <param name="serverName"></param>
        /// <param name="databaseName"></param>
        public ProgrammerDataProviderStub(string serverName, string databaseName)
            : base(serverName, databaseName)
            
        {
        }


        /// <summary>
        /// This method will return the current tacho based on the id
        /// </summary>
        /// <returns></returns>
        public ITachoType GetTachoType()
        {

            // Stays null when the select returns no rows, so callers must handle a null tacho
            // type.
            ITachoType currentTacho = null;
            // Passes null for the parameter list because the selecting procedure takes no
            // arguments.
            DataTable dt = GetData("usp_CurrentTachographType_Select", null);

            // Only the first row is turned into a TachoType; any further rows are ignored.
            if (dt.Rows.Count > 0)
            {
                currentTacho = new TachoType(dt.Rows[0]);
            }

            return currentTacho;
        }

        /// <summary>
        /// Resets the current tacho type stored in the database to an empty value.
        /// </summary>
        public int ResetTachoTypeInDB()
        {
            // Sends an empty NVarChar string rather than a database NULL, so the stored type
            // becomes empty text.
            int result = Execute(
                "usp_CurrentTachographType_Update",
                new List<SyleliaSqlParameter>{
                new SyleliaSqlParameter("@TachoType", System.Data.SqlDbType.NVarChar, "", ParameterDirection.Input)  
            }

             );

            // Passed straight back from Execute without being checked or interpreted here.
            return result;
        }

        /// <summary>
        /// Get the current K factor
        /// </summary>
        /// <returns></returns>
        public ushort? GetCurrentKFactor()
        {
            // Null is kept both when no row comes back and when the column holds a database NULL.
            ushort? returnValue = null;
            DBNullConverter converter = new DBNullConverter();

            DataTable dt = GetData("usp_CurrentKFactor_Select", null);

            if (dt.Rows.Count > 0)
            {
                DataRow row = dt.Rows[0];

                // The column is read as a signed short and then cast to ushort? unchecked, so a
                // stored -1 comes back as 65535 and a database NULL comes back as null.
                returnValue = (ushort?)converter.DBToNullable<short>(row[0]);
            }

            return returnValue;
        }

        /// <summary>
        /// Sets the current k factor
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public int SetCurrentKFactor(ushort? value)
        {
            object convertedValue;
            DBNullConverter converter = new DBNullConverter();

            // NullableToDB is used so that a null K factor can still be sent as the parameter
            // value.
            convertedValue = converter.NullableToDB(value);

            // The ushort value goes into a SmallInt parameter, which pairs with the signed short
            // read back in GetCurrentKFactor.
            int result = Execute(
                "usp_CurrentKFactor_Update",
                new List<SyleliaSqlParameter>{
                new SyleliaSqlParameter("@kFactor", System.Data.SqlDbType.SmallInt, convertedValue, ParameterDirection.Input)  
            }

             );

            return result;
        }

        /// <summary>
        /// Get the current L factor
        /// </summary>
        /// <returns></returns>
        public ushort? GetCurrentLFactor()
        {
            // Null is returned when the select yields no rows, as well as when the stored value is
            // NULL.
            ushort? returnValue = null;
            DBNullConverter converter = new DBNullConverter();

            DataTable dt = GetData("usp_CurrentLFactor_Select", null);

            if (dt.Rows.Count > 0)
            {
                DataRow row = dt.Rows[0];

                // Uses the same signed-to-unsigned cast as the K factor, so a stored -2 reads back
                // as 65534.
                returnValue = (ushort?)converter.DBToNullable<short>(row[0]);
            }

            return returnValue;
        }

        /// <summary>
        /// Sets the current L factor
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public int SetCurrentLFactor(ushort? value)
        {
            object convertedValue;
            DBNullConverter converter = new DBNullConverter();

            // The converted value, not the raw nullable, is what gets placed in the parameter.
            convertedValue = converter.NullableToDB(value);

            int result = Execute(
                "usp_CurrentLFactor_Update",
                new List<SyleliaSqlParameter>{
                new SyleliaSqlParameter("@lFactor", System.Data.SqlDbType.SmallInt, convertedValue, ParameterDirection.Input)  
            }

             );

            return result;
        }

        /// <summary>
        /// The Ixladex factor in the named column of the tyre-size row; a stored negative reads back as its ushort
        /// pattern, a NULL or no row as null.
        /// </summary>
        public ushort? GetIxladexSpecificFactor(string columnName, byte rowIndex)
        {
            // columnName is sent as an input parameter value rather than built into SQL text here;
            // the stored procedure decides how it is used to pick the column.
            DataTable dt = GetData("usp_IxladexSpecificFactor_Select", new List<SyleliaSqlParameter> {
                new SyleliaSqlParameter("@columnName", SqlDbType.NVarChar, columnName, ParameterDirection.Input),
                new SyleliaSqlParameter("@tyreSize", SqlDbType.TinyInt, rowIndex, ParameterDirection.Input) });

            // Combines the no-row check and the short-to-ushort cast in one expression, so no row,
            // a NULL cell and a negative cell behave as in GetCurrentKFactor.
            return dt.Rows.Count > 0 ? (ushort?)new DBNullConverter().DBToNullable<short>(dt.Rows[0][0]) : null;
        }

        /// <summary>
        /// Get the current Ixladex axle configuration
        /// </summary>
        /// <returns></returns>
        public byte? GetIxladexAxleConfiguration()
        {
            byte? returnValue = null;
            DBNullConverter converter = new DBNullConverter();

            DataTable dt = GetData("usp_CurrentIxladexAxleConfiguration_Select", null);

            if (dt.Rows.Count > 0)
            {
                DataRow row = dt.Rows[0];

                // The column is read directly as a byte, so no signed cast is needed; a database
                // NULL gives null.
                returnValue = converter.DBToNullable<byte>(row[0]);
            }

            return returnValue;
        }

        /// <summary>
        /// Sets the current Ixladex axle configuration
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public int SetIxladexAxleConfiguration(byte? value)
        {
            object convertedValue;
            DBNullConverter converter = new DBNullConverter();

            // A null axle configuration becomes a database value through NullableToDB before it is
            // sent as the TinyInt parameter.
            convertedValue = converter.NullableToDB(value);

            int result = Execute(
                "usp_CurrentIxladexAxleConfiguration_Update",
                new List<SyleliaSqlParameter>{
                new SyleliaSqlParameter("@axleConfiguration", System.Data.SqlDbType.TinyInt, convertedValue, ParameterDirection.Input)  
            }

             );

            return result;
        }

        /// <summary>
        /// Get the current Ixladex TyreSizeRange
        /// </summary>
        /// <returns></returns>
        public byte? GetIxladexTyreSizeRange()
        {
            byte? returnValue = null;
            DBNullConverter converter = new DBNullConverter();

            DataTable dt = GetData("usp_CurrentIxladexTyreSizeRange_Select", null);

            if (dt.Rows.Count > 0)
            {
                DataRow row = dt.Rows[0];

                // Like the axle configuration, this is a byte read with no cast; an empty result
                // or NULL both give null.
                returnValue = converter.DBToNullable<byte>(row[0]);
            }

            return returnValue;
        }

        /// <summary>
        /// Sets the current Tyre Size Range
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public int SetIxladexTyreSizeRange(byte? value)
        {
            object convertedValue;
            DBNullConverter converter = new DBNullConverter();

            // The TinyInt parameter matches the byte type read back by GetIxladexTyreSizeRange.
            convertedValue = converter.NullableToDB(value);

            int result = Execute(
                "usp_CurrentIxladexTyreSizeRange_Update",
                new List<SyleliaSqlParameter>{
                new SyleliaSqlParameter("@tyreSizeRange", System.Data.SqlDbType.TinyInt, convertedValue, ParameterDirection.Input)  
            }

             );

            return result;
        }

        /// <summary>
        /// Get the current Ixladex VehicleWeightRange
        /// </summary>
        /// <returns></returns>
        public byte? GetIxladexVehicleWeight()
        {
            byte? returnValue = null;
            DBNullConverter converter = new DBNullConverter();

            DataTable dt = GetData("usp_CurrentIxladexVehicleWeightRange_Select", null);

            if (dt.Rows.Count > 0)
            {
                DataRow row = dt.Rows[0];

                // The value is read from the VehicleWeightRange procedure even though the method
                // name says only vehicle weight.
                returnValue = converter.DBToNullable<byte>(row[0]);
            }

            return returnValue;
        }

        /// <summary>
        /// Sets the current Vehicle Weight Range
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public int SetIxladexVehicleWeight(byte? value)
        {
            object convertedValue;
            DBNullConverter converter = new DBNullConverter();

            // Null goes through NullableToDB like the other setters, so clearing the range is done
            // by passing null.
            convertedValue = converter.NullableToDB(value);

            int result = Execute(
                "usp_CurrentIxladexVehicleWeightRange_Update",
                new List<SyleliaSqlParameter>{
                new SyleliaSqlParameter("@vehicleWeightRange", System.Data.SqlDbType.TinyInt, convertedValue, ParameterDirection.Input)  
            }

             );

            // The result from Execute is returned unchanged, as in every other setter in this
            // class.
            return result;
        }
    }
}
