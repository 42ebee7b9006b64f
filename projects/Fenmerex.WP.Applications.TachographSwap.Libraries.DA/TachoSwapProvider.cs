/*
 * Moves tachograph parameter sets between a connected device and the databases.
 * ReadConnectedTachoSwapDataToDatabase loads the stored view set, reads the live set from the
 * device and writes it back to the database. GetGroupedTachoParameterSet then groups the view set
 * by parameter type, but only rebuilds when its cache is null, which happens after Reset. The
 * calls therefore run in this order: Reset, then ReadConnectedTachoSwapDataToDatabase, then
 * GetGroupedTachoParameterSet. WriteStoredTachoSwapDataToConnectedTacho sends a stored set to the
 * device and returns the parameters that failed.
 */
using Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Interfaces;
using Fenmerex.WP.Common.Services.Contracts.KLine;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Enums;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.DA
{
    public class TachoSwapProvider : ITachoSwapProvider
    {
        #region private fields

        /// <summary>
        /// Set read live from the device and written to the database; Reset clears it.
        /// </summary>
        private IList<ITachoParameter> tachoParameterSet;
        /// <summary>
        /// Set read from the database; it feeds grouping and is replaced through a ref argument in
        /// ReadConnectedTachoStoredSwapData.
        /// </summary>
        private IList<ITachoParameter> viewTachoParameterSet;
        /// <summary>
        /// Cached grouping; null means the next GetGroupedTachoParameterSet call rebuilds it.
        /// </summary>
        private IList<ITachoParameterTypeSet> groupedTachoParameterSet;

        private ITachoProviderBase tachoProvider;
        private ITachoSwapDataProvider tachoSwapDataProvider;

        #endregion
        #region public props
        public ITachoProviderBase TachoProvider
        {
            get { return tachoProvider; }
            private set { tachoProvider = value; }
        }
        public ITachoSwapDataProvider SwapDb
        {
            get { return tachoSwapDataProvider; }
            private set { tachoSwapDataProvider = value; }
        }
        #endregion

        #region constructor
        public TachoSwapProvider(ITachoProviderBase tachoProvider, ITachoSwapDataProvider tachoSwapDataProvider)
        {
            TachoProvider = tachoProvider;
            SwapDb = tachoSwapDataProvider;
            // Starts empty rather than null, so GetGroupedTachoParameterSet returns this empty
            // list until Reset is called.
            groupedTachoParameterSet = new List<ITachoParameterTypeSet>();
        }
        #endregion

        #region public methods
        /// <summary>
        /// Preps the parameter set data into the ViewParameterData structure
        /// </summary>
        /// <returns></returns>
        public IList<ITachoParameterTypeSet> GetGroupedTachoParameterSet()
        {
            // Rebuilds only when the cache was cleared and a view set has been loaded; otherwise
            // the existing cache is returned as it is.
            if (groupedTachoParameterSet == null && viewTachoParameterSet != null)
            {
                groupedTachoParameterSet = new List<ITachoParameterTypeSet>();
                IList<ITachoParameter> list;
                //Read last download parameters from db into the view set
                ReadConnectedTachoStoredSwapData(TachoProvider.ConnectedTacho);
                // Walks enum values in declaration order, so groups come out in that order. For
                // example, three type-A parameters with one marked TreatValueAsNull give a group
                // of two.
                foreach (LookUpTachoParameterTypeId typeId in Enum.GetValues(typeof(LookUpTachoParameterTypeId)))
                {
                    list = viewTachoParameterSet.Where(p => p.TachoParameterTypeId.Equals(typeId) && !p.TreatValueAsNull).ToList();
                    if (list.Count > 0)
                    {
                        // The container builds each group from named arguments "type" and
                        // "parameters"; types with no usable parameters get no group.
                        groupedTachoParameterSet.Add(IoC.Get<ITachoParameterTypeSet>("type", typeId, "parameters", list));
                    }
                }
            }

            return groupedTachoParameterSet;
        }
        /// <summary>
        /// Read the param set from the connected tacho device and update the database
        /// Also stores data in private field tachoParameterSet
        /// </summary>
        /// <returns></returns>
        public bool ReadConnectedTachoSwapDataToDatabase()
        {
            // Runs first so ConnectedTacho refers to the current device before any reads.
            TachoProvider.CheckForConnectedTachoChange();
            this.viewTachoParameterSet = TachoProvider.DB.TachoParameters.ReadParameterSetFromDb(TachoProvider.ConnectedTacho, false);
            // The change check already ran above, so the call is told not to repeat it.
            this.tachoParameterSet = TachoProvider.KLineReadParameterSet(connectedTachoChecked: true);
            TachoProvider.WriteParameterSetDataToDB(tachoParameterSet);
            // Always returns true; failures surface as exceptions.
            return true;
        }

        /// <summary>
        /// Read stored data from database for current source version 
        /// Also stores data in the field viewTachoParameterSet
        /// </summary>
        public void ReadConnectedTachoStoredSwapData(ITachographInformation connectedTacho)
        {
            // Passing by ref lets the data provider fill or replace the view set field.
            SwapDb.Parameters.GetCurrentDownloadParameterSetData(connectedTacho.TachoVersionId, connectedTacho.EcuSerialNumber, ref viewTachoParameterSet);
        }
        /// <summary>
        /// Writes stored data, for the provided version id, to connected tacho device
        /// </summary>
        /// <param name="sourceTachoVersionId"></param>
        public IList<(ITachoParameter parameter, Exception ex)> WriteStoredTachoSwapDataToConnectedTacho(ushort sourceTachoVersionId)
        {
            TachoProvider.CheckForConnectedTachoChange();
            ushort targetTachoVersionId = TachoProvider.ConnectedTacho.TachoVersionId;
            IList<ITachoParameter> paramSet = SwapDb.ReadSwapParameterSetWithDataFromDb(sourceTachoVersionId, TachoProvider.ConnectedTacho);
            try
            {
                // Comms are opened for writing in swap mode only after the stored set is loaded.
                TachoProvider.KLine.InitiateComms(openForWriting: true, tachoSwap: true);
                // The result pairs each failed parameter with its exception.
                var faults = TachoProvider.KLine.Parameters.WriteParametersToTacho((LookUpTachoVersionId)sourceTachoVersionId, paramSet, TachoProvider.ConnectedTacho);
                TachoProvider.KLine.StopCommsResources();
                return faults;
            }
            catch (Exception exc)
            {
                // Releases comms on failure too, then rethrows with the original stack.
                TachoProvider.KLine.StopCommsResources();
                Trace.WriteLine("[ERROR][" + System.Reflection.MethodBase.GetCurrentMethod().ReflectedType.Namespace + "]" + "TachoSwapProvider.WriteStoredTachoSwapDataToConnectedTacho() : " + exc.Message);
                throw;
            }
        }
        /// <summary>
        /// Clear stored grouped parameters
        /// </summary>
        public void Reset()
        {
            // Clearing the cache makes the next grouping rebuild, and that needs the view set
            // reloaded first.
            groupedTachoParameterSet = null;
            this.viewTachoParameterSet = null;
            this.tachoParameterSet = null;
        }
        #endregion
    }
}
