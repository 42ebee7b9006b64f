/*
 * Runs a blocking driver-card download through the card library and returns the raw bytes with
 * metadata about the card and its holder. Download starts the transfer and waits for it. It
 * records whether the transfer finished, and only then reads the metadata and data from the same
 * library object.
 */
using System;

using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.CardDldAPI;

namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.DA.DataProviders
{
    public class CardDownloadProvider : ICardDownloadProvider
    {
        private readonly Download download;
        public bool DownloadIsComplete { get; private set; }

        public CardDownloadProvider()
        {
            download = new Download();
        }
        public (byte[] downloadData, DownloadMetadata metadata) Download()
        {
            // Start the Card download
            download.CardDownload();

            // Wait until Card download is finished
            download.WaitForDownloadTaskCompletion();
            // Set before the check, so callers can still read the flag after the exception below
            // is thrown.
            DownloadIsComplete = download.IsCompleted();

            if(!DownloadIsComplete)
            {
                throw new Exception("Card Download was not completed");
            }
            // All metadata is read from the library after completion; the Gen2 flag later selects
            // the French file extension when the file is saved.
            var metadata = new DownloadMetadata
            {
                DownloadDateTime = download.GetDownloadDateTime(),
                CardIssueMemberState = download.GetDownloadCardIssueMemberState(),
                CardNumber = download.GetDownloadCardNumber(),
                HolderName = download.GetDownloadCardName(),
                HolderSurname = download.GetDownloadCardSurname(),
                Gen2 = download.GetDownloadCardGen2()
            };

            return (download.GetDownloadData(), metadata);
        }
    }
}
