/*
 * Manages the application's language and, through that, the OS language and keyboard settings and
 * the translated names of desktop shortcuts. Language lookups and saves go to the language data
 * provider, and OS changes go to the registry data provider. UpdateDesktopShortcuts works under
 * impersonated credentials. It sets the culture, then renames each shortcut whose description
 * carries an "<OPT Name" marker to its translated resource name on the common desktop.
 * GetLanguageOptions builds a selection list. Each entry is read in its own language by briefly
 * switching the shared WPResources culture and then restoring it.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Common.Services.Libraries.UserImpersonation;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models
{
    public class LanguageModel : ILanguageModel
    {
        /// <summary>
        /// Source of the supported languages and of the saved selection.
        /// </summary>
        private readonly ILanguageDataProvider languageDataProvider;
        /// <summary>
        /// Applies the language and keyboard choices at OS level.
        /// </summary>
        private readonly IRegistryDataProvider registryDataProvider;
        /// <summary>
        /// Used to impersonate while desktop shortcuts are renamed.
        /// </summary>
        private readonly ICredentials credentials;
        /// <summary>
        /// Lists the shortcuts and performs the renames.
        /// </summary>
        private readonly IShortcutDataProvider shortcutDataProvider;

        public LanguageModel(ILanguageDataProvider languageDataProvider,
            IRegistryDataProvider registryDataProvider, ICredentials credentials,
            IShortcutDataProvider shortcutDataProvider)
        {
            this.languageDataProvider = languageDataProvider;
            this.registryDataProvider = registryDataProvider;
            this.credentials = credentials;
            this.shortcutDataProvider = shortcutDataProvider;
        }

        /// <summary>
        /// Returns true only when the saved language description is exactly the empty string,
        /// meaning nothing has been chosen yet.
        /// </summary>
        public bool IsApplicationFirstUse()
        {
            bool firstUse;
            ILanguage language = languageDataProvider.ReturnSelectedLanguage();
            if (language.LanguageDescription == "")
            {
                firstUse = true;
            }
            else
            {
                firstUse = false;
            }

            return firstUse;
        }

        /// <summary>
        /// Picks the first supported language whose description contains the given text. When none
        /// matches, it returns a new, empty Language instead of null.
        /// </summary>
        public ILanguage ReturnLanguageDetails(string languageDescription)
        {
            IEnumerable<ILanguage> supportedLanguageList = ReturnSupportedLanguages();
            ILanguage languageDetails = FindLanguage(supportedLanguageList, languageDescription);
            return languageDetails;
        }

        public bool UpdateLanguage(ILanguage language)
        {
            return (languageDataProvider.UpdateLanguage(language));
        }

        public ILanguage ReturnSelectedLanguage()
        {
            //---get the selected language---
            return languageDataProvider.ReturnSelectedLanguage();
        }

        public bool UpdateOSLanguage(ILanguage language)
        {
            return (registryDataProvider.UpdateOSLanguage(language));
        }

        public bool UpdateOSKeyboard(ILanguage language)
        {
            return (registryDataProvider.UpdateOSKeyboard(language));
        }

        /// <summary>
        /// Returns false only when an exception is thrown. If a rename returns false, the loop
        /// stops early but the method still returns true, so callers can't tell whether every
        /// shortcut was renamed.
        /// </summary>
        public bool UpdateDesktopShortcuts(ILanguage language)
        {
            bool returnValue;

            try
            {
                using (new ImpersonationModel(credentials))
                {
                    var shortcutList = shortcutDataProvider.ReturnOptimoShortcuts();
                    // The culture is set before the loop so that the Utils.Translate calls below
                    // run under the chosen language.
                    Utils.SetCulture(language.Culture);

                    foreach (IShortcut shortcut in shortcutList)
                    {
                        // Shortcuts without the "<OPT Name" marker are left untouched.
                        if (IsOptimoShortcut(shortcut.ShortcutDescription) == true)
                        {
                            string resourceName = ExtractResourceName(shortcut.ShortcutDescription);
                            shortcut.NewFilePath = BuildShortcutName(Utils.Translate(resourceName));

                            // A failed rename ends the loop, and later shortcuts keep their old
                            // names.
                            if (!shortcutDataProvider.RenameShortcut(shortcut))
                            {
                                break; //may save time, if it fails just exit
                            }
                        }
                    }
                }
                returnValue = true;
            }
            catch (Exception ex)
            {
                returnValue = false;
                Trace.WriteLine(@"Language Model :::" + @"   Impersonation Error ::: " + ex.InnerException + "   " + ex.Message);
                string sSource = ConfigurationManager.AppSettings["EventSourceName"];
                EventLog.WriteEntry(sSource, ex.Message + "   " + ex.InnerException, EventLogEntryType.Error);
            }

            return returnValue;
        }

        private IEnumerable<ILanguage> ReturnSupportedLanguages()
        {
            //---get list of supported languages---
            IList<ILanguage> supportedLanguages = languageDataProvider.ReturnSupportedLanguages();

            //---return the result---
            return supportedLanguages;
        }

        /// <summary>
        /// Matching is case-insensitive, using ToUpper, and by substring, not equality. A
        /// description that appears inside several entries returns the first in list order. A null
        /// list gives the empty Language.
        /// </summary>
        private static ILanguage FindLanguage(IEnumerable<ILanguage> languageList, string languageDescription)
        {
            ILanguage returnLanguage = new Language();
            
            //---Find the language in the supported language list---
            if (languageList != null)
                foreach (var language in languageList.Where(language =>
                    language.LanguageDescription.ToUpper().Contains(languageDescription.ToUpper())))
                {
                    returnLanguage = language;
                    break;
                }

            return returnLanguage;
        }

        /// <summary>
        /// The value starts 14 characters after the start of "ResourceName": its 12 letters plus
        /// the two characters after them. Trailing "'/&gt;" is then removed. For "&lt;OPT Name='a'
        /// ResourceName='Taxi'/&gt;", the substring starts at "Taxi'/&gt;" and "Taxi" is returned.
        /// Text without the marker gives string.Empty.
        /// </summary>
        private string ExtractResourceName(string resourceName)
        {
            string extractedResourceName = string.Empty;

            if (resourceName.Contains("<OPT Name"))
            {
                // If "ResourceName" is absent, IndexOf returns -1 and the substring starts at
                // index 13.
                int stringPosition = resourceName.IndexOf("ResourceName", StringComparison.Ordinal) + 14;
                string tempStr = resourceName.Substring(stringPosition);
                extractedResourceName = tempStr.Replace("'/>", "");
            }

            return extractedResourceName;
        }

        private bool IsOptimoShortcut(string resourceName)
        {
            return resourceName.Contains("<OPT Name");
        }

        /// <summary>
        /// Builds the full .lnk path on the common desktop from the translated name, for example
        /// "&lt;desktop&gt;\Taxi.lnk".
        /// </summary>
        private string BuildShortcutName(string desktopShortcut)
        {
            DirectoryInfo dir =
                new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory));
            string newFilePath = dir.FullName + @"\" + desktopShortcut + ".lnk";

            return newFilePath;
        }

        /// <summary>
        /// Keys are country names, with compound keys such as "Dutch_Belgium" for countries that
        /// have more than one language. Each value is that language's name as read in its own
        /// culture. A new dictionary is built on every call, and each entry switches and restores
        /// the shared resource culture once.
        /// </summary>
        public Dictionary<string, string> GetLanguageOptions()
        {
            Dictionary<string, string> LanguageOptions = new Dictionary<string, string>()
            {
                {"Bulgaria", GetCountrySpecificLanguageString(EnumSupportedLanguage.BulgarianBulgaria)},
                {"Czech", GetCountrySpecificLanguageString(EnumSupportedLanguage.CzechCzech)},
                {"Denmark", GetCountrySpecificLanguageString(EnumSupportedLanguage.DanishDenmark)},
                {"Netherlands", GetCountrySpecificLanguageString(EnumSupportedLanguage.DutchNetherlands)},
                {"Finland", GetCountrySpecificLanguageString(EnumSupportedLanguage.FinnishFinland)},
                {"France", GetCountrySpecificLanguageString(EnumSupportedLanguage.FrenchFrance)},
                {"Germany", GetCountrySpecificLanguageString(EnumSupportedLanguage.GermanGermany)},
                {"Italy", GetCountrySpecificLanguageString(EnumSupportedLanguage.ItalianItaly)},
                {"Poland", GetCountrySpecificLanguageString(EnumSupportedLanguage.PolishPoland)},
                {"Portugal", GetCountrySpecificLanguageString(EnumSupportedLanguage.PortuguesePortugal)},
                {"Romania", GetCountrySpecificLanguageString(EnumSupportedLanguage.RomanianRomania)},
                {"Russia", GetCountrySpecificLanguageString(EnumSupportedLanguage.RussianRussia)},
                {"Spain", GetCountrySpecificLanguageString(EnumSupportedLanguage.SpanishSpain)},
                {"Serbia", GetCountrySpecificLanguageString(EnumSupportedLanguage.SerbianSerbia)},
                {"Sweden", GetCountrySpecificLanguageString(EnumSupportedLanguage.SwedishSweden)},
                {"Turkey", GetCountrySpecificLanguageString(EnumSupportedLanguage.TurkishTurkey)},
                {"UK", GetCountrySpecificLanguageString(EnumSupportedLanguage.EnglishUnitedKingdom)},
                {"Ukraine", GetCountrySpecificLanguageString(EnumSupportedLanguage.UkrainianUkraine)},
                {"Hungary", GetCountrySpecificLanguageString(EnumSupportedLanguage.HungarianHungary)},
                {"Dutch_Belgium", GetCountrySpecificLanguageString(EnumSupportedLanguage.DutchBelgium)},
                {"French_Belgium", GetCountrySpecificLanguageString(EnumSupportedLanguage.FrenchBelgium)},
                {"German_Switzerland", GetCountrySpecificLanguageString(EnumSupportedLanguage.GermanSwitzerland)},
                {"German_Luxembourg", GetCountrySpecificLanguageString(EnumSupportedLanguage.GermanLuxembourg)},
                {"French_Luxembourg", GetCountrySpecificLanguageString(EnumSupportedLanguage.FrenchLuxembourg)}
            };

            return LanguageOptions;
        }

        /// <summary>
        /// The shared WPResources.Culture is saved, switched to the culture for the language's IETF
        /// tag, read, and then restored. While it is switched, any other reader of WPResources sees
        /// the temporary culture.
        /// </summary>
        private string GetCountrySpecificLanguageString(EnumSupportedLanguage language)
        {
            string retVal = string.Empty;

            // cache current culture, as we'll need to revert
            var CurrentCulture = WPResources.Culture;

            // change resource culture to the language we've been passed in
            WPResources.Culture =
                System.Globalization.CultureInfo.GetCultureInfo(SupportedLanguage.GetIetfLanguageTag(language));

            // now retrieve the country specific language string
            switch (language)
            {
                case EnumSupportedLanguage.BulgarianBulgaria:
                    retVal = WPResources.WPBulgarian;
                    break;

                case EnumSupportedLanguage.CzechCzech:
                    retVal = WPResources.Czech;
                    break;

                case EnumSupportedLanguage.DanishDenmark:
                    retVal = WPResources.Danish;
                    break;
                case EnumSupportedLanguage.DutchNetherlands:
                    retVal = WPResources.WPDutch;
                    break;
                case EnumSupportedLanguage.EnglishUnitedKingdom:
                    retVal = WPResources.WPEnglish;
                    break;
                case EnumSupportedLanguage.FinnishFinland:
                    retVal = WPResources.Finnish;
                    break;
                case EnumSupportedLanguage.FrenchFrance:
                    retVal = WPResources.WPFrench;
                    break;
                case EnumSupportedLanguage.GermanGermany:
                    retVal = WPResources.WPGerman;
                    break;
                case EnumSupportedLanguage.ItalianItaly:
                    retVal = WPResources.WPItalian;
                    break;
                case EnumSupportedLanguage.PolishPoland:
                    retVal = WPResources.Polish;
                    break;
                case EnumSupportedLanguage.PortuguesePortugal:
                    retVal = WPResources.Portuguese;
                    break;
                case EnumSupportedLanguage.RomanianRomania:
                    retVal = WPResources.WPRomanian;
                    break;
                case EnumSupportedLanguage.RussianRussia:
                    retVal = WPResources.Russian;
                    break;
                case EnumSupportedLanguage.SerbianSerbia:
                    retVal = Utils.Translate("WPSerbian");
                    break;
                case EnumSupportedLanguage.SpanishSpain:
                    retVal = WPResources.WPSpanish;
                    break;
                case EnumSupportedLanguage.SwedishSweden:
                    retVal = WPResources.WPSwedish;
                    break;
                case EnumSupportedLanguage.TurkishTurkey:
                    retVal = WPResources.Turkish;
                    break;
                case EnumSupportedLanguage.UkrainianUkraine:
                    retVal = WPResources.WPUkrainian;
                    break;
                case EnumSupportedLanguage.HungarianHungary:
                    retVal = WPResources.WPHungarian;
                    break;
                case EnumSupportedLanguage.DutchBelgium:
                    // Multilingual countries combine the country name with a language suffix, such
                    // as the Belgium string followed by "_NL".
                    retVal = WPResources.Belgium + "_NL";
                    break;
                case EnumSupportedLanguage.FrenchBelgium:
                    retVal = WPResources.Belgium + "_FR";
                    break;
                case EnumSupportedLanguage.GermanSwitzerland:
                    retVal = WPResources.Switzerland + "_DE";
                    break;
                case EnumSupportedLanguage.GermanLuxembourg:
                    retVal = Utils.Translate("WPLuxembourg") + "_DE";
                    break;
                case EnumSupportedLanguage.FrenchLuxembourg:
                    retVal = Utils.Translate("WPLuxembourg") + "_FR";
                    // Any enum value without a case here returns string.Empty.
                    break;
            }

            // revert back to current culture
            WPResources.Culture = CurrentCulture;

            return retVal;
        }
    }
}
