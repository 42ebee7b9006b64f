/*
 * Exposes a single K-Line message routines object through its KLine property.
 */
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;

namespace Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.KLineProviders
{
    public interface ITachoMessagingKLineProvider
    {
        IKLineMessageRoutines KLine { get; }
    }
}
