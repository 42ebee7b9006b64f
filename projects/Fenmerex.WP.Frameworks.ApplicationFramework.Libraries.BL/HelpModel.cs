using System;
using System.Linq;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataProviders;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.BL.Models;
using System.Diagnostics;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataModels;


namespace Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.BL.Models
{
    /// <summary>
    /// Model for help screen
    /// </summary>
    public sealed class HelpModel : IHelpModel
    {
        /// <summary>
        /// Both paths below are worked out once in the constructor, so a change of nation or
        /// language afterwards is not seen by an existing instance.
        /// </summary>
        private readonly IAppEnvironmentDataProvider dataProvider;
        private readonly string langHelpFilePath;
        private readonly string baseFilename;
        private readonly IHelpDocumentationDataProvider helpDocDataProvider;
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dataProvider">the data provider needed to get the language information</param>
        /// <param name="helpDocDataProvider">the data provider needed to get the path to the help document depending on the dataloadset</param>
        public HelpModel(IAppEnvironmentDataProvider dataProvider, IHelpDocumentationDataProvider helpDocDataProvider)
        {
            this.dataProvider = dataProvider;
            this.helpDocDataProvider = helpDocDataProvider;

            // langHelpFilePath has to be set before GetFullFilePathHelpDocument runs, because that
            // method probes files under this folder.
            INationInfoExt docDetails = GetNationInfoExt();
            // The folder is per country: with AlphaValue "SE" this is ...\HelpDocumentation\SE\
            // under the 32-bit Program Files folder.
            langHelpFilePath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)
                        + @"\Fenmerex\WPCoreApplications\HelpDocumentation\" + docDetails.AlphaValue + @"\";

            baseFilename = GetFullFilePathHelpDocument(GetHelpDocuemnt(), docDetails);

            Trace.WriteLine("[HelpModel constructor]" 
                + "\nbaseFilename=" + baseFilename
                + "\nlangHelpFilePath=" + langHelpFilePath);
        }

        /// <summary>
        /// Method that determine the exact filepath and filename to the help document.<br>
        /// It starts to look for a filename according to the rules for the <b>current language</b>.<br>
        /// If a file according to that filename not is found, it tries the <b>fallback language</b>.<br>
        /// If that is not found either, the filename of the <b>english version of the help document</b> is used.<br><br>
        /// <b>filename</b> = BaseFilename + NationInfoExt.AlphaValue_Language.pdf
        /// </summary>
        /// <param name="baseFileName">The part of the filename that describes what document it is (and for which loadset it belong to)</param>
        /// <param name="docDetails">the nationinfoext gotten from the dataprovider</param>
        /// <returns>the full filepath and filename of the file that contains the correct manual for this loadset for the current country/language combination</returns>
        private string GetFullFilePathHelpDocument(string baseFileName, INationInfoExt docDetails)
        {
            // Example: base name "Manual", AlphaValue "SE" and LanguageCode "SV" give
            // "ManualSE_SV.pdf". There is no separator between the base name and the country code.
            string path = string.Format("{0}{1}_{2}{3}", baseFileName, docDetails.AlphaValue, docDetails.LanguageCode, ".pdf");
            bool exist = System.IO.File.Exists(langHelpFilePath + path);

            if (!exist)
            {
                path = string.Format("{0}{1}_{2}{3}", baseFileName, docDetails.AlphaValue, docDetails.FallbackLanguage, ".pdf");
                exist = System.IO.File.Exists(langHelpFilePath + path);
                if (!exist)
                {
                    // The English name is the last resort and is returned without checking that
                    // the file exists, so callers may get a path to a missing file.
                    path = string.Format("{0}{1}_{2}{3}", baseFileName, docDetails.AlphaValue, "EN", ".pdf");
                }
            }
            return langHelpFilePath + path;
        }

        /// <summary>
        /// Return the NationinfoExt gotten from the dataprovider
        /// </summary>
        /// <returns>INationInfoExt</returns>
        private INationInfoExt GetNationInfoExt()
        {
            return dataProvider.GetCurrentNationDetails();
        }

        /// <summary>
        /// Returns the first part (or the whole) of the help documentation filename that tells what document it is
        /// </summary>
        /// <returns>the first part of the filename of the help document for the current loadset</returns>
        private string GetHelpDocuemnt()
        {
            return helpDocDataProvider.GetBaseFileName();
        }

        /// <summary>
        /// Return the Full Filepath to the help documentation according to current language
        /// </summary>
        public string HelpFileForCurrentLanguage
        {
            // Holds the full path chosen in the constructor, not just the file name.
            get { return baseFilename; }
        }// property HelpFileForCurrentLanguage
    }// class HelpModel
}// namespace Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.BL.Models
