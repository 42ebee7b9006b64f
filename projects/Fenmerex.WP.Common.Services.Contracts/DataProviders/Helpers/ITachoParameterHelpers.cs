/*
 * Contract for building a parameter definition from a data row, parsing an access string, and
 * initialising the value list mapper.
 */
using System.Data;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;

namespace Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders.Helpers
{
    public interface ITachoParameterHelpers
    {
        ITachoParameter GetTachoParameterDefinition(DataRow row);

        TachoParameterAccess ParseTachoParamAccess(string access);

        void InitParameterSetValueListMapper();
    }
}
