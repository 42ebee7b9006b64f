namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    using System.Collections.Generic;
    using System.Data;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
    using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
    using Fenmerex.WP.Common.Utils;

    /// <summary>
    ///     Provider class for the programmer...
    /// </summary>
    public class ProgrammerDataProvider : DataProviderBase, IProgrammerDataProvider
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="ProgrammerDataProvider" /> class.
        /// </summary>
        /// <param name="serverName">Database server name</param>
        /// <param name="databaseName">Database name</param>
        public ProgrammerDataProvider(string serverName, string databaseName)
            : base(serverName, databaseName)
        {
        }

        #region Public Methods
        /// <summary>
        /// Gets the Tacho type.
        /// </summary>
        /// <returns>Tacho type</returns>
        public ITachoType GetTachoType()
        {
            ITachoType result = null;

            DataTable dataTable = this.GetData("usp_CurrentTachographType_Select", null);

            if (dataTable.Rows.Count > 0)
            {
                // Only the first row is used; with no rows the method returns null.
                result = new TachoType(dataTable.Rows[0]);
            }

            return result;
        }

        /// <summary>
        ///     Resets the tacho type stored in the DB
        /// </summary>
        /// <returns>
        ///     Success of rest...
        /// </returns>
        public int ResetTachoTypeInDB()
        {
            // Resetting stores an empty string as the tacho type rather than a database NULL.
            var type = new SyleliaSqlParameter("@TachoType", SqlDbType.NVarChar, string.Empty, ParameterDirection.Input);
            List<SyleliaSqlParameter> data = new List<SyleliaSqlParameter>() { type };

            int result = this.Execute("usp_CurrentTachographType_Update", data);

            return result;
        }


        /// <summary>
        /// Returns the current k factor
        /// </summary>
        /// <returns>K-Factor</returns>
        public ushort? GetCurrentKFactor()
        {
            ushort? result = null;

            var converter = new DBNullConverter();

            DataTable dataTable = this.GetData("usp_CurrentKFactor_Select", null);

            if (dataTable.Rows.Count > 0)
            {
                DataRow row = dataTable.Rows[0];

                // The column holds a signed smallint; the cast reinterprets the bits, so -1 stored
                // comes back as 65535.
                ushort? temp = (ushort?)converter.DBToNullable<short>(row[0]);

                result = temp;
            }

            return result;
        }

        /// <summary>
        /// Sets the KFactor in the DB. If this has to be stored as unsigned it must be stored a signed 16 bit int
        /// </summary>
        /// <param name="value"> The Value. </param>
        /// <returns> The result of updating the DB. </returns>
        public int SetCurrentKFactor(ushort? value)
        {
            object tempVal;
            var converter = new DBNullConverter();

            tempVal = converter.NullableToDB(value);

            // Bound as SmallInt, so values above 32767 rely on being stored with their bits as a
            // negative number.
            int result = this.Execute("usp_CurrentKFactor_Update", new List<SyleliaSqlParameter> { new SyleliaSqlParameter("@kFactor", SqlDbType.SmallInt, tempVal, ParameterDirection.Input) });

            return result;
        }

        /// <summary>
        /// Returns the current l factor
        /// </summary>
        /// <returns> L-Factor </returns>
        public ushort? GetCurrentLFactor()
        {
            ushort? result = null;

            var converter = new DBNullConverter();

            DataTable dataTable = this.GetData("usp_CurrentLFactor_Select", null);

            if (dataTable.Rows.Count > 0)
            {
                DataRow row = dataTable.Rows[0];

                // The column holds a signed smallint; the cast reinterprets the bits, so -1 stored
                // comes back as 65535.
                ushort? temp = (ushort?)converter.DBToNullable<short>(row[0]);

                result = temp;
            }

            return result;
        }

        /// <summary>
        /// Sets the LFactor in the DB. If this has to be stored as unsigned it must be stored a signed 16 bit int
        /// </summary>
        /// <param name="value"> The Value. </param>
        /// <returns> The result of updating the DB. </returns>
        public int SetCurrentLFactor(ushort? value)
        {
            object tempVal;
            var converter = new DBNullConverter();

            tempVal = converter.NullableToDB(value);

            // Bound as SmallInt, so values above 32767 rely on being stored with their bits as a
            // negative number.
            int result = this.Execute("usp_CurrentLFactor_Update", new List<SyleliaSqlParameter> { new SyleliaSqlParameter("@lFactor", SqlDbType.SmallInt, tempVal, ParameterDirection.Input) });

            return result;
        }

        /// <summary>
        /// Returns the current ixladex axle configuration.
        /// </summary>
        /// <returns> Axle configuration </returns>
        public byte? GetIxladexAxleConfiguration()
        {
            byte? result = null;

            var converter = new DBNullConverter();

            DataTable dataTable = this.GetData("usp_CurrentIxladexAxleConfiguration_Select", null);

            if (dataTable.Rows.Count > 0)
            {
                DataRow row = dataTable.Rows[0];

                // A database NULL or an empty table both return null.
                byte? temp = converter.DBToNullable<byte>(row[0]);

                result = temp;
            }

            return result;
        }

        /// <summary>
        /// Sets the IxladexAxleConfiguration in the DB. 
        /// </summary>
        /// <param name="value"> The Value. </param>
        /// <returns> The result of updating the DB. </returns>
        public int SetIxladexAxleConfiguration(byte? value)
        {
            object tempVal;
            var converter = new DBNullConverter();

            tempVal = converter.NullableToDB(value);

            int result = this.Execute("usp_CurrentIxladexAxleConfiguration_Update", new List<SyleliaSqlParameter> { new SyleliaSqlParameter("@axleConfiguration", SqlDbType.TinyInt, tempVal, ParameterDirection.Input) });

            return result;
        }

        /// <summary>
        /// Returns the Ixladex tyre size range
        /// </summary>
        /// <returns> Tyre Size Range </returns>
        public byte? GetIxladexTyreSizeRange()
        {
            byte? result = null;

            var converter = new DBNullConverter();

            DataTable dataTable = this.GetData("usp_CurrentIxladexTyreSizeRange_Select", null);

            if (dataTable.Rows.Count > 0)
            {
                DataRow row = dataTable.Rows[0];

                byte? temp = converter.DBToNullable<byte>(row[0]);

                result = temp;
            }

            return result;
        }

        /// <summary>
        /// Sets the IxladexTyreSizeRange in the DB. 
        /// </summary>
        /// <param name="value"> The Value. </param>
        /// <returns> The result of updating the DB. </returns>
        public int SetIxladexTyreSizeRange(byte? value)
        {
            object tempVal;
            var converter = new DBNullConverter();

            tempVal = converter.NullableToDB(value);

            int result = this.Execute("usp_CurrentIxladexTyreSizeRange_Update", new List<SyleliaSqlParameter> { new SyleliaSqlParameter("@tyreSizeRange", SqlDbType.TinyInt, tempVal, ParameterDirection.Input) });

            return result;
        }

        /// <summary>
        /// Returns the Ixladex Vehicle Weight
        /// </summary>
        /// <returns> Vehicle weight </returns>
        public byte? GetIxladexVehicleWeight()
        {
            byte? result = null;

            var converter = new DBNullConverter();

            DataTable dataTable = this.GetData("usp_CurrentIxladexVehicleWeightRange_Select", null);

            if (dataTable.Rows.Count > 0)
            {
                DataRow row = dataTable.Rows[0];

                byte? temp = converter.DBToNullable<byte>(row[0]);

                result = temp;
            }

            return result;
        }

        /// <summary>
        /// Sets the IxladexVehicleWeightRange in the DB. 
        /// </summary>
        /// <param name="value"> The Value. </param>
        /// <returns> The result of updating the DB. </returns>
        public int SetIxladexVehicleWeight(byte? value)
        {
            object tempVal;
            var converter = new DBNullConverter();

            tempVal = converter.NullableToDB(value);

            int result = this.Execute("usp_CurrentIxladexVehicleWeightRange_Update", new List<SyleliaSqlParameter> { new SyleliaSqlParameter("@vehicleWeightRange", SqlDbType.TinyInt, tempVal, ParameterDirection.Input) });

            return result;
        }


        /// <summary>
        /// Retrieves a specific factor for the ixladex command.
        /// </summary>
        /// <param name="columnName"> The column name. </param>
        /// <param name="rowIndex"> The row index (used for tyre size). </param>
        /// <returns> The specific factor. </returns>
        public ushort? GetIxladexSpecificFactor(string columnName, byte rowIndex)
        {
            short? temp = null;
            ushort? result = null;

            var converter = new DBNullConverter();

            // The column name is sent as a parameter and picked out by the procedure, and the tyre
            // size row index picks the row.
            DataTable dataTable = this.GetData("usp_IxladexSpecificFactor_Select", new List<SyleliaSqlParameter> { new SyleliaSqlParameter("@columnName", SqlDbType.NVarChar, columnName, ParameterDirection.Input), new SyleliaSqlParameter("@tyreSize", SqlDbType.TinyInt, rowIndex, ParameterDirection.Input) });
            if (dataTable.Rows.Count > 0)
            {
                DataRow row = dataTable.Rows[0];

                temp = converter.DBToNullable<short>(row[0]);
            }

            if (temp != null)
            {
                // Reinterprets the signed value, so -2 stored becomes 65534; a NULL or no row
                // returns null.
                result = (ushort)temp;
            }

            return result;
        }

        #endregion
    }
}
