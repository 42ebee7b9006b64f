/*
 * Picks the help PDF destination and caption to show, by reading the EventSourceName app setting
 * and, for the MKIII programmer application, the connected tachograph model and the requested help
 * section. The constructor calls GetApplicationHelpPdfDefaults, which writes two private working
 * fields and sometimes HelpDocument. The constructor then copies those fields into the read-only
 * HelpBookmark and PageDescription. Model-specific choices go through the shared static Tachos
 * table and the HelpFileSection helpers. Every branch assigns both working fields, so both
 * properties are filled whichever setting is configured.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using Fenmerex.WP.Common.XCut;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.BL.Models;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages
{
    public sealed class HelpRequestMessage
    {
        /// <summary>
        /// Working fields written by GetApplicationHelpPdfDefaults or
        /// OptimoMKIIIProgrammerHelpPdfsByTacho and read once by the constructor.
        /// </summary>
        private string appDefaultPdfBookmark;
        private string appDefaultPageDescription;
        /// <summary>
        /// Several models share one help entry, so the three SRE 5000 variants and the three QUARIREX
        /// 1381 variants land on the same pages. A model missing here falls back to the general
        /// MKIII programmer page.
        /// </summary>
        private static readonly Dictionary<EnumSupportedTachographModel, HelpFileTacho> Tachos =
            new Dictionary<EnumSupportedTachographModel, HelpFileTacho>
            {
                {EnumSupportedTachographModel.Sre5000, new SreSe5000Tacho()},
                {EnumSupportedTachographModel.SreSe5000GenII, new SreSe5000Tacho()},
                {EnumSupportedTachographModel.EfkonIntellic, new EfkonIntellicTacho()},
                {EnumSupportedTachographModel.ACTIA_Award, new ActiaTacho()},
                {EnumSupportedTachographModel.EGK100, new Egk100Tacho()},
                {EnumSupportedTachographModel.SRE1100_M1N1, new M1N1Tacho()},
                {EnumSupportedTachographModel.SRE2400_C12_C1, new Sre2400Tacho()},
                {EnumSupportedTachographModel.Sylelia8300, new Sre8300Tacho()},
                {EnumSupportedTachographModel.Sylelia8400, new Sre8400Tacho()},
                {EnumSupportedTachographModel.Quarirex1314, new Quarirex1314Tacho()},
                {EnumSupportedTachographModel.Quarirex1318, new Quarirex1318Tacho()},
                {EnumSupportedTachographModel.Quarirex1319, new Quarirex1319Tacho()},
                {EnumSupportedTachographModel.Quarirex1324, new Quarirex1324Tacho()},
                {EnumSupportedTachographModel.Quarirex1381, new Quarirex1381Tacho()},
                {EnumSupportedTachographModel.Quarirex1381_Mk3_11, new Quarirex1381Tacho()},
                {EnumSupportedTachographModel.Quarirex1381Sept2018, new Quarirex1381Tacho()}
            };

        /// <summary>
        /// Maps a help section to a named PDF destination, stored as the enum member's name; for
        /// example, CustomBenchTest gives "CBTRun_en". Only the KeyHole and CustomBenchTest keys
        /// are read, each in a branch that has already checked for that section, so the indexer
        /// cannot miss. Unlike the static Tachos table, this one is built for each instance.
        /// </summary>
        private readonly Dictionary<EnumHelpFileSection, string> instance =
             new Dictionary<EnumHelpFileSection, string>()
            {
                { EnumHelpFileSection.KeyHole,EnumNamedDestinations.Key_en.ToString()    },
                { EnumHelpFileSection.CustomBenchTest,EnumNamedDestinations.CBTRun_en.ToString()  },
                { EnumHelpFileSection.ServiceAndBenchTest,EnumNamedDestinations.Key_en.ToString()   },
            };

        public HelpRequestMessage(string helpBookmark, string pageDescription, EnumSupportedTachographModel connectedTachoId, string tachoNameId, EnumHelpFileSection helpFileSection)
        {
            // Logs every argument before resolution, so the inputs can be matched against the
            // resolved link logged at the end.
            Trace.WriteLine("[HelpRequestMessage]-Constructor entered ----------------------------------------------------- \nHelpBookmark=" + helpBookmark + "\npageDescription=" + pageDescription + "\nconnectedTachoId=" + connectedTachoId + "\ntachoNameId=" + tachoNameId + "\nHelpFileSection=" + helpFileSection);

            // Must run before the next two lines, because it sets the working fields they read and
            // may also set HelpDocument.
            GetApplicationHelpPdfDefaults(connectedTachoId, helpFileSection);
            // Trim removes surrounding whitespace from whichever bookmark was chosen; the default
            // branch's "1" passes through unchanged.
            HelpBookmark = appDefaultPdfBookmark.Trim(); //Used with Pdf for navigating not Html
            PageDescription = appDefaultPageDescription;

            Trace.WriteLine("Help File link created \nHelpBookmark(page no)=" + HelpBookmark + "\nPageDescription=" + PageDescription);
        }

        public string HelpBookmark { get; private set; }

        public string PageDescription { get; private set; }
        /// <summary>
        /// Holds "CBT", the prefix enum member's name, only when a branch selects the custom bench
        /// test document, and is otherwise empty after construction; callers can still overwrite
        /// it.
        /// </summary>
        public string? HelpDocument { get; set; }

        private void GetApplicationHelpPdfDefaults(EnumSupportedTachographModel connectedTachoId, EnumHelpFileSection helpFileSection)
        {
            // Reset first, so that every branch that does not choose the custom bench test
            // document leaves it empty rather than null.
            HelpDocument = string.Empty;
            // AppSettings returns null for a missing key, and a null or unlisted value falls to
            // the default case, which gives bookmark "1" and caption "Optimo".
            switch (ConfigurationManager.AppSettings["EventSourceName"])
            {
                case "OPTIMO WorkshopSettings":
                    // In the workshop settings application, the KeyHole section opens the custom
                    // bench test document at instance[KeyHole], which is "Key_en". Any other
                    // section gets the general workshop settings page.
                    if (helpFileSection == EnumHelpFileSection.KeyHole)
                    {
                        HelpDocument = EnumHelpDocumentPrefix.CBT.ToString();
                        appDefaultPdfBookmark = instance[helpFileSection];
                        appDefaultPageDescription = WPResources.CustomBenchTest;
                    }
                    else
                    {
                        appDefaultPdfBookmark = WPResources.WPHelpPgNo211WorkshopSettings; //Used with Pdf for navigating not Html
                        appDefaultPageDescription = WPResources.WorkshopSettings;
                    }
                    break;
                case "OPTIMO SE5000CS":
                    appDefaultPdfBookmark = WPResources.WPHelpPgNo5SE5000ConfigurationStation;//Used with Pdf for navigating not Html
                    appDefaultPageDescription = WPResources.WPSE5000CS;
                    break;
                case "OPTIMO ApplicationSheet":
                    appDefaultPdfBookmark = WPResources.WPHelpPgNo6ApplicationSheets;
                    appDefaultPageDescription = WPResources.APPLICATIONSHEET;
                    break;
                case "OPTIMO CrossReference":
                    appDefaultPdfBookmark = WPResources.WPHelpPgNo7CrossReferenceTables;
                    appDefaultPageDescription = WPResources.CrossReference;
                    break;
                case "OPTIMO TachographSwap":
                    appDefaultPdfBookmark = WPResources.WPHelpPgNo8TachoSwap;
                    appDefaultPageDescription = WPResources.TachoSwap;
                    break;
                case "OPTIMO SensorTest":
                    appDefaultPdfBookmark = WPResources.WPHelpPgNo9SenderTestingandCableVerification;
                    appDefaultPageDescription = WPResources.SensorAndCableTest;
                    break;
                case "OPTIMO ProductUpgrade":
                    appDefaultPdfBookmark = WPResources.WPHelpPgNo10ProductUpgrade;
                    appDefaultPageDescription = WPResources.ProductUpgrade;
                    break;
                // These two applications use literal bookmark and caption strings rather than
                // resource entries.
                case "OPTIMO Field Flash":
                    appDefaultPdfBookmark = "Help Page Field Flash";
                    appDefaultPageDescription = "Field Flash";
                    break;
                case "OPTIMO Card And VU Downloader":
                    appDefaultPdfBookmark = "Help Page Card And VU Downloader";
                    appDefaultPageDescription = "Card And VU Downloader";
                    break;
                case "OPTIMO MKIIIProgrammer":
                    // Example: for CustomBenchTest, HelpDocument becomes "CBT" and the bookmark
                    // becomes "CBTRun_en". Any other section goes to the per-tachograph lookup,
                    // which leaves HelpDocument empty.
                    if (helpFileSection == EnumHelpFileSection.CustomBenchTest)
                    {
                        HelpDocument = EnumHelpDocumentPrefix.CBT.ToString();
                        appDefaultPdfBookmark = instance[helpFileSection];
                        appDefaultPageDescription = WPResources.CustomBenchTest;
                    }
                    else
                        OptimoMKIIIProgrammerHelpPdfsByTacho(connectedTachoId, helpFileSection);
                    break;
                default:
                    appDefaultPdfBookmark = "1";
                    appDefaultPageDescription = "Optimo";
                    break;
            }
        }

        /// <summary>
        /// Delegates to HelpFileSection with the model's table entry and the section when the model
        /// is found. On a miss, TryGetValue leaves helpFileTacho null, and the null check routes to
        /// the MKIII programmer resources instead.
        /// </summary>
        private void OptimoMKIIIProgrammerHelpPdfsByTacho(EnumSupportedTachographModel connectedTachoId, EnumHelpFileSection helpFileSection)
        {
            //-- OPTIMO MKIII Programmer Help (PDF BOOKMARK / Page no.) by Tacho --
            Tachos.TryGetValue(connectedTachoId, out var helpFileTacho);
            if (helpFileTacho != null)
            {
                appDefaultPdfBookmark = HelpFileSection.GetBookmark(helpFileTacho, helpFileSection);
                appDefaultPageDescription = HelpFileSection.GetDescription(helpFileTacho, helpFileSection);
            }
            else
            {
                appDefaultPdfBookmark = WPResources.WPHelpPgNo4MKlllProgrammingandCalibration;//Used with Pdf for navigating not Html
                appDefaultPageDescription = WPResources.WPMKIIIProg;
            }
        }
    }
}
