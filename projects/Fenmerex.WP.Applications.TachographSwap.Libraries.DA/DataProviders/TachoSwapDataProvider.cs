namespace Fenmerex.WP.Applications.TachographSwap.Libraries.DA.DataProviders
{
    using System;
    using System.Collections.Generic;
    using Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Interfaces.DataModels;
    using Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Interfaces.DataProviders;
    using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
    using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
    using Fenmerex.WP.Common.XCut.Enum;
    using Fenmerex.WP.Common.XCut.SyleliaExceptions;
    using Fenmerex.WP.Resources.Properties;

    /// <summary>
    /// Provides access for the application to the application data storage mechanism.
    /// </summary>
    public class TachoSwapDataProvider : DataProviderBase, ITachoSwapDataProvider
    {
        #region Properties
        private ITachoSwapParametersDataProvider _paramsDataProvider;
        
        public ITachoSwapParametersDataProvider Parameters
        {
            get { return this._paramsDataProvider; }
            private set { this._paramsDataProvider = value; }
        }
        #endregion      //Properties

        #region Constructors
        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="tachoSwapParamsDataProvider">The tacho swap parameters data provider.</param>
        /// <param name="serverName"> The SQL Server name.</param>
        /// <param name="databaseName">The database to connect to.</param>
        public TachoSwapDataProvider(ITachoSwapParametersDataProvider tachoSwapParamsDataProvider
                                        , string serverName
                                        , string databaseName) 
                                                : base(serverName, databaseName)
        {
            this.Parameters = tachoSwapParamsDataProvider;
        }
        #endregion   // Constructors

        #region Methods
        /// <summary>
        /// Reads from the DB all of the tacho swap parameters for the given source/target version ID pair.
        /// </summary>
        /// <param name="sourceTachoVersionId">Source tachograph version ID to read swap parameters for.</param>
        /// <param name="connectedTacho">Connected target Tacho information.</param>
        /// <returns>IList TachoSwapParams for the specified source tacho ID.</returns>
        /// <exception>SyleliaException thrown if error reading from database.</exception>
        public IList<ITachoParameter> ReadSwapParameterSetWithDataFromDb(ushort sourceTachoVersionId, ITachographInformation connectedTacho)
        {
            try
            {
                IList<ITachoParameter> paramInfo = this.Parameters.ReadSwapParameterSetFromDB(sourceTachoVersionId, connectedTacho);

                this.Parameters.GetSwapParameterSetValueDataFromDB(sourceTachoVersionId, connectedTacho.TachoVersionId, ref paramInfo);

                return paramInfo;
            }
            catch (Exception ex)
            {
                throw new SyleliaException(WPResources.DatabaseErr
                                    , ex
                                    , EnumErrorCode.DATABASE_CONNECTION_ERROR //223
                                    , new SyleliaAppExtendedExceptionInfo()
                                            {
                                                TachoType = connectedTacho.TachoId
                                                , SupportingData = "Rev = " + connectedTacho.RevVersion.ToString()
                                            });
            }
        }

        /// <summary>
        /// Gets a list of tacho IDs of stored tacho versions from the database for sourcing version upgrade swapping, and their tachograph model values.
        /// </summary>
        /// <param name="targetTachoVersionId">Target tachograph version ID to fetch available source versions for.</param>
        /// <returns>Tuple(ushort, EnumSupportedTachographModel) list of source version IDs and their corresponding tachograph model values.</returns>
        public IList<Tuple<ushort, EnumSupportedTachographModel>> GetAvailableStoredTachoVersionSwapData(ushort targetTachoVersionId)
        {
            try
            {
                IList<Tuple<ushort, EnumSupportedTachographModel>> tachoVersions = new List<Tuple<ushort, EnumSupportedTachographModel>>();

                List<SyleliaSqlParameter> paramNames =
                    new List<SyleliaSqlParameter>
                    {
                        new SyleliaSqlParameter("@TargetTachoVersionId", System.Data.SqlDbType.SmallInt, targetTachoVersionId, System.Data.ParameterDirection.Input)
                    };

                // Each result row gives the source version ID in column 0 and the model in column
                // 1; a model number with no enum member is still cast without an error.
                using (System.Data.DataTable queryResult = this.GetData("usp_TachoSwapAvailableParameterSetDataBySwapMap_Select", paramNames))
                {
                    foreach (System.Data.DataRow dr in queryResult.Rows)
                    {
                        // Convert.ToUInt16 throws on DBNull or a negative value, which then
                        // surfaces as the wrapped database error.
                        tachoVersions.Add(new Tuple<ushort, EnumSupportedTachographModel>(Convert.ToUInt16(dr[0]), (EnumSupportedTachographModel)Convert.ToUInt16(dr[1])));
                    }
                }

                return tachoVersions;
            }
            catch (Exception ex)
            {
                throw new SyleliaException(WPResources.DatabaseErr
                                    , ex
                                    , EnumErrorCode.DATABASE_CONNECTION_ERROR //223
                                    , new SyleliaAppExtendedExceptionInfo()
                                    {
                                        SupportingData = "targetTachoVersionId = " + targetTachoVersionId
                                    });
            }
        }
        #endregion      // Methods
    }
}
