/*
 * Runs a VU download with the configured filters through the download provider, then hands the
 * bytes, metadata and country to the file provider to save. The filter and speed properties read
 * and write static fields on the interface, so every instance shares one set of settings.
 * Initialize resets the filters but leaves Slow and SuperSlow as they are. Results stay on the
 * instance.
 */
#nullable enable
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.DA.DataModels;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.Services.Libraries.TachoDldAPINet6;

namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.BL.Models
{
    public class VUDownloadModel : CommsDisposableObject, IVUDownloadModel
    {
        private IVUDownloadProvider tachoDownloadProvider;
        private IDownloadFileProvider downloadFileProvider;
        private CountryType currentCountry;

        public VUDownloadModel(ISettingsDataProvider settingsProvider, IVUDownloadProvider downloadProvider, IDownloadFileProvider fileProvider)
        {
            tachoDownloadProvider = downloadProvider;
            downloadFileProvider = fileProvider;
            currentCountry = settingsProvider.CurrentCountry;
        }

        /// <summary>
        /// Clears the code list and slots and sets both dates to now; because these values are
        /// shared, this resets them for every instance.
        /// </summary>
        public void Initialize()
        {
            TREPs = new byte[] { };
            StartDate = DateTime.Now;
            EndDate = DateTime.Now;
            Slot1 = false;
            Slot2 = false;
        }

        public void PerformDownload()
        {
            // Speed is set on the provider before Download is called with the current codes, date
            // range and slot choices.
            tachoDownloadProvider.SetSpeed(Slow, SuperSlow);
            var downloadResults = tachoDownloadProvider.Download(TREPs, StartDate, EndDate, Slot1, Slot2);
            Data = downloadResults.downloadData;
            Metadata = downloadResults.metadata;
            // The file provider receives this download's data and the country read at
            // construction, then saves.
            downloadFileProvider.SetData(Data, Metadata, currentCountry);
            downloadFileProvider.SaveDownloadDataFile();
        }

        public string FileName { get; private set; }
        public byte[] Data { get; private set; }
        public DownloadMetadata Metadata { get; private set; }
        /// <summary>
        /// Setting TREPs stores the given array itself, so later changes to that array are seen by
        /// every instance.
        /// </summary>
        public byte[] TREPs { get => IVUDownloadModel.treps; set => IVUDownloadModel.treps = value; }
        public DateTime StartDate { get => IVUDownloadModel.startDate; set => IVUDownloadModel.startDate = value; }
        public DateTime EndDate { get => IVUDownloadModel.endDate; set => IVUDownloadModel.endDate = value; }
        public bool Slot1 { get => IVUDownloadModel.slot1; set => IVUDownloadModel.slot1 = value; }
        public bool Slot2 { get => IVUDownloadModel.slot2; set => IVUDownloadModel.slot2 = value; }
        public bool Slow { get => IVUDownloadModel.slow; set => IVUDownloadModel.slow = value; }
        public bool SuperSlow { get => IVUDownloadModel.superSlow; set => IVUDownloadModel.superSlow = value; }
        /// <summary>
        /// Both flags are read from the provider each time, not cached.
        /// </summary>
        public bool ActivitiesSkipped => tachoDownloadProvider.ActivitiesSkipped;
        public bool DownloadIsComplete => tachoDownloadProvider.DownloadIsComplete;

        public void AbortDownload() => tachoDownloadProvider.AbortDownload();
    }
}
