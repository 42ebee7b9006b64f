using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders;
using static Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.Enums.DbFilterEnums;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.DataProviders
{
    /// <summary>
    /// This class manages recorder information
    /// </summary>
    public class TachoDataProvider : DataProviderBase, ITachoDataProvider
    {

        // Holds the current TachoType for functions such as GetTachoTypeFromDB() in order to keep track of TachoType String changes (when changing tacho type there are always 2)
        private ITachoType _currentTachoType;


        /// <summary>
        /// Gets or sets the TachoParameters interface to get the parmeters about the recorders
        /// </summary>
        public ITachoParametersDataProvider TachoParameters { get; private set; }


        /// <summary>
        /// Constructor for the class
        /// </summary>
        /// <param name="tachoParametersDataProvider">Tacho parameters object as per the interface to use to get the parameters</param>
        /// <param name="serverName">Optional. Server name. If not provided the method will use thw config file</param>
        /// <param name="databaseName">/Optional. Database name. If not provided the method will use thw config file</param>
        public TachoDataProvider(ITachoParametersDataProvider tachoParametersDataProvider, string serverName, string databaseName)
            : base(serverName, databaseName)
        {
            TachoParameters = tachoParametersDataProvider;
        }


        /// <summary>
        /// Download the tacho version information from the database
        /// </summary>
        /// <param name="tachoInformation">Information about the identified tacho</param>
        public bool GetTachoVersionDbInformation(ref ITachographInformation tachoInformation)
        {
            try
            {
                // initialise locals
                bool exactMatchFound = false;

                using (DataTable dt = GetData("usp_TachoVersionInformation_Select", new List<SyleliaSqlParameter>
                {
                  new SyleliaSqlParameter("@tachoId", SqlDbType.SmallInt, (ushort)tachoInformation.TachoId, ParameterDirection.Input),
                  new SyleliaSqlParameter("@systemSupplierIdentifier", SqlDbType.NVarChar, tachoInformation.SystemSupplierIdentifier, ParameterDirection.Input),
                  new SyleliaSqlParameter("@systemSupplierECUHardwareNumber", SqlDbType.NVarChar, tachoInformation.SystemSupplierEcuHardwareNumber, ParameterDirection.Input),
                  new SyleliaSqlParameter("@systemSupplierECUHardwareVersionNumber", SqlDbType.NVarChar, tachoInformation.SystemSupplierEcuHardwareVersionNumber, ParameterDirection.Input),
                  new SyleliaSqlParameter("@systemSupplierECUSoftwareNumber", SqlDbType.NVarChar, tachoInformation.SystemSupplierEcuSoftwareNumber, ParameterDirection.Input),
                  new SyleliaSqlParameter("@systemSupplierECUSoftwareVersionNumber", SqlDbType.NVarChar, tachoInformation.SystemSupplierEcuSoftwareVersionNumber, ParameterDirection.Input),
                  new SyleliaSqlParameter("@systemNameOrEngineType", SqlDbType.NVarChar, tachoInformation.SystemName, ParameterDirection.Input)
                }))
                {


                    // Zero or multiple rows are only traced here; the caller sees the outcome
                    // through the return value and the fields set below.
                    if (dt.Rows.Count == 0)
                    {
                        Trace.WriteLine("[ERROR]-[TACHO SWAP][Identify Tacho Version]:DB match not found in tblLookUpTachoVersion for connected tacho.");
                    }
                    else if (dt.Rows.Count > 1)
                    {
                        Trace.WriteLine("[ERROR]-[TACHO SWAP][Identify Tacho Version]:Multiple DB matches found in tblLookUpTachoVersion for connected tacho.");
                    }
                    // With no rows the loop is skipped and tachoInformation is left unchanged, so
                    // the caller keeps the TachoId it passed in.
                    foreach (DataRow row in dt.Rows)
                    {
                        // When several rows match, each later row overwrites these fields, so the
                        // last row returned by the query wins and the method still reports a
                        // match.
                        tachoInformation.TachoVersionId = Convert.ToUInt16(row["ID"]);
                        // TachoId is overwritten from the database row, so the type the caller
                        // passed in may be replaced by the one stored against the matched version.
                        tachoInformation.TachoId = (Common.XCut.Enum.EnumSupportedTachographModel)Convert.ToUInt16(row["LookUpTachoType_ID"]);
                        tachoInformation.ParamDataStartByte = Convert.ToUInt16(row["ParamDataStartByte"]);

                        Trace.WriteLine(string.Format("[TACHO SWAP][Identify Tacho Version]:DB match succesfully found in tblLookUpTachoVersion for connected tacho:\nTachoVersionId={0} : TachoType={1} : ParamDataStartByte={2}", Convert.ToString(tachoInformation.TachoVersionId), tachoInformation.TachoId.ToString(), (Single)(tachoInformation.ParamDataStartByte)));
                        exactMatchFound = true;
                    }
                }

                // True when at least one row matched, including the multiple-row case.
                return exactMatchFound ? true : false;
            }
            catch (Exception ex)
            {
                // Any failure, including a bad conversion of a row value, is rethrown as a
                // database error with the original exception kept as the inner exception.
                throw new SyleliaException(WPResources.DatabaseErr, ex, Common.XCut.Enum.EnumErrorCode.DatabaseError, new SyleliaAppExtendedExceptionInfo());
            }
        }


        /// <summary>
        /// Gets the tacho type currently in the database
        /// </summary>
        public ITachoType GetTachoTypeFromDB()
        {

            try
            {
                // Once a type is held in memory the database is not queried again until
                // ResetTachoTypeInDB clears it, so SetTachoTypeInDB decides what this returns.
                if (_currentTachoType != null)
                {
                    return _currentTachoType;
                }

                DataTable dt = GetData("usp_CurrentTachographType_Select", null);

                if (dt.Rows.Count > 0)
                {
                    // Only the first row is used if the procedure returns several.
                    _currentTachoType = new TachoType(dt.Rows[0]);

                    return _currentTachoType;
                }

                // Nothing is cached on an empty result, so the next call queries the database
                // again.
                return null;
            }
            catch (Exception ex)
            {
                throw new SyleliaException(WPResources.DatabaseErr, ex, Common.XCut.Enum.EnumErrorCode.DatabaseError, new SyleliaAppExtendedExceptionInfo());
            }
        }


        /// <summary>
        /// Gets the tacho type currently in the database
        /// </summary>
        public ITachoType GetTachoTypeFromDB(string tachoName)
        {

            try
            {
                // The held type is reused only when its TachoNameId equals the requested name; any
                // other name goes to the database.
                if (_currentTachoType != null && _currentTachoType.TachoNameId == tachoName)
                {
                    return _currentTachoType;
                }

                DataTable dt = GetData("usp_TachoTypeByTachoNameId_Select", new List<SyleliaSqlParameter> { new SyleliaSqlParameter("@TachoNameId", SqlDbType.NVarChar, tachoName, ParameterDirection.Input) });

                if (dt.Rows.Count > 0)
                {
                    // A successful lookup replaces the held type, so a later parameterless
                    // GetTachoTypeFromDB call returns this one instead of querying
                    // usp_CurrentTachographType_Select.
                    _currentTachoType = new TachoType(dt.Rows[0]);

                    return _currentTachoType;
                }

                // On no match the held type is left unchanged.
                return null;
            }
            catch (Exception ex)
            {
                throw new SyleliaException(WPResources.DatabaseErr, ex, Common.XCut.Enum.EnumErrorCode.DatabaseError, new SyleliaAppExtendedExceptionInfo());
            }
        }


        /// <summary>
        /// Sets the tacho type currently in the database
        /// </summary>
        public int SetTachoTypeInDB(ITachoType newTachoDetails)
        {
            // Stores the new tacho and keeps it ready to be retrieved the next time this is called!
            _currentTachoType = newTachoDetails;

            // Nothing is written to the database; the value is only held in memory, and 0 is
            // always returned.
            return 0;
        }


        /// <summary>
        /// Gets all existing tacho types in the database
        /// </summary>
        public List<ITachoType> GetAllTachosFromDB(TachoTypeFilter tachoTypeFilter = TachoTypeFilter.NoFilter)
        {
            try
            {
                List<ITachoType> tachoTypesList = new List<ITachoType>();

                // FilterRequired selects the swap-specific procedure; any other filter value lists
                // all types.
                DataTable dt = GetData(tachoTypeFilter == TachoTypeFilter.FilterRequired ? "usp_TachographTypesForSwap_Select" : "usp_TachographTypes_Select", null);

                // The results are not cached and do not change the held type.
                foreach (DataRow row in dt.Rows)
                {
                    tachoTypesList.Add(new TachoType(row));
                }

                return tachoTypesList;
            }
            catch (Exception ex)
            {
                throw new SyleliaException(WPResources.DatabaseErr, ex, Common.XCut.Enum.EnumErrorCode.DatabaseError, new SyleliaAppExtendedExceptionInfo());
            }
        }


        /// <summary>
        /// Resets the tacho type in the database (used when no tacho detected)
        /// </summary>
        public int ResetTachoTypeInDB()
        {
            // Clears the new tacho in readiness for when no tacho is recognised!
            _currentTachoType = null;

            // Only the in-memory type is cleared, so the next GetTachoTypeFromDB call reads from
            // the database again; 0 is always returned.
            return 0;
        }

    }
}
