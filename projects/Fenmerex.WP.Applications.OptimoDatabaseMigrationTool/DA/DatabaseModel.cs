namespace Fenmerex.WP.Applications.OptimoDatabaseMigrationTool.DA
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Data;

    using Fenmerex.WP.Common.Services.Libraries.ProductValidationLibrary;
    using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

    #endregion

    /// <summary>
    /// This class is the representation model of the database
    /// </summary>
    public class DatabaseModel : DataProviderBase
    {
        /// <summary>
        /// The Product key validation
        /// </summary>
        private readonly SerialNumberDecryption productKeyValidation = new SerialNumberDecryption();
        
        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseModel" /> class.
        /// </summary>
        /// <param name="serverName">Name of the server.</param>
        /// <param name="databaseName">Name of the database.</param>
        public DatabaseModel(string serverName, string databaseName) : base(serverName, databaseName)
        {
        }

        /// <summary>
        /// This function is used to get the current serialNumber from the app database
        /// </summary>
        /// <returns></returns>
        public string GetSerialNumber()
        {
            // Returns null when usp_Device_Select yields no row; that null is later passed to
            // SerialEncrypt unchanged.
            string str = null;
            DataTable dt = this.GetData("usp_Device_Select", null);
            if (dt.Rows.Count > 0)
            {
                // Only the first row is used; any further device rows are ignored.
                str = dt.Rows[0]["DeviceSerialNumber"].ToString();
            }

            return str;
        }

        /// <summary>
        /// This function is used to set the serialNumber in the app database
        /// </summary>
        /// <param name="serialNumber">As string</param>
        /// <returns>1 if everything went wright, 0 if action fails</returns>
        public int UpdateSerialNumber(string serialNumber)
        {
            // The value read by GetSerialNumber is encrypted again here before storage, so the
            // column is written in encrypted form.
            string encryptedSerialNumber = this.productKeyValidation.SerialEncrypt(serialNumber);

            List<SyleliaSqlParameter> sqlParameters = new List<SyleliaSqlParameter> 
            {
                new SyleliaSqlParameter("@serialNumber", SqlDbType.NVarChar, encryptedSerialNumber, ParameterDirection.Input)
            };

            int returnValue = 0;

            // Any exception from the update is swallowed and reported only as a return value of 0.
            try
            {
                returnValue = this.Execute("usp_Device_Update", sqlParameters);
            }
            catch (Exception)
            { 
            }

            return returnValue;
        }
    }
}
