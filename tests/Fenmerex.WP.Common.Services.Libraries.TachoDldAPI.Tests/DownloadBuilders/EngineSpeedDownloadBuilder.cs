using System.Collections.Generic;

namespace Fenmerex.WP.Common.Services.Libraries.TachoDldAPI.Test.DownloadBuilders
{
    /// <summary>
    /// The overview followed by a single-frame engine speed reply (positive response 0x76, TREP
    /// 0x13). No recorded engine speed data is in the first commit, so the reply carries none.
    /// </summary>
    internal class EngineSpeedDownloadBuilder : IDownloadBuilder
    {
        public List<string> BuildDownload()
        {
            List<string> downloadData = new List<string>();

            downloadData.AddRange(new VehicleSpeedDownloadBuilder().CreateOverViewData());
            downloadData.Add("76 13");

            return downloadData;
        }
    }
}
