/*
 * Exposes a parameter type id together with the list of tacho parameters of that type, neither
 * with a setter.
 */
using System.Collections.Generic;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Enums;

namespace Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels
{
    public interface ITachoParameterTypeSet
    {
        #region PROPERTIES

        LookUpTachoParameterTypeId Type { get; }

        IList<ITachoParameter> Parameters { get; }

        #endregion
    }
}
