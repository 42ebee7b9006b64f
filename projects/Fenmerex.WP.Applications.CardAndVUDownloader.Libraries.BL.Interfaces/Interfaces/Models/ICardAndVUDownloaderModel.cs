/*
 * Contract for a model that clears stored files and reports the outcome as a bool.
 */
#nullable enable

namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.BL.Interfaces.Models
{
    public interface ICardAndVUDownloaderModel
    {
        bool ClearFiles();
    }
}
