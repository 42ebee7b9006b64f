/*
 * Validates a download, given a path or bytes, with a DldValidator and copies its verdict into
 * flags and an error list. Both Validate overloads share KeyFilesFound, which runs the validation
 * and turns a missing key file into an invalid result. State persists between calls: the flags
 * start as invalid, not expired, no event and not tachograph, and each successful run overwrites
 * them.
 */
#nullable enable
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.Services.Libraries.DownloadValidator;

namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.BL.Models
{
    public class FileValidationModel : CommsDisposableObject, IFileValidationModel
    {
        /// <summary>
        /// Starts true, so the file counts as invalid until a validation completes.
        /// </summary>
        public bool InvalidFile { get; private set; } = true;
        public bool ExpiredCertificates { get; private set; } = false;
        public bool Event15 { get; private set; } = false;
        public bool IsTachograph { get; private set; } = false;
        public List<string> ValidationErrors { get; private set; } = new List<string> { };

        public void Validate(string fileName)
        {
            DldValidator validator = new DldValidator(fileName);
            // On a missing key file, the other flags keep their earlier values and the report
            // holds only the exception message.
            if (!KeyFilesFound(validator))
            {
                return;
            }
            InvalidFile = validator.Faulty;
            ExpiredCertificates = validator.ExpiredCertificates;
            Event15 = validator.Event15;
            // The validator reports the negative case, so it is inverted here.
            IsTachograph = !validator.IsNotVUDownload;
            // Errors are replaced only for a faulty file or expired certificates; for example,
            // Faulty false with ExpiredCertificates true still fetches the report, while a clean
            // file leaves the previous list unchanged.
            if((InvalidFile || validator.ExpiredCertificates))
            {
                ValidationErrors = validator.GetReport();
            }
        }

        public void Validate(byte[] data)
        {
            DldValidator validator = new DldValidator(data);
            if (!KeyFilesFound(validator))
            {
                return;
            }
            InvalidFile = validator.Faulty;
            ExpiredCertificates = validator.ExpiredCertificates;
            Event15 = validator.Event15;
            IsTachograph = !validator.IsNotVUDownload;
            if ((InvalidFile || validator.ExpiredCertificates))
            {
                ValidationErrors = validator.GetReport();
            }
        }

        /// <summary>
        /// Runs the validator; a missing root key file (ERCAGen1PublicKey.bin, ERCAGen2RootCertificate.bin in the
        /// working directory) fails the validation with the missing file named in the report.
        /// </summary>
        private bool KeyFilesFound(DldValidator validator)
        {
            try
            {
                validator.Validate();
                return true;
            }
            catch (FileNotFoundException e)
            {
                InvalidFile = true;
                ValidationErrors = new List<string> { e.Message };
                return false;
            }
        }
    }
}
