using System;
using System.Collections.Generic;
using Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Interfaces
{
    /// <summary>
    /// Reads the connected tachograph's parameter set into the database and writes a stored set to a new tachograph.
    /// </summary>
    public interface ITachoSwapProvider
    {
        ITachoProviderBase TachoProvider { get; }

        ITachoSwapDataProvider SwapDb { get; }

        IList<ITachoParameterTypeSet> GetGroupedTachoParameterSet();

        bool ReadConnectedTachoSwapDataToDatabase();

        void ReadConnectedTachoStoredSwapData(ITachographInformation connectedTacho);

        /// <summary>Returns the parameters the tachograph did not take, each with its reason.</summary>
        IList<(ITachoParameter parameter, Exception ex)> WriteStoredTachoSwapDataToConnectedTacho(ushort sourceTachoVersionId);

        void Reset();
    }
}
