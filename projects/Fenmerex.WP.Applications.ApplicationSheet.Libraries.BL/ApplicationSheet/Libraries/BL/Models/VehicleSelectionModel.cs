/*
 * Tracks the selected vehicle and the current page, lists a manufacturer's vehicles, and finds the
 * PDF application sheet for a vehicle on disk. The file name is built from the sheet type's
 * initial letter, manufacturer, model, model year and language tag. The path puts it under an
 * ApplicationSheets folder inside the parent of the application's base directory. If no file
 * exists for the requested language, the en-GB file is tried before an empty string is returned.
 * Selected vehicles are reloaded from the provider and given a model year with localized onwards
 * or preceding abbreviations.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Fenmerex.WP.Applications.ApplicationSheet.BL.Interfaces.EventArgs;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.BL.Models
{
    public class VehicleSelectionModel : IVehicleSelectionModel, IModelPaging
    {
        #region Fields

        private IVehicle _currentVehicle;
        private readonly IVehicleDataProvider _dataProvider;

        #endregion Fields

        #region Constructors

        public VehicleSelectionModel(IVehicleDataProvider dataProvider)
        {
            if (dataProvider == null) throw new ArgumentNullException("dataProvider");
            _dataProvider = dataProvider;
        }

        #endregion Constructors

        #region Apis

        public IVehicle CurrentVehicle
        {
            get { return _currentVehicle; }
            // Null or an ID of zero or less clears the selection; otherwise the vehicle is fetched
            // again by ID and its localized model year is filled in before it is stored.
            set { _currentVehicle = (value == null || value.VehicleID <= 0) ? null : GetCurrentLanguageModelYear(_dataProvider.GetVehicle(value.VehicleID)); }
        }

        #endregion Apis

        #region Service Methods

        public List<IVehicle> GetAllVehicles(short manufacturer, EnumApplicationSheetType applicationSheetType)
        {
            var vehicles = new List<IVehicle>();
            // A manufacturer ID of zero or less returns the empty list without querying the
            // provider.
            if (manufacturer > 0)
                vehicles = _dataProvider.GetVehiclesByManufacturer(manufacturer, applicationSheetType);
            return vehicles;
        }

        public string GetSheetFilePath(IVehicle vehicle, string languageTag, bool includeDirectoryPath, EnumApplicationSheetType applicationSheetType )
        {
            string strFilename;
            string strFilepath;

            // A vehicle flagged as having no sheet of the requested type gets an empty string
            // before any name is built; Unknown matches none of these branches and goes straight
            // on to the lookup.
            if (applicationSheetType == EnumApplicationSheetType.Analogue)
            {
                if (!vehicle.HasAnalogSheet)
                {
                    return "";
                }
            }
            else if (applicationSheetType == EnumApplicationSheetType.Digital)
            {
                if (!vehicle.HasDigitalSheet)
                {
                    return "";
                }
            }
            else if (applicationSheetType == EnumApplicationSheetType.ERSL)
            {
                if (!vehicle.HasERSLSheet)
                {
                    return "";
                }
            } 


            strFilename = _BuildFilename(vehicle, applicationSheetType, languageTag);
            strFilepath = _BuildFilepath(applicationSheetType, languageTag, strFilename);

            string englishFilepath = string.Empty;
            string englishFilename = string.Empty;

            if (File.Exists(strFilepath))
            {
                Trace.WriteLine(string.Format("App Sheet Filepath : {0}", strFilepath));

                return (includeDirectoryPath) ? strFilepath : strFilename;
            }


            //if file for user's language does not exist, lets try English version
            englishFilename = _BuildFilename(vehicle, applicationSheetType, "en-GB");
            englishFilepath = _BuildFilepath(applicationSheetType, "en-GB", englishFilename);

            if (File.Exists(englishFilepath))
            {
                Trace.WriteLine(string.Format("App Sheet Filepath : {0}", englishFilepath));

                return (includeDirectoryPath) ? englishFilepath : englishFilename;
            }

            Trace.WriteLine(string.Format("No Application Sheet found in : {0} - ({1}) or in en-GB - ({2})", languageTag, strFilepath, englishFilepath));

            return string.Empty;



        }
        #endregion Service Methods
        /// <summary>
        /// Changes the vehicle passed in by setting ModelYearCurrentLanguage, and returns that same
        /// object. Example: "2012 on" is trimmed and upper-cased to "2012 ON", and "ON" is replaced
        /// by the localized onwards abbreviation from the resources. The ON test runs first, so a
        /// year containing both ON and PRE gets only the onwards replacement.
        /// </summary>
        public IVehicle GetCurrentLanguageModelYear(IVehicle vehicle)
        {
            var modelYear = vehicle.ModelYear.Trim().ToUpper();

            if (vehicle.ModelYear.ToUpper().Contains("ON"))
            {
                //Onwards
                modelYear = modelYear.Replace("ON", WPResources.ResourceManager.GetString("OnwardsAbbreviated"));
                vehicle.ModelYearCurrentLanguage = modelYear;
            }
            else if (vehicle.ModelYear.ToUpper().Contains("PRE"))
            {
                //Preceding
                modelYear = modelYear.Replace("PRE", WPResources.ResourceManager.GetString("PreceedingAbbreviated"));
                vehicle.ModelYearCurrentLanguage = modelYear;
            }
            else
            {
                // Years with neither marker keep the raw ModelYear, without the trimming and
                // upper-casing applied above.
                vehicle.ModelYearCurrentLanguage = vehicle.ModelYear;
            }
            return vehicle;
        }

        /// <summary>
        /// Gives the file name prefix: Analogue yields "A", Digital "D", ERSL "E", and Unknown an
        /// empty string.
        /// </summary>
        private string folderNameForProductType(EnumApplicationSheetType applicationSheetType)
        {
            if (applicationSheetType != EnumApplicationSheetType.Unknown)
            {
                //takes first char of the sheet type
                return applicationSheetType.ToString().Substring(0, 1);
            }
            else//Unknown
            {
                return "";
            }
        }

        /// <summary>
        /// Maps the sheet type to the product subfolder under the language folder; Unknown gives an
        /// empty segment, which leaves a doubled slash in the path.
        /// </summary>
        private string folderNameForProduct(EnumApplicationSheetType applicationSheetType)
        {
            if (applicationSheetType == EnumApplicationSheetType.Analogue)
            {
                return "Tachographs/Analogue";
            }
            else if (applicationSheetType == EnumApplicationSheetType.Digital)
            {
                return "Tachographs/Digital";
            }
            else if (applicationSheetType == EnumApplicationSheetType.ERSL)
            {
                return "RoadSpeedLimiter/ERSL";
            }
            else//Unknown
            {
                return "";
            }
        }
    

        #region Private Methods

        private string _BuildFilename(IVehicle vehicle, EnumApplicationSheetType applicationSheetType , string languageTag)
        {
            // Example: Digital, "TORRONIX", "FH", "2012 ON", "en-GB" gives "D_TORRONIX_FH_2012
            // ON_en-GB.pdf".
            const string standardFormatString = "{0}_{1}_{2}_{3}_{4}.pdf";
            // Each part is trimmed but inner spaces stay, so a year like "2012 ON" keeps its
            // space; with Unknown the prefix is empty and the name starts with an underscore.
            var fileName = string.Format(standardFormatString, folderNameForProductType(applicationSheetType).Trim(), vehicle.ManufacturerName.Trim(), vehicle.ModelName.Trim(), vehicle.ModelYear.Trim(), languageTag.Trim());
            fileName = _CheckForSpecialCase(fileName);
            return fileName;
        }

        private string _BuildFilepath(EnumApplicationSheetType applicationSheetType, string languageTag, string fileName)
        {
            // Separators become forward slashes, then the trailing slash and the last folder are
            // dropped to reach the parent directory. Example: "C:\App\bin\" becomes "C:/App/bin/",
            // then "C:/App/bin"; the last "/" is at index 6 and the length is 10, so Remove(6, 4)
            // leaves "C:/App". The base directory must end with a separator for this to reach the
            // parent.
            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            //Replace Slash Patch Solution
            baseDirectory = baseDirectory.Replace("\\",@"/");
            baseDirectory = baseDirectory.Remove(baseDirectory.LastIndexOf("/"), 1);
            int fromIndex = baseDirectory.LastIndexOf("/");
            int toIndex = baseDirectory.Length - fromIndex;
            baseDirectory = baseDirectory.Remove(fromIndex, toIndex);

            // Example: "C:/App/ApplicationSheets/en-GB/Tachographs/Digital/D_TORRONIX_FH_2012
            // ON_en-GB.pdf".
            const string standardFormatString = @"{0}/ApplicationSheets/{1}/{2}/{3}";
            var filepath = string.Format(standardFormatString,  baseDirectory , languageTag, folderNameForProduct(applicationSheetType), fileName);
            return filepath;
        }

        private string _CheckForSpecialCase(string strFilename)
        {
            // Rewrites one space-separated manufacturer name in the built file name to its
            // hyphenated form; every other name passes through unchanged.
            strFilename = strFilename.Replace("ALEXANDER DENNIS", "ALEXANDER-DENNIS");
            return strFilename;
        }
        #endregion Private Methods

        #region IModelPaging implementation

        public event EventHandler<CurrentPageChangedEventArgs> CurrentPageChanged;
        protected virtual void OnCurrentPageChanged(CurrentPageChangedEventArgs e)
        {
            var handler = CurrentPageChanged;
            if (handler != null)
                handler(this, e);
        }

        int _currentPage;
        public int CurrentPage
        {
            get { return _currentPage; }
            set
            {
                _currentPage = value;
                // Raised on every set, even when the page number does not change.
                OnCurrentPageChanged(new CurrentPageChangedEventArgs(value));
            }

        }

        #endregion
    }
}
