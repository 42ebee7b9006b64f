/*
 * Contract for checking a download, given a file path or bytes; Validate sets the result flags and
 * ValidationErrors, which are read afterwards.
 */
#nullable enable
namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.BL.Interfaces.Models
{
    public interface IFileValidationModel
    {
        bool InvalidFile { get; }
        bool ExpiredCertificates { get; }
        bool Event15 { get; }
        bool IsTachograph { get; }
        List<string> ValidationErrors { get; }
        void Validate(string fileName);
        void Validate(byte[] data);
    }
}
