/*
 * Declares an empty provider class whose only member is a parameterless constructor with no body;
 * none of the imported namespaces are used.
 */
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Enums;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.XCut;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.DA.KLineProviders
{
    public class TachoSwapKLineProvider
    {
        public TachoSwapKLineProvider()
        {
        }
    }
}
