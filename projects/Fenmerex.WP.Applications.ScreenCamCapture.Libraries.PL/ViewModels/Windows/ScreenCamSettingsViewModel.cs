/*
 * View model for the settings dialog, showing the save directory and letting the user pick a new
 * one with a folder picker that writes straight back to the settings model.
 */
using Microsoft.WindowsAPICodePack.Dialogs;
using Caliburn.Micro;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.PL.Interfaces.ViewModels.Windows;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.ScreenCamCapture.Libraries.PL.ViewModels.Windows
{
    public class ScreenCamSettingsViewModel : Screen, IScreenCamSettingsViewModel
    {
        private readonly IScreenCamSettingsModel _model;

        public ScreenCamSettingsViewModel(
            IScreenCamSettingsModel screenCamSettingsModel)
        {
            _model = screenCamSettingsModel;
        }

        public string Title => WPResources.OCSettingsTitle;

        public string CurrentDirectory => _model.CurrentDirectory;

        public void ChangeSaveDirectory()
        {
            // Both the default and the initial directory start at the current setting.
            var dialog = new CommonOpenFileDialog
            {
                IsFolderPicker = true,
                DefaultDirectory = _model.CurrentDirectory,
                InitialDirectory = _model.CurrentDirectory
            };
            var result = dialog.ShowDialog();
            // Cancelling the picker leaves the directory unchanged.
            if (result == CommonFileDialogResult.Ok)
            {
                // A backslash is appended because image file names are built by plain
                // concatenation with this directory.
                _model.CurrentDirectory = dialog.FileName + "\\";
                NotifyOfPropertyChange(() => CurrentDirectory);
            }
        }
    }
}
