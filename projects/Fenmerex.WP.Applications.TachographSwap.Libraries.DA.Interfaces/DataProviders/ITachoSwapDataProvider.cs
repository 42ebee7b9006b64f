/*
 * Contract for reading tachograph swap data from the application database. It exposes the
 * lower-level parameters provider, reads a stored source version's parameter set filled in for the
 * connected tachograph, and lists the stored versions, each paired with its tachograph model, for
 * a target version.
 */
using System;
using System.Collections.Generic;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Interfaces.DataProviders
{
    /// <summary>
    /// Swap data held in the application database.
    /// </summary>
    public interface ITachoSwapDataProvider
    {
        ITachoSwapParametersDataProvider Parameters { get; }

        IList<ITachoParameter> ReadSwapParameterSetWithDataFromDb(ushort sourceTachoVersionId, ITachographInformation connectedTacho);

        IList<Tuple<ushort, EnumSupportedTachographModel>> GetAvailableStoredTachoVersionSwapData(ushort targetTachoVersionId);
    }
}
