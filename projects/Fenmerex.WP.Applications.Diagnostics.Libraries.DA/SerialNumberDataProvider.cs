/*
 * Reads and writes the device serial number through stored procedures on the database given to the
 * base constructor. Reading takes the first row of usp_Device_Select and wraps any failure in a
 * SyleliaException; writing passes the value to usp_Device_Update and returns the affected row
 * count.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using Fenmerex.WP.Applications.Diagnostics.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Applications.Diagnostics.Libraries.DA.DataProviders
{
    public class SerialNumberDataProvider : DataProviderBase, ISerialNumberDataProvider
    {
        public SerialNumberDataProvider(string serverName, string databaseName) : base(serverName, databaseName)
        {
        }

        public string GetSerialNumberFromDb()
        {
            var serialNumber = string.Empty;
            try
            {
                var dt = GetData("usp_Device_Select", null);
                // With no rows, the result is an empty string rather than an exception.
                if (dt.Rows.Count < 1)
                {
                    return serialNumber;
                }

                // Only the first row is read; a database NULL arrives as DBNull, which passes this
                // check and converts to an empty string.
                if (dt.Rows[0]["DeviceSerialNumber"] != null)
                {
                    serialNumber = dt.Rows[0]["DeviceSerialNumber"].ToString();
                }

                return serialNumber;
            }
            catch (Exception e)
            {
                // The new exception carries the caught exception's InnerException, not the caught
                // exception itself.
                throw new SyleliaException("Cannot get serial number from database", e.InnerException,
                    EnumErrorCode.IoSerialNumberGetError, new SyleliaAppExtendedExceptionInfo());
            }
        }

        public int UpdateSerialNumberInDb(string encryptedSerialNumber)
        {
            var parameters = new List<SyleliaSqlParameter>
            {
                new SyleliaSqlParameter("@serialNumber", SqlDbType.NVarChar,
                    encryptedSerialNumber, ParameterDirection.Input)
            };

            // Stays 0 when Execute throws, because every exception is swallowed below, so a
            // failure and an update touching no rows both return 0.
            var rowsNumber = 0;
            try
            {
                rowsNumber = Execute("usp_Device_Update", parameters);
            }
            catch (Exception)
            {
                // just ignore all
            }

            return rowsNumber;
        }
    }
}
