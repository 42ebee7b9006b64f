/*
 * Logs a DSRC tester's serial number by passing it to a stored procedure through the base data
 * provider, which is set up with the server and database given to the constructor. It raises an
 * exception unless that call returns 1.
 */
namespace Fenmerex.WP.Applications.DSRC622.Libraries.DA.DataProviders
{
    using System.Collections.Generic;
    using System.Data;
    using Common.Services.Libraries.SQLDataProvider;
    using Common.XCut.SyleliaExceptions;
    using Interfaces;

    public class DSRCTesterDatabaseProvider:DataProviderBase,IDSRCTesterDatabaseProvider
    {
        public DSRCTesterDatabaseProvider(string server, string db) : base(server, db)
        {
        }

        public void LogDSRCTester(string serialNumber)
        {
            var parameters = new List<SyleliaSqlParameter>
            {
                new SyleliaSqlParameter("serialNumber", SqlDbType.NVarChar, serialNumber, ParameterDirection.Input)
            };
            // Any return other than exactly 1, such as 0 or 2, counts as a failure, and the serial
            // number goes into the message to identify the record.
            if (Execute("usp_DSRCTester_Insert", parameters) != 1)
            {
                throw new SyleliaException($"Error occurred when inserting or updating DSRC tester record: [SN: {serialNumber}]", Common.XCut.Enum.EnumErrorCode.DB_SP_EXCECUTION);
            }
        }
    }
}
