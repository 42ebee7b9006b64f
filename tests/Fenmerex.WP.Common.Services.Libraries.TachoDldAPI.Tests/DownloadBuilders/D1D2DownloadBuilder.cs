using System.Collections.Generic;

namespace Fenmerex.WP.Common.Services.Libraries.TachoDldAPI.Test.DownloadBuilders
{
    /// <summary>
    /// The overview followed by a single-frame D1/D2 reply (positive response 0x76, TREP 0x14).
    /// No recorded D1/D2 data is in the first commit, so the reply carries none.
    /// </summary>
    internal class D1D2DownloadBuilder : IDownloadBuilder
    {
        public List<string> BuildDownload()
        {
            List<string> downloadData = new List<string>();

            downloadData.AddRange(new VehicleSpeedDownloadBuilder().CreateOverViewData());
            downloadData.Add("76 14");

            return downloadData;
        }
    }
}
