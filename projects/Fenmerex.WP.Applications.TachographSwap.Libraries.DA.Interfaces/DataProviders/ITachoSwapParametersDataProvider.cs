/*
 * Contract for stored download and swap-map parameter data, with a settable TachoParamHelpers that
 * callers can supply.
 */
using System.Collections.Generic;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders.Helpers;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Interfaces.DataProviders
{
    /// <summary>
    /// Stored download and swap-map parameter data.
    /// </summary>
    public interface ITachoSwapParametersDataProvider
    {
        ITachoParameterHelpers TachoParamHelpers { get; set; }

        /// <summary>
        /// ref lets the implementation add to the caller's list or replace it with a new one, here
        /// and in GetSwapParameterSetValueDataFromDB, so pass the variable you will read
        /// afterwards.
        /// </summary>
        void GetCurrentDownloadParameterSetData(ushort tachoVersionId, string ecuSerialNumber, ref IList<ITachoParameter> tachoParams);

        IList<ITachoParameter> ReadSwapParameterSetFromDB(ushort sourceTachoVersionId, ITachographInformation connectedTacho);

        void GetSwapParameterSetValueDataFromDB(ushort sourceTachoVersionId, ushort targetTachoVersionId, ref IList<ITachoParameter> targetTachoParams);
    }
}
