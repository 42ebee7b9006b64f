#region

using System;
using System.Diagnostics;
using System.IO;
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.BL.Models;
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.DA.DataModels;
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.DA.DataProviders;

#endregion

namespace Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Libraries.BL.Models
{
    /// <summary>
    ///     Business model that handles the logic required to get the
    ///     Help pdf file that contains all the help documentation
    ///     for the PWT application in the language set on the users
    ///     DTCO/QUARIREX.
    /// </summary>
    public sealed class HelpModel : IHelpModel
    {
        private readonly string baseFilename;

        private readonly IAppEnvironmentDataProvider dataProvider;
        private readonly IHelpDocumentationDataProvider helpDocDataProvider;
        private readonly string langHelpFilePath;

        /// <summary>
        ///     Parameterized constructor.
        /// </summary>
        /// <param name="dataProvider"></param>
        /// <param name="helpDocDataProvider"></param>
        public HelpModel(IAppEnvironmentDataProvider dataProvider, IHelpDocumentationDataProvider helpDocDataProvider)
        {
            // Initiate dependency variables.
            this.dataProvider = dataProvider;
            // The nation details and help file name are read inside the constructor, so both
            // providers must be ready to answer at construction time.
            this.helpDocDataProvider = helpDocDataProvider;

            // Get nation info.
            INationInfoExt docDetails = GetNationInfoExt();

            // Build file path to help document.
            langHelpFilePath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) +
                               "\\Fenmerex\\WPCoreApplications\\HelpDocumentation\\" + docDetails.AlphaValue + "\\";

            // Get base file name of help document.
            baseFilename = GetFullFilePathHelpDocument(GetHelpDocuemnt(), docDetails);

            // The constructor resolves the path once, so a language change on the device is only
            // seen by a new HelpModel instance.
            Trace.WriteLine("[HelpModel constructor]\nbaseFilename=" + baseFilename + "\nlangHelpFilePath=" + langHelpFilePath);
        }
        /// <summary>
        ///     Gets the path to the help document for the DTCO/QUARIREX's primary language.
        /// </summary>
        public string HelpFileForCurrentLanguage
        {
            get { return baseFilename; }
        }

        /// <summary>
        ///     Builds the fully qualified path to the help document, falling back
        ///     to the fallback language and then to English when no document exists.
        /// </summary>
        /// <param name="baseFileName"></param>
        /// <param name="docDetails"></param>
        /// <returns></returns>
        private string GetFullFilePathHelpDocument(string baseFileName, INationInfoExt docDetails)
        {
            // Build the fully qualified path to the help document
            string fullFileName = $"{baseFileName}{docDetails.AlphaValue}_{docDetails.LanguageCode}{".pdf"}";
            // File names take the form base + AlphaValue + "_" + language + ".pdf", so a base of
            // "Help_", an AlphaValue of "D" and a language of "DE" give "Help_D_DE.pdf" inside the
            // AlphaValue folder.
            if (!File.Exists(langHelpFilePath + fullFileName))
            {
                // Only reached when the file for the configured language is missing; the next
                // choice is the fallback language from the same nation details.
                fullFileName = $"{baseFileName}{docDetails.AlphaValue}_{docDetails.FallbackLanguage}{".pdf"}";
                if (!File.Exists(langHelpFilePath + fullFileName))
                {
                    fullFileName = $"{baseFileName}{docDetails.AlphaValue}_{"EN"}{".pdf"}";
                }
            }

            // When neither the configured nor the fallback language file exists, the English path
            // is returned without checking that it exists, so callers may receive a path to a
            // missing file.
            string path = langHelpFilePath + fullFileName;

            return path;
        }

        /// <summary>
        ///     Gets the current DTCO/QUARIREX configured language details.
        /// </summary>
        /// <returns></returns>
        private INationInfoExt GetNationInfoExt()
        {
            return dataProvider.GetCurrentNationDetails();
        }

        /// <summary>
        ///     Gets the bae filename of the help document for the
        ///     DTCO's primary language.
        /// </summary>
        /// <returns></returns>
        private string GetHelpDocuemnt()
        {
            return helpDocDataProvider.GetBaseFileName();
        }
    }
}
