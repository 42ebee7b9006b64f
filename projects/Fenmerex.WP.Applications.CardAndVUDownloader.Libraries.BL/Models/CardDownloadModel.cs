/*
 * Runs a card download through the download provider and hands the result to the file provider,
 * which stores and saves it. The country is read once from settings at construction, so a later
 * settings change does not reach an existing instance. Data and Metadata are set only by
 * PerformDownload.
 */
#nullable enable
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.DA.DataModels;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.Services.Libraries.CardDldAPI;

namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.BL.Models
{
    public class CardDownloadModel : CommsDisposableObject, ICardDownloadModel
    {
        private ICardDownloadProvider cardDownloadProvider;
        private IDownloadFileProvider downloadFileProvider;
        private CountryType currentCountry;
        
        public CardDownloadModel(ISettingsDataProvider settingsProvider, ICardDownloadProvider downloadProvider, IDownloadFileProvider fileProvider)
        {
            cardDownloadProvider = downloadProvider;
            downloadFileProvider = fileProvider;
            currentCountry = settingsProvider.CurrentCountry;
        }

        public void PerformDownload()
        {
            // The provider returns the bytes and the metadata together; both are kept on this
            // model and passed on.
            var downloadResults = cardDownloadProvider.Download();
            Data = downloadResults.downloadData;
            Metadata = downloadResults.metadata;
            // SetData gives the file provider this download's bytes, metadata and country before
            // it is asked to save.
            downloadFileProvider.SetData(Data, Metadata, currentCountry);
            downloadFileProvider.SaveDownloadDataFile();
        }   
        
        public byte[] Data { get; private set; }
        public DownloadMetadata Metadata { get; private set; } 
        /// <summary>
        /// Completion is read live from the provider rather than stored here.
        /// </summary>
        public bool DownloadIsComplete => cardDownloadProvider.DownloadIsComplete;
    }
}
