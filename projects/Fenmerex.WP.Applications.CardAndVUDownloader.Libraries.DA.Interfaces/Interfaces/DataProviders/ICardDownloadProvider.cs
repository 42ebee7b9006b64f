/*
 * Contract for a blocking card download that returns the raw bytes and the card metadata, and
 * reports whether it completed.
 */
using Fenmerex.WP.Common.Services.Libraries.CardDldAPI;

namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.DA.Interfaces.DataProviders
{
    public interface ICardDownloadProvider
    {
        (byte[] downloadData, DownloadMetadata metadata) Download();
        bool DownloadIsComplete { get; }
    }
}
