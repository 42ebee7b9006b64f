/*
 * Holds the current download type and a completion flag that only this assembly can set.
 */
namespace Fenmerex.WP.Common.Services.Libraries.CardDldAPI
{
    public class DownloadStatus
    {
        public DownloadType CurrentDownloadType { get; internal set; }

        public bool AllDownloadsComplete { get; internal set; }
    }
}
