/*
 * Applies a country choice and supplies the country names offered for selection. UpdateCountry
 * looks up the given description in the supported list from the country data provider through
 * FindCountry and saves the match. When the save succeeds, it shows or hides the Taximeter
 * shortcut on the common desktop under the stored credentials. Any exception is written to Trace
 * and the event log rather than thrown. The three GetCountryNOptions methods each build a new
 * dictionary that maps English country keys to localized display strings.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Common.Services.Libraries.UserImpersonation;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models
{
    public class CountryModel : ICountryModel
    {
        /// <summary>
        /// Source of the supported country list, of the saved country, and of the update itself.
        /// </summary>
        private readonly ICountryDataProvider _countryDataProvider;
        private readonly ILanguageDataProvider _languageDataProvider;
        /// <summary>
        /// Passed to ImpersonationModel so the desktop shortcut is changed under these credentials.
        /// </summary>
        private readonly ICredentials _credentials;

        public CountryModel(ICountryDataProvider countryDataProvider, ILanguageDataProvider languageDataProvider,
            ICredentials credentials)
        {
            _countryDataProvider = countryDataProvider;
            _languageDataProvider = languageDataProvider;
            _credentials = credentials;
        }

        public bool UpdateCountry(ICountry country)
        {
            //---get the country from the supported list---    
            bool returnValue = false;
            string desktop = Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory);
            // The path is built before the try block, so this line runs even when the update later
            // fails.
            string path = desktop + @"\" + WPResources.Taximeter + ".lnk";

            // If an exception comes before the provider update, false is returned; if it comes
            // during the file work after a successful update, returnValue is already true and true
            // is still returned.
            try
            {
                var countryList = ReturnSupportedCountries();
                // The saved object comes from the supported list, not the caller's, so the stored
                // record has the list's own CountryRef and spelling.
                var supportedCountry = FindCountry(countryList, country.CountryDescription);

                returnValue = _countryDataProvider.UpdateCountry(supportedCountry);

                if (returnValue != false)
                {
                    using (new ImpersonationModel(_credentials))
                    {
                        // A missing shortcut is created as an empty file so its attributes can be
                        // read and set below.
                        if (!File.Exists(path))
                        {
                            File.Create(path).Dispose();
                        }
                        FileAttributes attributes = File.GetAttributes(path);

                        // This check is exact and case-sensitive, on the description from the
                        // supported list. Every other country sets the Hidden bit.
                        if (supportedCountry.CountryDescription == "Portugal")
                        {
                            // Clearing only the Hidden bit leaves any other attributes on the file
                            // unchanged.
                            attributes &= ~FileAttributes.Hidden;
                        }
                        else
                        {
                            attributes |= FileAttributes.Hidden;
                        }

                        File.SetAttributes(path, attributes);
                    }
                }

            }
            catch (Exception ex)
            {
                Trace.WriteLine(@"Country Model :::" + @" UpdateCountry ::: " + ex.InnerException + "   " + ex.Message);
                // The event source name comes from the EventSourceName app setting.
                string sSource = ConfigurationManager.AppSettings["EventSourceName"];
                EventLog.WriteEntry(sSource, ex.Message + "   " + ex.InnerException, EventLogEntryType.Error);
            }
            return returnValue;
        }

        public ICountry ReturnSelectedCountry()
        {
            //---get the selected country---    
            ICountry selectedCountry = _countryDataProvider.ReturnSelectedCountry();

            //---return the result---
            return selectedCountry;
        }

        public ILanguage ReturnSelectedLanguage()
        {
            //---get the selected language---
            ILanguage selectedLanguage = _languageDataProvider.ReturnSelectedLanguage();

            //---return the result---
            return selectedLanguage;
        }

        private IEnumerable<ICountry> ReturnSupportedCountries()
        {
            //---get list of supported countries---
            IList<ICountry> newCountryList = _countryDataProvider.ReturnSupportedCountries();

            //---return the result---
            return newCountryList;
        }

        /// <summary>
        /// Returns null when the list is null or nothing matches. It first tries a case-insensitive
        /// exact match on the description. If that fails, it falls back to a fixed CountryRef for
        /// the short names UK, RUSSIA and CZECH. For example, "uk" becomes "UK", no description
        /// equals it, and the entry with CountryRef 21 is returned.
        /// </summary>
        private ICountry FindCountry(IEnumerable<ICountry> countryList, string countryDescription)
        {
            ICountry returnCountryDetails = null;

            //---Find the country in the supported country list---
            if (countryList != null)
            {
                foreach (var supportedCountry in countryList)
                {
                    // The first match in list order wins, and the loop stops there.
                    if (supportedCountry.CountryDescription.ToUpperInvariant().Equals(countryDescription.ToUpperInvariant()))
                    {
                        returnCountryDetails = supportedCountry;
                        break;
                    }
                }
                if (returnCountryDetails == null)
                {
                    //When PALETTE sends UK as country number 21 it does not match with ISO List "United Kingdom"
                    if (countryDescription.ToUpperInvariant().Equals("UK"))
                    {
                        foreach (var supportedCountry in countryList)
                        {
                            if (supportedCountry.CountryRef == 21)
                            {
                                returnCountryDetails = supportedCountry;
                                break;
                            }
                        }
                    }
                    // The same fallback as for UK, here selecting CountryRef 43.
                    if (countryDescription.ToUpperInvariant().Equals("RUSSIA"))
                    {
                        foreach (var supportedCountry in countryList)
                        {
                            if (supportedCountry.CountryRef == 43)
                            {
                                returnCountryDetails = supportedCountry;
                                break;
                            }
                        }
                    }
                    // The same fallback, here selecting CountryRef 12.
                    if (countryDescription.ToUpperInvariant().Equals("CZECH"))
                    {
                        foreach (var supportedCountry in countryList)
                        {
                            if (supportedCountry.CountryRef == 12)
                            {
                                returnCountryDetails = supportedCountry;
                                break;
                            }
                        }
                    }
                }
            }


            //---return the result---
            return returnCountryDetails;
        }

        /// <summary>
        /// Builds the first 15 entries, Austria to Latvia. Keys are English names and values are
        /// localized display strings. The keys "Czech", "Russia" and "UK" here and in the next list
        /// are the short forms that FindCountry handles.
        /// </summary>
        public Dictionary<string, string> GetCountry1Options()
        {
            return new Dictionary<string, string>
            {
                {"Austria", WPResources.Austria},
                {"Belgium", WPResources.Belgium},
                {"Bulgaria", WPResources.Bulgaria},
                {"Croatia", WPResources.Croatia},
                {"Czech", WPResources.Czech},
                {"Denmark", WPResources.Denmark},
                {"Estonia", WPResources.Estonia},
                {"Finland", WPResources.Finland},
                {"France", WPResources.France},
                {"Germany", WPResources.Germany},
                {"Greece", WPResources.Greece},
                {"Hungary", WPResources.Hungary},
                {"Ireland", WPResources.Ireland},
                {"Italy", WPResources.Italy},
                {"Latvia", WPResources.Latvia}
            };
        }

        public Dictionary<string, string> GetCountry2Options()
        {
            // Builds the next 15 entries, Lithuania to UK. Luxembourg and Serbia are looked up
            // through Utils.Translate by key instead of through a WPResources property.
            return new Dictionary<string, string>()
            {
                {"Lithuania", WPResources.Lithuania},
                {"Luxembourg", Utils.Translate("Luxembourg")},
                {"Netherlands", WPResources.Netherlands},
                {"Norway", WPResources.Norway},
                {"Poland", WPResources.Poland},
                {"Portugal", WPResources.Portugal},
                {"Romania", WPResources.Romania},
                {"Russia", WPResources.Russia},
                {"Serbia", Utils.Translate("Serbia")},
                {"Slovenia", WPResources.Slovenia},
                {"Spain", WPResources.Spain},
                {"Sweden", WPResources.Sweden},
                {"Switzerland", WPResources.Switzerland},
                {"Turkey", WPResources.Turkey},
                {"UK", WPResources.UK}
            };
        }

        public Dictionary<string, string> GetCountry3Options()
        {
            // Holds a single entry, Ukraine.
            return new Dictionary<string, string>
            {
                {"Ukraine", WPResources.Ukraine}
            };
        }
    }
}
