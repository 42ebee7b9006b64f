/*
 * Backs tacho selection through the tacho data provider: it lists every tacho in the database,
 * stores the chosen one and reads it back by default or by name. It also removes Ixladex XML files
 * from a fixed documents folder when the current country is Germany or Spain.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using System.IO;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models {
    public class TachoSelectModel : ContentControl, ITachoSelectModel {
        /// <summary>
        /// Fixed folder that FindAndDeleteIxladexXMLFiles searches, creating it first if it is
        /// missing.
        /// </summary>
        private string MY_DOC_PATH = @"c:\Your Documents";
        readonly ITachoDataProvider _tachoDataProvider;
        readonly ISettingsDataProvider _settingsDataProvider;

        /// <summary>
        /// Only the tacho provider is checked for null. The settings provider is read only by
        /// FindAndDeleteIxladexXMLFiles.
        /// </summary>
        public TachoSelectModel(ITachoDataProvider tachoDataProvider, ISettingsDataProvider settingsDataProvider) {
            if (tachoDataProvider == null) throw new ArgumentNullException("tachoDataProvider");
            _tachoDataProvider = tachoDataProvider;
            _settingsDataProvider = settingsDataProvider;
        }

        public List<ITachoType> GetMenuOptions() {
            return _tachoDataProvider.GetAllTachosFromDB();
        }

        public int SetCurrentTachoType(ITachoType parameterValue) {
            return _tachoDataProvider.SetTachoTypeInDB(parameterValue);
        }

        public ITachoType GetTachoTypeFromDB() {
            return _tachoDataProvider.GetTachoTypeFromDB();
        }

        public ITachoType GetTachoTypeFromDB(string tachoName) {
            return _tachoDataProvider.GetTachoTypeFromDB(tachoName);
        }

        public void FindAndDeleteIxladexXMLFiles() {
            // For any other country the method does nothing, and does not even create the folder.
            if (_settingsDataProvider.CurrentCountryId == EnumSupportedCountry.Germany
                || _settingsDataProvider.CurrentCountryId == EnumSupportedCountry.Spain) {
                // Creating the folder first means GetFiles below finds an empty folder rather than
                // throwing DirectoryNotFoundException.
                if (!Directory.Exists(MY_DOC_PATH)) {
                    Directory.CreateDirectory(MY_DOC_PATH);
                }
                // The pattern matches any xml file with Ixladex anywhere in its name, in this
                // folder only and not in subfolders.
                string[] fileArray = Directory.GetFiles(MY_DOC_PATH, "*Ixladex*.xml");
                foreach (string fileName in fileArray) {
                    // The existence check skips any file that is removed between listing and
                    // deleting.
                    if (File.Exists(fileName)) {
                        File.Delete(fileName);
                    }
                }
            }
        }
    }
}
