/*
 * Reads and writes one pulsar value through two stored procedures, using the GetData and Execute
 * helpers of DataProviderBase, which receives the server and database names at construction.
 */
using System.Data;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using System.Collections.Generic;
using Fenmerex.WP.Common.Services.Libraries.KLine;

namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataProviders
{
    public class SensorSettings8300DataProviderStub : DataProviderBase, ISensorSettings8300DataProvider
    {
        public SensorSettings8300DataProviderStub(string serverName, string databaseName) : base(serverName, databaseName)
        {
        }

        public short GetPulsarValue()
        {
            // -1 is the result when the procedure returns no rows or the first row's PulsarValue
            // is null; otherwise the parsed value replaces it.
            var pulser = (short)-1;

            var dataTable = GetData("usp_CurrentPulsar_Select", null);

            if (dataTable.Rows.Count >= 1)
            {
                if (dataTable.Rows[0]["PulsarValue"] != null && !dataTable.Rows[0].IsNull("PulsarValue"))
                {
                    // Parsing goes through ToString, so a DBNull cell is skipped beforehand because
                    // it would yield an empty string.
                    pulser = short.Parse(dataTable.Rows[0]["PulsarValue"].ToString());
                }
            }
            return pulser;
        } 

        public bool UpdatePulsarValue(short pulsarValue)
        {
            var sqlParam = new SyleliaSqlParameter("pulsarValue", SqlDbType.SmallInt, pulsarValue,
                                               ParameterDirection.Input);
            var p = new List<SyleliaSqlParameter> { sqlParam };

            var rc = Execute("usp_CurrentPulsar_Update", p);
            // True only when Execute returns exactly 1; any other count, including 0, gives false.
            return rc == 1;
        }
    }
}
