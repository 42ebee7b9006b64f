/*
 * Logs DSRC flash and configuration attempts through stored procedures, and reads the variant
 * tables back as data model objects. Each log method builds a list of input SQL parameters stamped
 * with the local time. It then runs an insert procedure through the inherited Execute and throws a
 * SyleliaException with a BasicIo code unless exactly one row is reported. The two readers call
 * the inherited GetData with an empty parameter list, copy each row into a model object and return
 * the filled list. The constructor passes the server and database names straight to
 * DataProviderBase.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Applications.DSRCConfigStation.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.DSRCConfigStation.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.DSRCConfigStation.Libraries.DA.DataModels;


namespace Fenmerex.WP.Applications.DSRCConfigStation.Libraries.DA.DataProviders
{
    /// <summary>
    /// Declares no fields of its own; all database access goes through the Execute and GetData
    /// members inherited from DataProviderBase.
    /// </summary>
    public class DSRCDatabaseProvider : DataProviderBase, IDSRCDatabaseProvider
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DSRCDatabaseProvider(string server, string db) : base(server, db) { }

        /// <summary>
        /// Logs an upgrade's information to database
        /// </summary>
        /// <param name="data">The information regarding this upgrade</param>
        /// <param name="failedMessage">The message in case the upgrade failed (empty by default)</param>
        public void LogDSRCUpdate(IDSRCData data, string failedMessage = "")
        {
            // Read once, so the value sent to the procedure and the one printed in a failure
            // message are the same.
            DateTime timestamp = DateTime.Now;

            // Hardware version, hardware number and software number become an empty string when
            // null, while serial number, software version and failedMessage are passed unchanged.
            List<SyleliaSqlParameter> parameters = new()
            {
                new SyleliaSqlParameter("serialNumber", SqlDbType.NVarChar, data.SerialNumber, ParameterDirection.Input),
                new SyleliaSqlParameter("hardwareVersion", SqlDbType.NVarChar, data.HWVersion ?? string.Empty, ParameterDirection.Input),
                new SyleliaSqlParameter("hardwareNumber", SqlDbType.NVarChar, data.HWNumber ?? string.Empty, ParameterDirection.Input),
                new SyleliaSqlParameter("softwareNumber", SqlDbType.NVarChar, data.SWNumber ?? string.Empty, ParameterDirection.Input),
                new SyleliaSqlParameter("softwareVersion", SqlDbType.NVarChar, data.SWVersion, ParameterDirection.Input),
                new SyleliaSqlParameter("failedMessage", SqlDbType.NVarChar, failedMessage, ParameterDirection.Input),
                new SyleliaSqlParameter("timestamp", SqlDbType.DateTime, timestamp, ParameterDirection.Input),
            };

            // A result of zero, or of more than one, counts as a failed insert and raises the
            // exception.
            if (Execute("usp_DSRCUpdates_Insert", parameters) != 1)
            {
                throw new SyleliaException($"Could not insert DSRC update record: [SN: {data.SerialNumber}, HWVersion: {data.HWVersion}," +
                    $" HWNumber: {data.HWNumber}, SoftwareNumber: {data.SWNumber}, SoftwareVersion: {data.SWVersion}, FailedMessage: {failedMessage}, timestamp: {timestamp}]", Common.XCut.Enum.EnumErrorCode.BasicIo);
            }
        }

        /// <summary>
        /// Logs a config update's information to database
        /// </summary>
        /// <param name="data">The information regarding this config update</param>
        /// <param name="config">The config update information</param>
        /// <param name="failedMessage">The message in case the upgrade failed (empty by default)</param>
        public void LogDSRCConfig(IDSRCData data, IDSRCVariantConfig config, string failedMessage = "")
        {
            DateTime timestamp = DateTime.Now;

            // The hardwareVersion column takes the variant config's Name rather than
            // data.HWVersion, so the stored record names the variant that was applied.
            List<SyleliaSqlParameter> parameters = new()
            {
                new SyleliaSqlParameter("ecuSerialNumber", SqlDbType.NVarChar, data.SerialNumber, ParameterDirection.Input),
                new SyleliaSqlParameter("hardwareVersion", SqlDbType.NVarChar, config.Name ?? string.Empty, ParameterDirection.Input),
                new SyleliaSqlParameter("hardwareNumber", SqlDbType.NVarChar, data.HWNumber ?? string.Empty, ParameterDirection.Input),
                new SyleliaSqlParameter("softwareNumber", SqlDbType.NVarChar, data.SWNumber ?? string.Empty, ParameterDirection.Input),
                new SyleliaSqlParameter("softwareVersion", SqlDbType.NVarChar, data.SWVersion, ParameterDirection.Input),
                new SyleliaSqlParameter("failedMessage", SqlDbType.NVarChar, failedMessage, ParameterDirection.Input),
                new SyleliaSqlParameter("timestamp", SqlDbType.DateTime, timestamp, ParameterDirection.Input),
            };

            if (Execute("usp_DSRCConfigs_Insert", parameters) != 1)
            {
                // The message prints data.HWVersion, while the procedure received config.Name in
                // that column.
                throw new SyleliaException($"Could not insert DSRC config record: [SN: {data.SerialNumber}, HWVersion: {data.HWVersion}," +
                    $" HWNumber: {data.HWNumber}, SoftwareNumber: {data.SWNumber}, SoftwareVersion: {data.SWVersion}, FailedMessage: {failedMessage}, timestamp: {timestamp}]", Common.XCut.Enum.EnumErrorCode.BasicIo);
            }
        }

        /// <summary>
        /// Retrieves the DSRC variants known to the PC
        /// </summary>
        public IEnumerable<IDSRCVariantDB> GetDSRCVariants()
        {
            using DataTable dataTable = this.GetData("usp_DSRCVariants_Select", new List<SyleliaSqlParameter> { });
            List<IDSRCVariantDB> variants = new();
            foreach (DataRow row in dataTable.Rows)
            {
                // Each row must carry Variant, Termination and Aftermarket columns, or the indexer
                // throws before any check.
                object variantVal = row["Variant"];
                object termVal = row["Termination"];
                object aftermarketVal = row["Aftermarket"];
                // A null in any of the three values stops the whole read, so no partial list is
                // returned.
                if (variantVal == null || termVal == null || aftermarketVal == null)
                {
                    throw new SyleliaException(Common.XCut.Enum.EnumErrorCode.BasicIo);
                }

                // Termination and Aftermarket are cast straight to bool, so those columns are
                // expected to hold bit values; for example a row Variant "X1", 1, 0 becomes ("X1",
                // true, false).
                variants.Add(new DSRCVariantDB(variantVal.ToString() ?? "N/A", (bool)termVal, (bool)aftermarketVal));
            }

            return variants;
        }

        /// <summary>
        /// Retrieves the variants equivalence known the PC
        /// </summary>
        public IEnumerable<IDSRCVariantEquivalence> GetDSRCVariantsEquivalence()
        {
            using DataTable dataTable = this.GetData("usp_DSRCVariantsEquivalence_Select", new List<SyleliaSqlParameter> { });
            List<IDSRCVariantEquivalence> variants = new();
            foreach (DataRow row in dataTable.Rows)
            {
                // Each row gives one pair linking a current Variant to the OldVariant it replaces.
                object variantVal = row["Variant"];
                object oldVariantVal = row["OldVariant"];
                if (variantVal == null || oldVariantVal == null)
                {
                    throw new SyleliaException(Common.XCut.Enum.EnumErrorCode.BasicIo);
                }

                // Both values are turned into text, with "N/A" used where ToString yields null.
                variants.Add(new DSRCVariantEquivalence(variantVal.ToString() ?? "N/A", oldVariantVal.ToString() ?? "N/A"));
            }

            // With no rows in the table, this is an empty list rather than null.
            return variants;
        }
    }
}
