namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    using System.Collections.Generic;
    using System.Data;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
    using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

    /// <summary>
    /// COM02008439 - 6.0.V0.A : Read and write commands for the sensor settings.
    /// </summary>
    public class SensorSettings8300DataProvider : DataProviderBase, ISensorSettings8300DataProvider
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="SensorSettings8300DataProvider" /> class.
        /// </summary>
        /// <param name="serverName">Database server name</param>
        /// <param name="databaseName">Database name</param>
        public SensorSettings8300DataProvider(string serverName, string databaseName)
            : base(serverName, databaseName)
        {
        }

        #region Methods

        /// <summary>
        ///     Gets the pulsar value of the 8300 that has been stored in the database.
        /// </summary>
        /// <returns>The pulsar value that is in the database.</returns>
        public short GetPulsarValue()
        {
            // -1 means no row or no stored value was returned; it is also what the caller sees
            // when the table is empty.
            short pulsarVal = -1;

            DataTable dataTable = this.GetData("usp_CurrentPulsar_Select", null);

            if (dataTable.Rows.Count < 1)
            {
                return pulsarVal;
            }

            // A database NULL is not C# null, so it is checked separately before short.Parse.
            if (dataTable.Rows[0]["PulsarValue"] != null && !dataTable.Rows[0].IsNull("PulsarValue"))
            {
                pulsarVal = short.Parse(dataTable.Rows[0]["PulsarValue"].ToString());
            }

            return pulsarVal;
        }

        /// <summary>
        ///     Updates the pulsar value of the 8300
        /// </summary>
        /// <param name="pulsarValue"> The value of the pulsar to update. </param>
        /// <returns> The success of the update. </returns>
        public bool UpdatePulsarValue(short pulsarValue)
        {
            var pulseParameters = new SyleliaSqlParameter("pulsarValue", SqlDbType.SmallInt, pulsarValue, ParameterDirection.Input);

            var finalParameters = new List<SyleliaSqlParameter> { pulseParameters };

            // Success means exactly one affected row; zero rows or several rows both give false.
            return this.Execute("usp_CurrentPulsar_Update", finalParameters) == 1;
        }
        #endregion
    }
}
