/*
 * Contract for a card download: PerformDownload fills Data and Metadata, and DownloadIsComplete
 * reports completion.
 */
#nullable enable

using Fenmerex.WP.Common.Services.Libraries.CardDldAPI;

namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.BL.Interfaces.Models
{
    public interface ICardDownloadModel
    {
        byte[] Data { get; }
        DownloadMetadata Metadata { get; }
        bool DownloadIsComplete { get; }
        void PerformDownload();
    }
}
