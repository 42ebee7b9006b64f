using System.Collections.Generic;

namespace Fenmerex.WP.Common.Services.Libraries.TachoDldAPI.Test.DownloadBuilders
{
    /// <summary>
    /// A full legal download in the order DoLegalFilesDownload asks for it: overview, events and
    /// faults, detailed speed, technical data, then one activity day per day of the overview's
    /// range. The recorded blocks are those of LastDownloadBuilder; its overview spans
    /// 2015-02-11 to 2015-02-12, so two activity days are served.
    /// </summary>
    internal class FullDownloadBuilder : IDownloadBuilder
    {
        public List<string> BuildDownload()
        {
            var recorded = new LastDownloadBuilder();
            List<string> downloadData = new List<string>();

            downloadData.AddRange(recorded.CreateOverViewData());
            downloadData.AddRange(recorded.CreateEventsAndFaultsData());
            downloadData.AddRange(recorded.CreateDetailedSpeedData());
            downloadData.AddRange(recorded.CreateTechnicalData());
            downloadData.AddRange(new ActivitiesDownloadBuilder().CreateActivitiesData());

            return downloadData;
        }
    }
}
