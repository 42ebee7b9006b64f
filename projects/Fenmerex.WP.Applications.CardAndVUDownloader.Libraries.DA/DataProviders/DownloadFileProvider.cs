/*
 * Saves one tachograph download, from either a vehicle unit or a driver card, as a file whose
 * folder and name follow the current country's naming scheme. A caller first passes the bytes,
 * metadata and country through one of the SetData overloads, then calls SaveDownloadDataFile. That
 * method chooses the VU or card branch by whether VU metadata is set, builds a date folder and a
 * subfolder, and asks a country switch for the file name. It then strips characters not allowed in
 * file names and writes the bytes. France and Spain have their own name formats; every other
 * country uses the European one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

using Fenmerex.WP.Common.Services.Libraries.TachoDldAPINet6;
using Fenmerex.WP.Common.Services.Libraries.CardDldAPI;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.DA.Interfaces.DataProviders;

using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.DA.DataProviders
{
    public class DownloadFileProvider : IDownloadFileProvider
    {
        /// <summary>
        /// Every download is stored below this root, with the date folder and then the VU, card or
        /// special subfolder appended beneath it.
        /// </summary>
        private readonly string mainFolder = $@"C:\Your Documents\{WPResources.CardAndVUDownloader}";
        private readonly string vuSubfolder = $"{WPResources.TachoDownload}\\";
        private readonly string cardSubfolder = $"{WPResources.CardDownload}\\";
        private readonly string specialSubfolder = "Special Downloads\\";
        /// <summary>
        /// Prefixes that mark the download kind at the start of European and Spanish names; the
        /// Spanish card name reuses the European card prefix.
        /// </summary>
        private const string EUROPE_SPC_DOWNLOAD = "S_";
        private const string EUROPE_VU_DOWNLOAD_TYPE = "M_";
        private const string EUROPE_CARD_DOWNLOAD_TYPE = "C_";
        private const string SPAIN_VU_DOWNLOAD_TYPE = "V_";

        private const string SPAIN_DOWNLOAD_EXTENSION = ".TGD";
        /// <summary>
        /// For French VU and card names, the extensions ending in C are chosen when the metadata's
        /// Gen2 flag is set, and those ending in B otherwise.
        /// </summary>
        private const string FRANCE_VU_EXTENSION = ".V1B";
        private const string FRANCE_CARD_EXTENSION = ".C1B";
        private const string FRANCE_SPC_EXTENSION = ".S1B";

        private const string FRANCE_1CVU_EXTENSION = ".V1C";
        private const string FRANCE_1CCARD_EXTENSION = ".C1C";
        private const string FRANCE_1CSPC_EXTENSION = ".S1C";

        private const string EUROPE_DOWNLOAD_EXTENSION = ".DDD";
        /// <summary>
        /// Every special download is saved with this extension, whatever the country.
        /// </summary>
        private const string HEX_EXTENSION = ".hex";
        private DataModels.CountryType currentCountry;
        /// <summary>
        /// SaveDownloadDataFile and GetCountryCode both test vuMetadata first, so a non-null value
        /// there takes precedence over these card details.
        /// </summary>
        private Fenmerex.WP.Common.Services.Libraries.CardDldAPI.DownloadMetadata cardMetadata = null;
        private Common.Services.Libraries.TachoDldAPINet6.DownloadMetadata vuMetadata = null;
        private byte[] downloadData;
        /// <summary>
        /// Set by either SetData overload; SaveDownloadDataFile refuses to run until it is true.
        /// </summary>
        private bool initialized = false;

        /// <summary>
        /// Indexed by GetCountryCode. Positions 0 to 51 map codes directly, 52 is the catch-all for
        /// codes 52 to 252, and 53 to 55 hold codes 253 to 255. Entries are padded to three
        /// characters, and the padding spaces become underscores when the file name is cleaned, so
        /// code 17 yields "F__".
        /// </summary>
        private readonly List<string> EU_COUNTRY_CODE = new List<string>
        {
            "   ", "A  ", "AL ", "AND", "ARM", "AZ ", "B  ", "BG ", "BIH", "BY ", "CH ", "CY ", "CZ ", "D  ", "DK ", "E  ", "EST", "F  ", "FIN", "FL ", "FR ", "UK ", "GE ", "GR ", "H  ", "HR ", "I  ", "IRL", "IS ", "KZ ", "L  ", "LT ", "LV ", "M  ", "MC ", "MD ", "MK ", "N  ", "NL ", "P  ", "PL ", "RO ", "RSM", "RUS", "S  ", "SK ", "SLO", "TM ", "TR ", "UA ", "V  ", "YU ", "UNK", "EC ", "EUR", "WLD"
        };

        /// <summary>
        /// The card overload clears the VU metadata, so after a VU call, a later card call on the
        /// same instance is saved as a card download, even though vuMetadata is tested first.
        /// </summary>
        public void SetData(byte[] downloadData, Common.Services.Libraries.CardDldAPI.DownloadMetadata metadata, CountryType currentCountry)
        {
            this.downloadData = downloadData;
            cardMetadata = metadata;
            vuMetadata = null;
            this.currentCountry = currentCountry;
            initialized = true;
        }

        /// <summary>
        /// Leaves any card metadata in place; because vuMetadata is tested first everywhere, the VU
        /// data decides both the branch and the country code.
        /// </summary>
        public void SetData(byte[] downloadData, Common.Services.Libraries.TachoDldAPINet6.DownloadMetadata metadata, CountryType currentCountry)
        {
            this.downloadData = downloadData;
            vuMetadata = metadata;
            this.currentCountry = currentCountry;
            initialized = true;
        }

        public void SaveDownloadDataFile()
        {
            // Stops a save before any SetData call, when there would be no bytes or metadata to
            // use.
            if (!initialized)
            {
                throw new NullReferenceException("Data for saving not initialized");
            }

            var datafolder = string.Empty;
            var downloadFileName = string.Empty;

            if (vuMetadata != null)
            {
                // The date folder is the four-digit year followed by the two-digit month and day.
                // These come from the download time in the metadata, not from the current clock.
                datafolder = $"{vuMetadata.DownloadDateTime.Year:D4}{vuMetadata.DownloadDateTime.Month:D2}{vuMetadata.DownloadDateTime.Day:D2}";

                // A special download goes to its own subfolder and gets a time-stamped name with
                // no vehicle details.
                if (vuMetadata.SpecialDownload)
                {
                    datafolder = datafolder + $"\\{specialSubfolder}";
                    downloadFileName = GetSpecialDownloadFileName();
                }
                else
                {
                    datafolder = datafolder + $"\\{vuSubfolder}";
                    downloadFileName = GetVUDownloadFileName();
                }
            }
            else
            {
                // Card downloads use the same date-folder format, taken from the card metadata's
                // download time.
                datafolder = $"{cardMetadata.DownloadDateTime.Year:D4}{cardMetadata.DownloadDateTime.Month:D2}{cardMetadata.DownloadDateTime.Day:D2}";
                datafolder = datafolder + $"\\{cardSubfolder}";
                downloadFileName = GetCardDownloadFileName();
            }

            // A slash becomes a question mark, which the cleaning step then turns into an
            // underscore, so a registration such as "AB/12" is saved as "AB_12".
            downloadFileName = downloadFileName.Replace("/", "?");
            downloadFileName = GetPrintableString(downloadFileName);

            // CreateDirectory builds every missing level of the path and does nothing if the
            // folder exists. WriteAllBytes then replaces any file of the same name, so two
            // downloads in the same minute with the same details overwrite each other.
            _ = Directory.CreateDirectory($@"{mainFolder}\{datafolder}");
            File.WriteAllBytes($@"{mainFolder}\{datafolder}\{downloadFileName}", downloadData);
        }

        private string GetSpecialDownloadFileName()
        {
            // France and Spain get their own formats; any other country, including enum values not
            // listed here, falls back to the European format.
            var retValue = currentCountry.CountryId switch
            {
                EnumSupportedCountry.France => GetSpecialDownloadFileNameFrance(),
                EnumSupportedCountry.Spain => GetSpecialDownloadFileNameSpain(),
                _ => GetSpecialDownloadFileNameEurope(),
            };
            return retValue;
        }

        private string GetSpecialDownloadFileNameEurope()
        {
            string fileName = EUROPE_SPC_DOWNLOAD;
            // Produces S_, the date, an underscore and the hours and minutes; a download at 09:05
            // ends in "_0905.hex".
            fileName += $"{vuMetadata.DownloadDateTime.Year:D4}{vuMetadata.DownloadDateTime.Month:D2}{vuMetadata.DownloadDateTime.Day:D2}_{vuMetadata.DownloadDateTime.Hour:D2}{vuMetadata.DownloadDateTime.Minute:D2}";
            fileName += HEX_EXTENSION;

            return fileName;
        }

        private string GetSpecialDownloadFileNameSpain()
        {
            // Reuses the VU prefix rather than the special one, so this name differs from the
            // European special name only in its first letter.
            string fileName = SPAIN_VU_DOWNLOAD_TYPE;
            fileName += $"{vuMetadata.DownloadDateTime.Year:D4}{vuMetadata.DownloadDateTime.Month:D2}{vuMetadata.DownloadDateTime.Day:D2}_{vuMetadata.DownloadDateTime.Hour:D2}{vuMetadata.DownloadDateTime.Minute:D2}";
            fileName += HEX_EXTENSION;

            return fileName;
        }

        private string GetSpecialDownloadFileNameFrance()
        {
            // D2 only sets a minimum width, so the year is still written in full. The name is the
            // date and time run together with no prefix or separators.
            string fileName = $"{vuMetadata.DownloadDateTime.Year:D2}{vuMetadata.DownloadDateTime.Month:D2}{vuMetadata.DownloadDateTime.Day:D2}{vuMetadata.DownloadDateTime.Hour:D2}{vuMetadata.DownloadDateTime.Minute:D2}";
            fileName += HEX_EXTENSION;

            return fileName;
        }

        public string GetVUDownloadFileName()
        {
            string retFileName = currentCountry.CountryId switch
            {
                EnumSupportedCountry.France => GetVUDownloadFileNameFrance(),
                EnumSupportedCountry.Spain => GetVUDownloadFileNameSpain(),
                _ => GetVUDownloadFileNameEurope(),
            };
            return retFileName;
        }

        private string GetVUDownloadFileNameEurope()
        {
            string fileName = EUROPE_VU_DOWNLOAD_TYPE;
            // Gives M_, the date, an underscore, the hours and minutes, another underscore, then
            // the VRN and VIN joined by an underscore. Any spaces in them become underscores
            // later.
            fileName += $"{vuMetadata.DownloadDateTime.Year:D4}{vuMetadata.DownloadDateTime.Month:D2}{vuMetadata.DownloadDateTime.Day:D2}_{vuMetadata.DownloadDateTime.Hour:D2}{vuMetadata.DownloadDateTime.Minute:D2}_";
            fileName += $"{vuMetadata.VRN}_{vuMetadata.VIN}";
            fileName += EUROPE_DOWNLOAD_EXTENSION;

            return fileName;
        }

        private string GetVUDownloadFileNameSpain()
        {
            string fileName = SPAIN_VU_DOWNLOAD_TYPE;
            // The prefix is followed by another underscore, so the name starts "V__". Country code
            // 15 then gives "V__AB12CDE_E___" before the date, because the padding spaces are
            // cleaned to underscores.
            fileName = fileName + $"_{vuMetadata.VRN}_";
            fileName += GetCountryCode();
            fileName += $"_{vuMetadata.DownloadDateTime.Year:D4}{vuMetadata.DownloadDateTime.Month:D2}{vuMetadata.DownloadDateTime.Day:D2}_{vuMetadata.DownloadDateTime.Hour:D2}{vuMetadata.DownloadDateTime.Minute:D2}";
            fileName += SPAIN_DOWNLOAD_EXTENSION;

            return fileName;
        }

        private string GetVUDownloadFileNameFrance()
        {
            // Built from the country code, the registration padded with underscores to at least 13
            // characters, then the date and time. For example, code 17 and VRN "AB123CD" give
            // "F__AB123CD______" after cleaning; a longer registration is kept whole.
            string fileName = GetCountryCode();
            fileName += vuMetadata.VRN.PadRight(13, '_');
            fileName += $"{vuMetadata.DownloadDateTime.Year:D2}{vuMetadata.DownloadDateTime.Month:D2}{vuMetadata.DownloadDateTime.Day:D2}{vuMetadata.DownloadDateTime.Hour:D2}{vuMetadata.DownloadDateTime.Minute:D2}";

            if (vuMetadata.Gen2)
            {
                fileName += FRANCE_1CVU_EXTENSION;
            }
            else
            {
                fileName += FRANCE_VU_EXTENSION;
            }

            return fileName;
        }

        public string GetCardDownloadFileName()
        {
            string retFileName = currentCountry.CountryId switch
            {
                EnumSupportedCountry.France => GetCardDownloadFileNameFrance(),
                EnumSupportedCountry.Spain => GetCardDownloadFileNameSpain(),
                _ => GetCardDownloadFileNameEurope(),
            };
            return retFileName;
        }

        public string GetCardDownloadFileNameEurope()
        {
            string fileName = EUROPE_CARD_DOWNLOAD_TYPE;
            // The card name carries the download date and time, then the holder's initial, the
            // surname and the first 14 card-number characters.
            fileName += $"{cardMetadata.DownloadDateTime.Year:D4}{cardMetadata.DownloadDateTime.Month:D2}{cardMetadata.DownloadDateTime.Day:D2}_{cardMetadata.DownloadDateTime.Hour:D2}{cardMetadata.DownloadDateTime.Minute:D2}_";

            // These substrings assume fixed-width fields. The surname is padded to its 35 characters
            // first (a company card has none); a card number shorter than 14 throws
            // ArgumentOutOfRangeException, and an empty holder name throws IndexOutOfRangeException.
            fileName += $"{cardMetadata.HolderName[0]}_{cardMetadata.HolderSurname.PadRight(35).Substring(0, 35)}_{cardMetadata.CardNumber.Substring(0, 14)}";
            fileName += EUROPE_DOWNLOAD_EXTENSION;

            return fileName;
        }

        public string GetCardDownloadFileNameFrance()
        {
            string fileName = GetCountryCode();
            // The range throws ArgumentOutOfRangeException when the card number has fewer than 14
            // characters.
            fileName += cardMetadata.CardNumber[..14];
            fileName += $"{cardMetadata.DownloadDateTime.Year:D2}{cardMetadata.DownloadDateTime.Month:D2}{cardMetadata.DownloadDateTime.Day:D2}{cardMetadata.DownloadDateTime.Hour:D2}{cardMetadata.DownloadDateTime.Minute:D2}";

            if (cardMetadata.Gen2)
            {
                fileName += FRANCE_1CCARD_EXTENSION;
            }
            else if (!cardMetadata.Gen2)
                fileName += FRANCE_CARD_EXTENSION;

            return fileName;
        }

        public string GetCardDownloadFileNameSpain()
        {
            string fileName = EUROPE_CARD_DOWNLOAD_TYPE;
            // Spain takes the first 16 card-number characters, not 14, and Substring throws if
            // there are fewer. The name reads C__, the number, an underscore, the country code,
            // then the date and time with .TGD.
            fileName = fileName + $"_{cardMetadata.CardNumber.Substring(0, 16)}_";
            fileName += GetCountryCode();
            fileName += $"_{cardMetadata.DownloadDateTime.Year:D4}{cardMetadata.DownloadDateTime.Month:D2}{cardMetadata.DownloadDateTime.Day:D2}_{cardMetadata.DownloadDateTime.Hour:D2}{cardMetadata.DownloadDateTime.Minute:D2}";
            fileName += SPAIN_DOWNLOAD_EXTENSION;

            return fileName;
        }

        /// <summary>
        /// Get the country code from the VU country code or the card issue member state of the download metadata
        /// </summary>
        /// <returns>3 letter country code</returns>
        private string GetCountryCode()
        {
            // Stays zero when neither metadata object is set, which maps to the blank first entry
            // and becomes three underscores after cleaning.
            ushort countryCode = 0;
            if (vuMetadata != null)
            {
                countryCode = vuMetadata.CountryCode;
            }
            else if (cardMetadata != null)
            {
                countryCode = cardMetadata.CardIssueMemberState;
            }

            // Codes 52 to 252 collapse onto index 52. Codes 253 to 255 are shifted down by 200
            // onto indexes 53 to 55, so 254 becomes 54. A code above 255 indexes past the list's
            // end and throws ArgumentOutOfRangeException.
            if (countryCode > 51 && countryCode < 253)
            {
                countryCode = 52;
            }
            else if (countryCode > 252)
            {
                countryCode -= 253;
                countryCode += 53;
            }

            return EU_COUNTRY_CODE[countryCode];
        }

        private string GetPrintableString(string target)
        {
            // Spaces and the characters Windows forbids in file names become underscores. Then
            // every run of Unicode "other" characters (control, format, unassigned and
            // private-use) is deleted.
            target = target
                .Replace(' ', '_')
                .Replace('"', '_')
                .Replace('*', '_')
                .Replace('/', '_')
                .Replace('\\', '_')
                .Replace(':', '_')
                .Replace('<', '_')
                .Replace('>', '_')
                .Replace('?', '_')
                .Replace('|', '_');
            return Regex.Replace(target, @"\p{C}+", "");
        }
    }
}
