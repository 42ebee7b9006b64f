/*
 * Reads and writes a workshop device's settings and stored records through named stored
 * procedures. All database access goes through the base class's GetData, which returns a
 * DataTable, or Execute, which returns an integer affected-row count. Five groups of pending
 * records follow one pattern. A GetOldest method maps a single row into a request object and hands
 * back that row's ID through an out parameter. The matching Remove, Update or Increase method then
 * sends that ID back to its procedure. Write methods that check the row count throw
 * SyleliaException with QueryError when it is wrong, and key and certificate bytes are stored as
 * base64 text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.ConnectedService.DataModels;
using Fenmerex.WP.Common.Services.Libraries.ProductValidationLibrary;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.Enum;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.IO;

namespace Fenmerex.WP.Common.Services.Libraries.ConnectedService
{
    /// <summary>
    /// Declares no fields, so methods share nothing except what the database holds, and any member
    /// can be called in any order.
    /// </summary>
    public class DatabaseDataProvider : DataProviderBase
    {          
        /// <summary>
        /// Forwards both arguments unchanged to the base constructor and adds no setup of its own.
        /// </summary>
        public DatabaseDataProvider(string server, string db) : base(server, db)
        {            
        }

        /// <summary>
        /// Returns LanguageDesc from the first row and ignores any further rows; an empty result
        /// set gives an empty string.
        /// </summary>
        public string GetCurrentLanguage()
        {
            using (var dataTable = GetData("dbo.usp_CurrentLangage_Select"))
            {
                // Both using blocks dispose the reader and then the table before the value
                // returned inside them reaches the caller.
                using (var dataReader = dataTable.CreateDataReader())
                {
                    if (dataReader.Read())
                        return dataReader.GetStringValue("LanguageDesc");
                }
            }
            return "";
        }

        /// <summary>
        /// Returns CountryDesc from the first row of the country select, or an empty string when
        /// the select returns no rows.
        /// </summary>
        public string GetCurrentNationDetails()
        {
            using (var dataTable = GetData("dbo.usp_CurrentCountry_Select"))
            {
                using (var dataReader = dataTable.CreateDataReader())
                {
                    if (dataReader.Read())
                    {
                        return dataReader.GetStringValue("CountryDesc");
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Sends the version as NVarChar to the update procedure and treats zero affected rows as
        /// failure. That failure and any exception from Execute are both traced and then rethrown.
        /// </summary>
        public void SetRenesasFirmwareVersion(string renesasFirmware)
        {
            try
            {
                var rowsAffected = Execute("usp_RenesasFirmware_Update",
                    new List<SyleliaSqlParameter>
                    {
                        new SyleliaSqlParameter("version", SqlDbType.NVarChar, renesasFirmware, ParameterDirection.Input)
                    });

                // Any count below one throws, zero included; one or more rows counts as success.
                if (rowsAffected < 1)
                {
                    throw new SyleliaException("Could not update C8051 firmware version", EnumErrorCode.QueryError);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("FingerprintDataProvider:SetRenesasFirmwareVersion():Exception : {0}", ex.Message));
                // A bare throw rethrows the caught exception with its original stack trace intact.
                throw;
            }
        
        }
        /// <summary>
        /// Same flow as SetRenesasFirmwareVersion, but against the C8051 update procedure: a row
        /// count below one throws, and every exception is traced and rethrown.
        /// </summary>
        public void SetC8051FirmwareVersion(string c8051Firmware)
        {
            try
            {
                var rowsAffected = Execute("usp_C8051Firmware_Update",
                    new List<SyleliaSqlParameter>
                    {
                        new SyleliaSqlParameter("version", SqlDbType.NVarChar, c8051Firmware, ParameterDirection.Input)
                    });

                if (rowsAffected < 1)
                {
                    throw new SyleliaException("Could not update C8051 firmware version", EnumErrorCode.QueryError);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("FingerprintDataProvider:SetC8051FirmwareVersion():Exception : {0}", ex.Message));
                throw;
            }
        }

        /// <summary>
        /// Fills settings only when the procedure returns exactly one row. With zero or several
        /// rows the caller gets a WorkshopSettings holding its default values.
        /// </summary>
        public WorkshopSettings GetWorkshopSettings()
        {
            var settings = new WorkshopSettings();
            using (var dt = GetData("usp_WorkshopSettings_Select"))
            {
                using (var dr = dt.CreateDataReader())
                {
                    // Read must succeed first, because it places the reader on the first row; the
                    // GetIntValue calls below read through that reader, which is the same row as
                    // dt.Rows[0].
                    if (dr.Read() && dt.Rows.Count == 1)
                    {
                        // For a NULL column the DataRow indexer returns DBNull.Value rather than
                        // null, and DBNull's ToString gives an empty string, so a NULL seal number
                        // still arrives as an empty string.
                        settings.SealNumber = dt.Rows[0]["StationSealNumber"] != null
                            ? dt.Rows[0]["StationSealNumber"].ToString()
                            : string.Empty;
                        // A NULL calibration date is tested explicitly, because DateTime.Parse
                        // would throw on the empty text DBNull produces; otherwise the text is
                        // parsed with the current culture, and NULL gets the fixed fallback date.
                        if (!DBNull.Value.Equals(dt.Rows[0]["DueCalibrationDate"]))
                                settings.NextCalibrationDueDate = DateTime.Parse(dt.Rows[0]["DueCalibrationDate"].ToString());
                            else
                                settings.NextCalibrationDueDate = new DateTime(1970, 1, 1);
                        settings.RollingRoadType = dt.Rows[0]["RollingRoadType"] != null
                            ? dt.Rows[0]["RollingRoadType"].ToString()
                            : string.Empty;
                        // The integer is read through the reader, which Read above positioned on
                        // the single row.
                        settings.FixedDistanceLength = dt.Rows[0]["FixedDistanceLength"] != null
                            ? dr.GetIntValue("FixedDistanceLength")
                            : 0;
                        // FixedDistance2Runs is filled from the column named FixedDistance2.
                        settings.FixedDistance2Runs = dt.Rows[0]["FixedDistance2"] != null
                            ? dr.GetIntValue("FixedDistance2")
                            : 0;
                    }
                }
            }
            
            return settings;
        }

        /// <summary>
        /// Returns the token and expiry from the first row and ignores any further rows. With no
        /// rows the tuple holds an empty string and default(DateTime), which is DateTime.MinValue.
        /// </summary>
        public (string Token, DateTime ExpirationDate) GetJWT() 
        {
            using (DataTable dt = GetData("usp_JWTToken_Select"))
            {
                using (DataTableReader dr = dt.CreateDataReader())
                {
                    if (dr.Read() && dt.Rows.Count >= 1)
                    {
                        string token = dt.Rows[0]["Token"] != null
                           ? dt.Rows[0]["Token"].ToString()
                           : string.Empty;
                        // Parses the column's ToString text with the current culture. A NULL
                        // expiry becomes an empty string, on which Parse throws FormatException.
                        DateTime expirationDate = DateTime.Parse(dt.Rows[0]["ExpirationDate"].ToString());
                        return (token, expirationDate);
                    }
                }
            }

            return (string.Empty, new DateTime());
        }

        /// <summary>
        /// Stores the expiry as NVarChar text in yyyy-MM-dd HH:mm:ss with a 24-hour clock, so
        /// fractions of a second and the DateTimeKind are lost. The affected-row count is not
        /// checked.
        /// </summary>
        public void SetJWT(string token, DateTime expirationDate)
        {          
            Execute("usp_JWTToken_Update",
                    new List<SyleliaSqlParameter>
                    {
                        new SyleliaSqlParameter("token", SqlDbType.NVarChar, token, ParameterDirection.Input),
                        new SyleliaSqlParameter("expirationDate", SqlDbType.NVarChar, expirationDate.ToString("yyyy-MM-dd HH:mm:ss"), ParameterDirection.Input),
                    });
        }

        /// <summary>
        /// Fills the details only when exactly one row comes back; otherwise every field keeps the
        /// CompanyDetails defaults.
        /// </summary>
        public CompanyDetails GetCompanyDetails()
        {
            var settings = new CompanyDetails();
            var dt = GetData("usp_WorkshopCompanyDetails_Select");
            if (dt.Rows.Count == 1)
            {                                                 
                settings.CompanyName = dt.Rows[0]["CompanyName"] != null
                    ? dt.Rows[0]["CompanyName"].ToString()
                    : string.Empty;
                // Joins five columns, each followed by a newline, so the result always has five
                // line breaks. A NULL column adds nothing, because concatenation calls DBNull's
                // ToString. For example, lines A, B, NULL, NULL and postcode P give
                // "A\nB\n\n\nP\n".
                settings.Address = dt.Rows[0]["AddressLine1"] + "\n"
                    + dt.Rows[0]["AddressLine2"] + "\n"
                    + dt.Rows[0]["AddressLine3"] + "\n"
                    + dt.Rows[0]["AddressLine4"] + "\n"
                    + dt.Rows[0]["Postcode"] + "\n";
                settings.Email = dt.Rows[0]["EMailAddress"] != null
                    ? dt.Rows[0]["EMailAddress"].ToString()
                    : string.Empty;
                // No null test is needed for the same reason: a NULL DistributorName becomes an
                // empty string through DBNull's ToString.
                settings.Distributor = dt.Rows[0]["DistributorName"].ToString();
            }
            return settings;
        }
        
        /// <summary>
        /// Inserts one VU activity record and requires exactly one affected row. Any other count
        /// throws QueryError, with the record's identifying fields in the message.
        /// </summary>
        public void LogVUActivity(Smart2VUActivityRequest data)
        {
            // This local time of the call is used only in the error message; the stored date is
            // data.ActionDate.
            var date = DateTime.Now;
            // Optional text fields are sent as empty strings when null. ECUSerialNumber and
            // ActionDate are passed as they are, and ActionType is passed as an Int.
            var parameters = new List<SyleliaSqlParameter>
            {
                new SyleliaSqlParameter("ecuSerialNumber", SqlDbType.NVarChar, data.ECUSerialNumber, ParameterDirection.Input),
                new SyleliaSqlParameter("hardwareVersion", SqlDbType.NVarChar, data.HardwareVersion ?? string.Empty, ParameterDirection.Input),
                new SyleliaSqlParameter("hardwareNumber", SqlDbType.NVarChar, data.HardwareNumber ?? string.Empty, ParameterDirection.Input),
                new SyleliaSqlParameter("hardwareId", SqlDbType.NVarChar, data.HardwareId ?? string.Empty, ParameterDirection.Input),
                new SyleliaSqlParameter("softwareId", SqlDbType.NVarChar, data.SoftwareId ?? string.Empty, ParameterDirection.Input),
                new SyleliaSqlParameter("mapId", SqlDbType.NVarChar, data.MapId ?? string.Empty, ParameterDirection.Input),
                new SyleliaSqlParameter("actionType", SqlDbType.Int, data.ActionType, ParameterDirection.Input),
                new SyleliaSqlParameter("vupid", SqlDbType.NVarChar, data.VUPId ?? string.Empty, ParameterDirection.Input),
                new SyleliaSqlParameter("failedMessage", SqlDbType.NVarChar, data.FailedMessage ?? string.Empty, ParameterDirection.Input),
                new SyleliaSqlParameter("actionDate", SqlDbType.DateTime, data.ActionDate, ParameterDirection.Input)
            };

            var result = Execute("usp_VUActivity_Insert", parameters);

            // Zero rows and more than one row both count as failure.
            if (result != 1)
            {
                throw new SyleliaException($"Could not insert VU activity record: " +
                                       $"[SN: {data.ECUSerialNumber}, " +
                                       $"HWVersion: {data.HardwareVersion}," +
                                       $" HWNumber: {data.HardwareNumber}, " +
                                       $"SoftwareId: {data.SoftwareId}, " +
                                       $"VUPId: {data.VUPId}, " +
                                       $"FailedMessage: {data.FailedMessage ?? string.Empty}, " +
                                       $"ActionDate: {date}]", EnumErrorCode.QueryError);
            }
        }

        /// <summary>
        /// Maps the single row from the select into a request object and returns its ID and
        /// PostTries through the out parameters. That ID is the value RemoveVUActivityLog and
        /// IncreaseVUActivityTries take. Any row count other than one yields null, with both out
        /// values set to -1.
        /// </summary>
        public Smart2VUActivityRequest GetOldestVUActivityLog(out int id, out int tries)
        {
            var result = new Smart2VUActivityRequest();
            var dt = GetData("usp_VUActivity_Select");
            if (dt.Rows.Count == 1)
            {

                // The unboxing casts require the ID and PostTries columns to hold SQL int. A
                // bigint, a NULL or any other type throws InvalidCastException.
                id = (int) dt.Rows[0]["ID"];
                tries = (int) dt.Rows[0]["PostTries"];
                result.ECUSerialNumber = dt.Rows[0]["ECUSerialNumber"] != null
                    ? dt.Rows[0]["ECUSerialNumber"].ToString()
                    : string.Empty;
                result.HardwareVersion = dt.Rows[0]["HardwareVersion"] != null
                    ? dt.Rows[0]["HardwareVersion"].ToString()
                    : string.Empty;
                result.HardwareId = dt.Rows[0]["HardwareId"] != null
                    ? dt.Rows[0]["HardwareId"].ToString()
                    : string.Empty;
                result.HardwareNumber = dt.Rows[0]["HardwareNumber"] != null
                    ? dt.Rows[0]["HardwareNumber"].ToString()
                    : string.Empty;
                result.SoftwareId = dt.Rows[0]["SoftwareId"] != null
                    ? dt.Rows[0]["SoftwareId"].ToString()
                    : string.Empty;
                result.MapId = dt.Rows[0]["MapId"] != null
                    ? dt.Rows[0]["MapId"].ToString()
                    : string.Empty;
                result.VUPId = dt.Rows[0]["VUPId"] != null
                    ? dt.Rows[0]["VUPId"].ToString()
                    : string.Empty;
                // ActionType has the same int-only precondition as ID.
                result.ActionType = (int) dt.Rows[0]["ActionType"];
                result.FailedMessage = dt.Rows[0]["FailedMessage"] != null
                    ? dt.Rows[0]["FailedMessage"].ToString()
                    : string.Empty;
                // ActionDate is returned as text: the stored value is parsed with the current
                // culture and rewritten as yyyy-MM-dd HH:mm:ss. A NULL value reaches Parse as an
                // empty string and throws FormatException.
                result.ActionDate = dt.Rows[0]["ActionDate"] != null
                    ? DateTime.Parse(dt.Rows[0]["ActionDate"].ToString()).ToString("yyyy-MM-dd HH:mm:ss")
                    : string.Empty;

                return result;
            }
            else
            {
                // Out parameters must be assigned on every path, so -1 accompanies the null return
                // when there is no single row.
                id = -1;
                tries = -1;
                return null;
            }

        }
        /// <summary>
        /// Same shape as GetOldestVUActivityLog, for the DSRC update records. One row gives a
        /// filled request plus ID and PostTries, and any other count gives null with -1 for both.
        /// The ID feeds RemoveDSRCUpdateLog and IncreaseDSRCUpdateLogTries.
        /// </summary>
        public DSRCUpdateLogRequest GetOldestDSRCUpdateLog(out int id, out int tries)
        {
            var result = new DSRCUpdateLogRequest();
            var dt = GetData("usp_DSRCUpdates_Select");
            if (dt.Rows.Count == 1)
            {

                id = (int)dt.Rows[0]["ID"];
                tries = (int)dt.Rows[0]["PostTries"];
                result.ECUSerialNumber = dt.Rows[0]["ECUSerialNumber"] != null
                    ? dt.Rows[0]["ECUSerialNumber"].ToString()
                    : string.Empty;
                result.HardwareVersion = dt.Rows[0]["HardwareVersion"] != null
                    ? dt.Rows[0]["HardwareVersion"].ToString()
                    : string.Empty;
                
                result.HardwareNumber = dt.Rows[0]["HardwareNumber"] != null
                    ? dt.Rows[0]["HardwareNumber"].ToString()
                    : string.Empty;
                result.SoftwareVersion = dt.Rows[0]["SoftwareVersion"] != null
                    ? dt.Rows[0]["SoftwareVersion"].ToString()
                    : string.Empty;
                result.SoftwareNumber = dt.Rows[0]["SoftwareNumber"] != null
                    ? dt.Rows[0]["SoftwareNumber"].ToString()
                    : string.Empty;
                result.FailedMessage = dt.Rows[0]["FailedMessage"] != null
                    ? dt.Rows[0]["FailedMessage"].ToString()
                    : string.Empty;
                // ActionDate is filled from the Timestamp column and rewritten as yyyy-MM-dd
                // HH:mm:ss text; a NULL Timestamp makes Parse throw FormatException.
                result.ActionDate = dt.Rows[0]["Timestamp"] != null
                    ? DateTime.Parse(dt.Rows[0]["Timestamp"].ToString()).ToString("yyyy-MM-dd HH:mm:ss")
                    : string.Empty;

                return result;
            }
            else
            {
                id = -1;
                tries = -1;
                return null;
            }

        }
        /// <summary>
        /// Reads the same columns as GetOldestDSRCUpdateLog, but from the config select and into a
        /// DSRCConfigLogRequest. The ID feeds RemoveDSRCConfigLog and IncreaseDSRCConfigLogTries,
        /// and a row count other than one gives null with -1 for both out values.
        /// </summary>
        public DSRCConfigLogRequest GetOldestDSRCConfigLog(out int id, out int tries)
        {
            var result = new DSRCConfigLogRequest();
            var dt = GetData("usp_DSRCConfigs_Select");
            if (dt.Rows.Count == 1)
            {

                id = (int)dt.Rows[0]["ID"];
                tries = (int)dt.Rows[0]["PostTries"];
                result.ECUSerialNumber = dt.Rows[0]["ECUSerialNumber"] != null
                    ? dt.Rows[0]["ECUSerialNumber"].ToString()
                    : string.Empty;
                result.HardwareVersion = dt.Rows[0]["HardwareVersion"] != null
                    ? dt.Rows[0]["HardwareVersion"].ToString()
                    : string.Empty;

                result.HardwareNumber = dt.Rows[0]["HardwareNumber"] != null
                    ? dt.Rows[0]["HardwareNumber"].ToString()
                    : string.Empty;
                result.SoftwareVersion = dt.Rows[0]["SoftwareVersion"] != null
                    ? dt.Rows[0]["SoftwareVersion"].ToString()
                    : string.Empty;
                result.SoftwareNumber = dt.Rows[0]["SoftwareNumber"] != null
                    ? dt.Rows[0]["SoftwareNumber"].ToString()
                    : string.Empty;
                result.FailedMessage = dt.Rows[0]["FailedMessage"] != null
                    ? dt.Rows[0]["FailedMessage"].ToString()
                    : string.Empty;
                // Timestamp is converted to yyyy-MM-dd HH:mm:ss text in the same way as in the
                // update records.
                result.ActionDate = dt.Rows[0]["Timestamp"] != null
                    ? DateTime.Parse(dt.Rows[0]["Timestamp"].ToString()).ToString("yyyy-MM-dd HH:mm:ss")
                    : string.Empty;

                return result;
            }
            else
            {
                id = -1;
                tries = -1;
                return null;
            }

        }
        /// <summary>
        /// Returns the single tester row's SerialNumber and Timestamp with only an ID out
        /// parameter, because no try count is read. The ID feeds UpdateDSRCTesterLog and
        /// IncreaseDSRCLogTries, and any row count other than one gives null with id -1.
        /// </summary>
        public DSRCTesterLogRequest GetOldestDSRCTesterLog(out int id)
        {
            var result = new DSRCTesterLogRequest();
            var dt = GetData("usp_DSRCTester_Select");
            if (dt.Rows.Count == 1)
            {

                id = (int)dt.Rows[0]["ID"];
                result.SerialNumber = dt.Rows[0]["SerialNumber"] != null
                    ? dt.Rows[0]["SerialNumber"].ToString()
                    : string.Empty;
                // LastUsed stays a DateTime, unlike the text ActionDate in the other records.
                // Parse uses the current culture and throws FormatException on a NULL Timestamp.
                result.LastUsed = DateTime.Parse(dt.Rows[0]["Timestamp"].ToString());

                return result;
            }
            else
            {
                id = -1;
                return null;
            }
        }
        /// <summary>
        /// Reads one RDI write record into a request, including VIN, RDI and the From and To
        /// columns. Any row count other than one gives null with id -1. The ID feeds
        /// RemoveRDIWriteLog and IncreaseRDIWriteLogTries.
        /// </summary>
        public RDIWriteLogRequest GetOldestRDIWriteLog(out int id)
        {
            var result = new RDIWriteLogRequest();
            var dt = GetData("usp_RDIWriteLogs_Select");
            if (dt.Rows.Count == 1)
            {

                id = (int)dt.Rows[0]["ID"];
                result.HardwareNumber = dt.Rows[0]["HardwareNumber"] != null
                    ? dt.Rows[0]["HardwareNumber"].ToString()
                    : string.Empty;
                result.SoftwareNumber = dt.Rows[0]["SoftwareNumber"] != null
                    ? dt.Rows[0]["SoftwareNumber"].ToString()
                    : string.Empty;
                result.SoftwareVersion = dt.Rows[0]["SoftwareVersion"] != null
                    ? dt.Rows[0]["SoftwareVersion"].ToString()
                    : string.Empty;
                result.HardwareVersion = dt.Rows[0]["HardwareVersion"] != null
                    ? dt.Rows[0]["HardwareVersion"].ToString()
                    : string.Empty;
                result.VIN = dt.Rows[0]["VIN"] != null
                    ? dt.Rows[0]["VIN"].ToString()
                    : string.Empty;
                result.RDI = dt.Rows[0]["RDI"] != null
                    ? dt.Rows[0]["RDI"].ToString()
                    : string.Empty;
                result.From = dt.Rows[0]["From"] != null
                    ? dt.Rows[0]["From"].ToString()
                    : string.Empty;
                result.To = dt.Rows[0]["To"] != null
                    ? dt.Rows[0]["To"].ToString()
                    : string.Empty;
                // ActionTime is kept as a DateTime, parsed with the current culture; a NULL value
                // throws FormatException.
                result.ActionTime = DateTime.Parse(dt.Rows[0]["ActionTime"].ToString());

                return result;
            }
            else
            {
                id = -1;
                return null;
            }

        }

        /// <summary>
        /// Deletes one record by ID and requires exactly one affected row. An unknown ID (zero
        /// rows) or a match on two rows both throw QueryError.
        /// </summary>
        public void RemoveRDIWriteLog(int id)
        {
            var parameters = new List<SyleliaSqlParameter>
            {
                new SyleliaSqlParameter("id", SqlDbType.Int, id, ParameterDirection.Input)                
            };

            var result = Execute("usp_RDIWriteLogs_Delete", parameters);

            if (result != 1)
            {
                throw new SyleliaException($"Could not delete RDI Write Log record with ID = {id}",
                    EnumErrorCode.QueryError);
            }
        }
        /// <summary>
        /// Runs the RDI increase procedure for one ID and throws unless exactly one row was
        /// affected.
        /// </summary>
        public void IncreaseRDIWriteLogTries(int id)
        {
            var parameters = new List<SyleliaSqlParameter>
            {
                new SyleliaSqlParameter("id", SqlDbType.Int, id, ParameterDirection.Input)
            };

            var result = Execute("usp_RDIWriteLogs_Increase", parameters);

            if (result != 1)
            {
                throw new SyleliaException($"Could not increase RDI Write Log tries for record with ID = {id}",
                    EnumErrorCode.QueryError);
            }
        }

        /// <summary>
        /// Deletes one VU activity record and throws QueryError unless exactly one row was
        /// affected.
        /// </summary>
        public void RemoveVUActivityLog(int id)
        {
            var parameters = new List<SyleliaSqlParameter>
            {
                new SyleliaSqlParameter("id", SqlDbType.Int, id, ParameterDirection.Input)
            };

            var result = Execute("usp_VUActivity_Delete", parameters);

            if (result != 1)
            {
                throw new SyleliaException($"Could not delete VU activity record with ID = {id}", EnumErrorCode.QueryError);
            }
        }
        /// <summary>
        /// Runs the tester update procedure for the ID returned by GetOldestDSRCTesterLog. What it
        /// changes is decided by the procedure, and any count other than one throws.
        /// </summary>
        public void UpdateDSRCTesterLog(int id)
        {
            var parameters = new List<SyleliaSqlParameter>
            {
                new SyleliaSqlParameter("id", SqlDbType.Int, id, ParameterDirection.Input)
            };
            var result = Execute("usp_DSRCTester_Update", parameters);
            if (result != 1)
            {
                throw new SyleliaException($"Could not update DSRC tester record with ID = {id}",
                    EnumErrorCode.QueryError);
            }
        }

        /// <summary>
        /// Runs the VU activity increase procedure for one ID and requires exactly one affected
        /// row.
        /// </summary>
        public void IncreaseVUActivityTries(int id)
        {
            var parameters = new List<SyleliaSqlParameter>
            {
                new SyleliaSqlParameter("id", SqlDbType.Int, id, ParameterDirection.Input)
            };

            var result = Execute("usp_VUActivity_Increase", parameters);

            if (result != 1)
            {
                throw new SyleliaException($"Could not increase VU activity tries for activity record with ID = {id}", EnumErrorCode.QueryError);
            }
        }
        /// <summary>
        /// Works on the DSRC tester records through usp_DSRCTester_Increase. Unlike the other
        /// increase methods here, it accepts one or two affected rows; zero, or three or more,
        /// throws.
        /// </summary>
        public void IncreaseDSRCLogTries(int id)
        {
            var parameters = new List<SyleliaSqlParameter>
            {
                new SyleliaSqlParameter("id", SqlDbType.Int, id, ParameterDirection.Input)
            };

            var result = Execute("usp_DSRCTester_Increase", parameters);

            if (result != 1 && result != 2)
            {
                throw new SyleliaException($"Could not increase DSRC Tester tries for activity record with ID = {id}", EnumErrorCode.QueryError);
            }
        }
        /// <summary>
        /// Deletes one DSRC update record by ID and throws unless exactly one row was affected.
        /// </summary>
        public void RemoveDSRCUpdateLog(int id)
        {
            var parameters = new List<SyleliaSqlParameter>
            {
                new SyleliaSqlParameter("id", SqlDbType.Int, id, ParameterDirection.Input)
            };

            var result = Execute("usp_DSRCUpdates_Delete", parameters);

            if (result != 1)
            {
                throw new SyleliaException($"Could not delete DSRC activity record with ID = {id}", EnumErrorCode.QueryError);
            }
        }

        /// <summary>
        /// Runs the DSRC update increase procedure for one ID and requires exactly one affected
        /// row.
        /// </summary>
        public void IncreaseDSRCUpdateLogTries(int id)
        {
            var parameters = new List<SyleliaSqlParameter>
            {
                new SyleliaSqlParameter("id", SqlDbType.Int, id, ParameterDirection.Input)
            };

            var result = Execute("usp_DSRCUpdates_Increase", parameters);

            if (result != 1)
            {
                throw new SyleliaException($"Could not increase DSRC activity tries for activity record with ID = {id}", EnumErrorCode.QueryError);
            }
        }
        /// <summary>
        /// Deletes one DSRC config record by ID and throws unless exactly one row was affected.
        /// </summary>
        public void RemoveDSRCConfigLog(int id)
        {
            var parameters = new List<SyleliaSqlParameter>
            {
                new SyleliaSqlParameter("id", SqlDbType.Int, id, ParameterDirection.Input)
            };

            var result = Execute("usp_DSRCConfigs_Delete", parameters);

            if (result != 1)
            {
                throw new SyleliaException($"Could not delete DSRC activity record with ID = {id}", EnumErrorCode.QueryError);
            }
        }

        /// <summary>
        /// Runs the DSRC config increase procedure for one ID and requires exactly one affected
        /// row.
        /// </summary>
        public void IncreaseDSRCConfigLogTries(int id)
        {
            var parameters = new List<SyleliaSqlParameter>
            {
                new SyleliaSqlParameter("id", SqlDbType.Int, id, ParameterDirection.Input)
            };

            var result = Execute("usp_DSRCConfigs_Increase", parameters);

            if (result != 1)
            {
                throw new SyleliaException($"Could not increase DSRC activity tries for activity record with ID = {id}", EnumErrorCode.QueryError);
            }
        }
        /// <summary>
        /// Reads the stored serial and decrypts it. A CryptographicException or a null result both
        /// become the text N/A, while any other exception from the query or the decryption reaches
        /// the caller.
        /// </summary>
        public string GetDecryptedSerialNumber()
        {
            // Is null when the device select returns no rows, and that null is passed to
            // SerialDecrypt as it is.
            string encrypted = GetEncryptedSerialNumber();
            string decrypted;
            try
            {
                decrypted = new SerialNumberDecryption().SerialDecrypt(encrypted);
            }
            catch (CryptographicException)
            {
                decrypted = "N/A";
            }

            return decrypted ?? "N/A";
        }

        /// <summary>
        /// Returns DeviceSerialNumber from the first row, or null when there are no rows; a NULL
        /// column gives an empty string rather than null.
        /// </summary>
        public string GetEncryptedSerialNumber()
        {
            string serialNumber = null;
            var dataTable = GetData("usp_Device_Select");
            if (dataTable.Rows.Count > 0)
            {
                serialNumber = dataTable.Rows[0]["DeviceSerialNumber"].ToString();
            }
            return serialNumber;
        }

        /// <summary>
        /// The getter reads the flag from the first row and returns false when there are no rows.
        /// The setter writes the value as a Bit without checking the affected-row count.
        /// </summary>
        public bool IsUpdated
        {
            get
            {
                using (var dataTable = GetData("dbo.usp_SettingsIsUpdated_Select"))
                {
                    using (var dataReader = dataTable.CreateDataReader())
                    {
                        if (dataReader.Read())
                            return dataReader.GetBoolValue("IsUpdated");
                    }
                }
                return false;
            }
            set
            {
                Execute("usp_SettingsIsUpdated_Update", new List<SyleliaSqlParameter>
                {
                    new SyleliaSqlParameter("isUpdated", SqlDbType.Bit, value, ParameterDirection.Input)
                });
            }
        }

        /// <summary>
        /// Exports the key's public and private ECC blobs and base64-encodes each one. Both are
        /// stored as one JSON object with publicKey and privateKey properties, in a single NVarChar
        /// parameter; GetRegPublicKey and GetRegPrivateKey read that shape back. Exporting
        /// EccPrivateBlob throws CryptographicException unless the key's export policy allows
        /// plaintext export.
        /// </summary>
        internal void StoreRegCertificate(CngKey key)
        {
            Execute("usp_SignKey_Update", new List<SyleliaSqlParameter>
            {
                new SyleliaSqlParameter("key", SqlDbType.NVarChar, 
                    JsonConvert.SerializeObject(new
                    {
                        publicKey = Convert.ToBase64String(key.Export(CngKeyBlobFormat.EccPublicBlob)),
                        privateKey = Convert.ToBase64String(key.Export(CngKeyBlobFormat.EccPrivateBlob))
                    }), ParameterDirection.Input)
            });
        }

        /// <summary>
        /// Turns an XML element into an RSAParameters struct with XmlSerializer. The element must
        /// be named RSAParameters, with children named after its fields, such as Modulus and
        /// Exponent, whose base64 text XmlSerializer maps to byte arrays. A different root element
        /// makes Deserialize throw InvalidOperationException.
        /// </summary>
        public static RSAParameters FromXml(XElement xml)
        {
            using (var sr = new StringReader(xml.ToString()))
            {
                var xs = new XmlSerializer(typeof(RSAParameters));
                return (RSAParameters) xs.Deserialize(sr);
            }
        }

        /// <summary>
        /// Returns null when no key row exists; otherwise it parses the JSON in the first row's
        /// EncryptedKey column and base64-decodes its privateKey property.
        /// </summary>
        internal byte[] GetRegPrivateKey()
        {
            DataTable dataTable = GetData("usp_SignKey_Select");
            if (dataTable.Rows.Count == 0)
            {
                return null;
            }
            else
            {
                // Dynamic member access is resolved at run time against Json.NET's JObject, where
                // privateKey is a JValue whose Value is the base64 string. A missing property or
                // text that is not JSON fails only at run time, never at compile time.
                dynamic deserializeObject = JsonConvert.DeserializeObject(dataTable.Rows[0]["EncryptedKey"].ToString());
                return Convert.FromBase64String(deserializeObject.privateKey.Value);
            }
        }

        /// <summary>
        /// Same as GetRegPrivateKey, but decodes the publicKey property from the same stored JSON.
        /// </summary>
        internal byte[] GetRegPublicKey()
        {
            DataTable dataTable = GetData("usp_SignKey_Select");
            if (dataTable.Rows.Count == 0)
            {
                return null;
            }
            else
            {
                dynamic deserializeObject = JsonConvert.DeserializeObject(dataTable.Rows[0]["EncryptedKey"].ToString());
                return Convert.FromBase64String(deserializeObject.publicKey.Value);
            }
        }

        /// <summary>
        /// Stores the certificate bytes as base64 text without checking the affected-row count. A
        /// null array makes Convert.ToBase64String throw ArgumentNullException before anything is
        /// written.
        /// </summary>
        internal void StoreAuthCertificate(byte[] cert)
        {
            string strEncodeToString = Convert.ToBase64String(cert);
            Execute("usp_AuthCert_Update", new List<SyleliaSqlParameter>
            {
                new SyleliaSqlParameter("cert", SqlDbType.NVarChar, strEncodeToString, ParameterDirection.Input)
            });
        }

        /// <summary>
        /// Decodes the base64 text in the first row's EncryptedCert column, the encoding
        /// StoreAuthCertificate uses, or returns null when there are no rows. Text that is not
        /// valid base64 throws FormatException.
        /// </summary>
        internal byte[] GetAuthCertificate()
        {
            DataTable dataTable = GetData("usp_AuthCert_Select");
            if (dataTable.Rows.Count == 0)
            {
                return null;
            }
            else
            {
                string strDecode = dataTable.Rows[0]["EncryptedCert"].ToString();
                return Convert.FromBase64String(strDecode);
            }
        }
    }
}
