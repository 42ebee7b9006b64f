using System.Collections.Generic;

namespace Fenmerex.WP.Common.Services.Libraries.TachoDldAPI.Test.DownloadBuilders
{
    /// <summary>The overview followed by the recorded events and faults reply (one block).</summary>
    internal class EventsAndFaultsDownloadBuilder : IDownloadBuilder
    {
        public List<string> BuildDownload()
        {
            var recorded = new LastDownloadBuilder();
            List<string> downloadData = new List<string>();

            downloadData.AddRange(recorded.CreateOverViewData());
            downloadData.AddRange(recorded.CreateEventsAndFaultsData());

            return downloadData;
        }
    }
}
