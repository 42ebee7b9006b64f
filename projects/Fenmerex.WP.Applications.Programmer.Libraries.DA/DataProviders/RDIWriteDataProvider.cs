/*
 * Logs RDI write records through one stored procedure and reads a PIN number from a fixed row of
 * another procedure's result, using the base class's Execute and GetData against the server and
 * database passed to the constructor.
 */
using System;
using System.Collections.Generic;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using System.Data;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using EnumErrorCode = Fenmerex.WP.Common.XCut.Enum.EnumErrorCode;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    public class RDIWriteDataProvider : DataProviderBase , IRDIWriteDataProvider
    {
        public RDIWriteDataProvider(string serverName, string databaseName) : base(serverName, databaseName) { }

        public void InsertRDIWriteLog(IRDIWrite data)
        {
            // Null hardware version, hardware number and software number are sent as empty
            // strings, while software version, VIN, From and To are passed through unchanged.
            List<SyleliaSqlParameter> parameters = new List<SyleliaSqlParameter> { new SyleliaSqlParameter("rdi", SqlDbType.NVarChar, data.RDI, ParameterDirection.Input),
                                                                           new SyleliaSqlParameter("hardwareVersion", SqlDbType.NVarChar, data.HardwareVersion??string.Empty, ParameterDirection.Input),
                                                                           new SyleliaSqlParameter("hardwareNumber", SqlDbType.NVarChar, data.HardwareNumber??string.Empty, ParameterDirection.Input),
                                                                           new SyleliaSqlParameter("softwareNumber", SqlDbType.NVarChar, data.SoftwareNumber??string.Empty, ParameterDirection.Input),
                                                                           new SyleliaSqlParameter("softwareVersion", SqlDbType.NVarChar, data.SoftwareVersion, ParameterDirection.Input),
                                                                           new SyleliaSqlParameter("vin", SqlDbType.NVarChar, data.VIN, ParameterDirection.Input),
                                                                           new SyleliaSqlParameter("from", SqlDbType.NVarChar, data.From, ParameterDirection.Input),
                                                                           new SyleliaSqlParameter("to", SqlDbType.NVarChar, data.To, ParameterDirection.Input)
                                                                               };

            int rows = Execute("usp_RDIWriteLogs_Insert", parameters);

            // Any count from Execute other than exactly one, such as zero, throws a DataFailed
            // SyleliaException whose message carries the whole record as indented JSON.
            if (rows != 1)
            {
                throw new SyleliaException("Could not insert RDI Write Log record: " + Newtonsoft.Json.JsonConvert.SerializeObject(data, Newtonsoft.Json.Formatting.Indented), EnumErrorCode.DataFailed);
            }
        }

        public string ReturnExpertParametersPinNumber()
        {
            var pinNumber = string.Empty;
            // Row indexes are zero-based, so index 3 reads the fourth row the procedure returns.
            int pinNumberRow = 3;

            // The procedure is called without parameters, so the PIN depends only on the row order
            // it returns.
            DataTable dataTable = GetData("usp_PinNumber_Select", null);

            // With four or fewer rows the method returns an empty string instead of throwing.
            if (dataTable.Rows.Count > pinNumberRow)
            {
                // A database NULL arrives as DBNull.Value rather than null, so it passes this
                // check, and its ToString gives an empty string.
                if (dataTable.Rows[pinNumberRow]["PinNumber"] != null)
                {
                    pinNumber = dataTable.Rows[pinNumberRow]["PinNumber"].ToString();
                }
            }

            return pinNumber;

        }
    }
}
