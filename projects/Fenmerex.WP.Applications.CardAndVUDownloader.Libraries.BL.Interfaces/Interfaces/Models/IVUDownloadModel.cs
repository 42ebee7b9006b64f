/*
 * Contract for a VU download with its filter settings (codes, date range, slots, speed), its
 * results, abort and reset.
 */
#nullable enable

using Fenmerex.WP.Common.Services.Libraries.TachoDldAPINet6;

namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.BL.Interfaces.Models
{
    public interface IVUDownloadModel
    {
        /// <summary>
        /// Static fields on the interface give every implementing instance one shared copy of these
        /// settings, so a value set through one model is seen by any other.
        /// </summary>
        protected static byte[] treps = Array.Empty<byte>();
        protected static DateTime startDate = DateTime.Now;
        protected static DateTime endDate = DateTime.Now;
        protected static bool slot1 = false;
        protected static bool slot2 = false;
        protected static bool slow = false;
        protected static bool superSlow = false;
        byte[] TREPs { get; set; }
        DateTime StartDate { get; set; }
        DateTime EndDate { get; set; }
        bool Slot1 { get; set; }
        bool Slot2 { get; set; }
        bool Slow { get; set; }
        bool SuperSlow { get; set; }
        byte[] Data { get; }
        bool DownloadIsComplete { get; }
        DownloadMetadata Metadata { get; }
        bool ActivitiesSkipped { get; }
        void PerformDownload();
        void AbortDownload();
        void Initialize();
    }
}
