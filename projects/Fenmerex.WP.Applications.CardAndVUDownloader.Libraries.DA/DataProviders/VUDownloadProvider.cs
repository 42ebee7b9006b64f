/*
 * Runs a vehicle-unit download on a thread-pool task while the calling thread waits, and lets
 * another thread cancel it. Each Download call creates a fresh cancellation source that
 * AbortDownload later signals, so an abort affects only the latest download. The status flags read
 * straight through to the library object shared by every call.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.TachoDldAPINet6;

namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.DA.DataProviders
{
    public class VUDownloadProvider : IVUDownloadProvider
    {
        private readonly Download download;
        private CancellationTokenSource cancellationTokenSource;
        public VUDownloadProvider()
        {
            download = new Download();
        }

        public (byte[] downloadData, DownloadMetadata metadata) Download(IEnumerable<byte> treps, DateTime startDate, DateTime endDate, bool slot1, bool slot2)
        {
            cancellationTokenSource = new CancellationTokenSource();
            CancellationToken cancellationToken = cancellationTokenSource.Token;
            // Perform the task
            var task = new Task(() => download.PerformDownload(treps, cancellationToken, startDate, endDate.AddHours(-5), slot1, slot2), cancellationToken);
            task.Start();
            task.Wait();
            return (download.DownloadData, download.Metadata);
        }

        public bool DownloadIsComplete => download.DownloadIsComplete;

        public bool ActivitiesSkipped => download.ActivitiesSkipped;

        public void AbortDownload()
        {
            // Because Download blocks its caller, this has to be called from another thread, and
            // only after Download has created the source.
            cancellationTokenSource.Cancel();
        }

        public void SetSpeed(bool slow, bool superSlow)
        {
            // superSlow takes precedence over slow; with both false no speed call is made, so the
            // library keeps whatever speed it had.
            if (superSlow)
                download.SetSpeedSuperSlow();
            else if (slow)
                download.SetSpeedSlow();
        }
    }
}
