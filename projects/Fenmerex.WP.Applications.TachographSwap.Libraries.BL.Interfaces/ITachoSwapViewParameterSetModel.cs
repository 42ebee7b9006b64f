using System.Collections.Generic;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.BL.Interfaces
{
    /// <summary>
    /// The stored parameter set, grouped by parameter type, for the view-stored-data page.
    /// </summary>
    public interface ITachoSwapViewParameterSetModel
    {
        IList<ITachoParameterTypeSet> GroupedTachoParameterSet { get; }
    }
}
