/*
 * Contract for saving a download to disk. A caller first supplies the bytes, the card or VU
 * metadata and the country through one SetData overload, then calls SaveDownloadDataFile, which
 * relies on that data.
 */
using Fenmerex.WP.Common.Services.Libraries.TachoDldAPINet6;
using Fenmerex.WP.Common.Services.Libraries.CardDldAPI;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.DA.DataModels;

namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.DA.Interfaces.DataProviders
{
    public interface IDownloadFileProvider
    {
        void SetData(byte[] downloadData, Common.Services.Libraries.CardDldAPI.DownloadMetadata metadata, CountryType country);
        void SetData(byte[] downloadData, Common.Services.Libraries.TachoDldAPINet6.DownloadMetadata metadata, CountryType country);
        void SaveDownloadDataFile();
    }
}
