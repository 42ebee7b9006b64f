/*
 * Contract for a vehicle-unit download over a date range and slot selection that returns bytes and
 * metadata, with status flags, cancellation through AbortDownload and a speed setting.
 */
using System;
using System.Collections.Generic;

using Fenmerex.WP.Common.Services.Libraries.TachoDldAPINet6;

namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.DA.Interfaces.DataProviders
{
    public interface IVUDownloadProvider
    {
        (byte[] downloadData, DownloadMetadata metadata) Download(IEnumerable<byte> treps, DateTime startDate, DateTime endDate, bool slot1, bool slot2);
        bool DownloadIsComplete { get; }

        bool ActivitiesSkipped { get; }

        void AbortDownload();

        void SetSpeed(bool slow, bool superSlow);
    }
}
