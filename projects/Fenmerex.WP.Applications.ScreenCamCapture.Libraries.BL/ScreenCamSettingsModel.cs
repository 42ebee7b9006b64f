/*
 * Holds the recording settings and the save folder, which is persisted through a settings data
 * provider. Each read of CurrentDirectory asks the provider and falls back to the in-memory value
 * only when the provider returns an empty string; each write updates both. At construction the
 * folder is resolved, created if missing, and saved back.
 */
using Caliburn.Micro;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.DA.Interfaces.DataProviders;
using System.IO;

namespace Fenmerex.WP.Applications.ScreenCamCapture.Libraries.BL.Models
{
    public class ScreenCamSettingsModel : PropertyChangedBase, IScreenCamSettingsModel
    {
        protected IScreenCamSettingsDataProvider dataProvider;

        public ScreenCamSettingsModel(IScreenCamSettingsDataProvider screenCamSettingsDataProvider)
        {
            this.dataProvider = screenCamSettingsDataProvider;

            // Created before Init, so RecordingSettings is set once the constructor returns.
            this.RecordingSettings = new RecordingSettings();

            Init();
        }

        public IRecordingSettings RecordingSettings { get; set; }

        private string currentDirectory = @"C:\Your Documents\Media\";
        public string CurrentDirectory
        {
            get => GetExpectedDirectory();

            set
            {         
                currentDirectory = value;
                // The result is discarded. The helper reports true only when exactly one row
                // changed.
                SaveCurrentDirectoryToDatabase(value);
                NotifyOfPropertyChange(() => this.CurrentDirectory);
            }
        }

        private bool SaveCurrentDirectoryToDatabase(string value)
        {
            var rowsAffected = dataProvider.SetSaveDirectory(value);

            if (rowsAffected == 1)
            {
                return true;
            }

            return false;
        }

        private void Init()
        {
            var expectedDirectory = GetExpectedDirectory();

            if (!Directory.Exists(expectedDirectory))
            {
                try
                {
                    Directory.CreateDirectory(expectedDirectory);
                }
                catch
                {
                    // If creation fails, the built-in default is used instead, without checking
                    // that it exists.
                    expectedDirectory = @"C:\Your Documents\Media\";
                }
            }

            // Assigning through the setter also stores the resolved folder through the provider.
            this.CurrentDirectory = expectedDirectory;
        }

        private string GetExpectedDirectory()
        {
            string expectedDirectory;

            string directoryFromDatabase = dataProvider.GetSaveDirectory();
            if (directoryFromDatabase != string.Empty)
            {
                expectedDirectory = directoryFromDatabase;
            }
            else
            {
                expectedDirectory = currentDirectory;
            }

            return expectedDirectory;
        }
    }
}
