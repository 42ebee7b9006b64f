using System.Collections.Generic;

namespace Fenmerex.WP.Common.Services.Libraries.TachoDldAPI.Test.DownloadBuilders
{
    /// <summary>
    /// A custom activities download: the overview, then one activity reply per day from the
    /// overview's minimum to its maximum date. LastDownloadBuilder's overview spans 2015-02-11 to
    /// 2015-02-12, and its recorded day (two blocks) is served for each of the two days.
    /// </summary>
    internal class ActivitiesDownloadBuilder : IDownloadBuilder
    {
        private const int DaysInOverview = 2;

        public List<string> BuildDownload()
        {
            List<string> downloadData = new List<string>();

            downloadData.AddRange(new LastDownloadBuilder().CreateOverViewData());
            downloadData.AddRange(this.CreateActivitiesData());

            return downloadData;
        }

        internal List<string> CreateActivitiesData()
        {
            List<string> activitiesBlocks = new List<string>();
            for (int day = 0; day < DaysInOverview; day++)
            {
                activitiesBlocks.AddRange(new LastDownloadBuilder().CreateActivitiesDay1Data());
            }
            return activitiesBlocks;
        }
    }
}
