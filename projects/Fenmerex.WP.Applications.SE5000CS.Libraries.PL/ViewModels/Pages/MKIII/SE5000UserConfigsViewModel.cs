/*
 * Drives the user-configuration list page. Saved configurations are loaded once at construction
 * into an observable list, and clicking a row makes that configuration the active one. Buttons
 * import, export or delete configuration files through standard file dialogs and message boxes, or
 * publish messages that open the create and send sub-wizards. Export and delete act on
 * selectedItem, so OptionSelected has to run first. Two small pages are also defined here: one
 * advances itself when the current tacho has vehicle manufacturers, and the other only sets its
 * home button and description.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Win32;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Interface;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;
using System.IO;
using System.Collections.Generic;
using System.Windows;
using System.Collections.ObjectModel;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Messages;
using Fenmerex.WP.Common.Utils;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.PL.ViewModels.Pages.MKIII
{
    public class SE5000UserConfigsViewModel : PageViewModel, ISE5000UserConfigsViewModel
    {
        private readonly ISE5000UserConfigsModel userConfigsModel;
        private readonly ISE5000ActiveUserConfigModel activeItemModel;
        private readonly ISE5000CSModel model;

        /// <summary>
        /// Null until OptionSelected runs; export and delete act on whatever it refers to.
        /// </summary>
        private ISE5000UserConfig selectedItem = null;

        /// <summary>
        /// Readonly and never reassigned, so the Options getter resets the page to 0 on every read.
        /// </summary>
        private readonly int currentPage = 0;
        private bool canSend = false;
        private bool selected = false;
        /// <summary>
        /// Initialized inline because PopulateUserConfigs, called from the constructor, adds to it
        /// directly.
        /// </summary>
        private ObservableCollection<ISE5000UserConfig> userConfigs = new ObservableCollection<ISE5000UserConfig>();
        private PaginatedObservableCollection<ICustomButton> options;
        /// <summary>
        /// A new source is created on each activation and cancelled on deactivation.
        /// </summary>
        private CancellationTokenSource cancellationToken;

        /// <inheritdoc />
        public SE5000UserConfigsViewModel(ISE5000UserConfigsModel userConfigsModel, ISE5000ActiveUserConfigModel activeItemModel, ISE5000CSModel model)
        {
            this.userConfigsModel = userConfigsModel;
            this.activeItemModel = activeItemModel;
            this.model = model;

            // Loading happens once per instance; later imports are appended to the list directly
            // rather than reloaded.
            PopulateUserConfigs();

            EA.Subscribe(this);

            Description = WPResources.UserConfigurations;

            CanPrevious = true;

            canSend = false;
            selected = false;
            options = new PaginatedObservableCollection<ICustomButton>()
            {
                new SelectableButton { Width = 200.0, Height = 100.0, IsEnabled = true, Selected = false, AssociatedText = "TERE", Tag = 0 }
            };

            HomeButtonAction = EnumHomeButtonAction.NeverShow;
        }

        private void PopulateUserConfigs()
        {
            IList<ISE5000UserConfig> loadedUserConfigs = userConfigsModel.LoadUserConfigs();
            foreach (var userConfig in loadedUserConfigs)
            {
                userConfigs.Add(userConfig);
            }
        }

        #region Public Properties

        public PaginatedObservableCollection<ICustomButton> Options
        {
            get
            {
                options.CurrentPage = currentPage;
                return options;
            }
            private set
            {
                options = value;
                NotifyOfPropertyChange(() => Options);
            }
        }

        public bool Selected
        {
            get
            {
                return selected;
            }
            set
            {
                selected = value;
                NotifyOfPropertyChange(() => Selected);
            }
        }

        public bool CanSend
        {
            get
            {
                return canSend;
            }
            set
            {
                canSend = value;
                NotifyOfPropertyChange(() => CanSend);
            }
        }
        public ObservableCollection<ISE5000UserConfig> UserConfigs
        {
            get
            {
                return userConfigs;
            }
            set
            {
                userConfigs = value;
                NotifyOfPropertyChange(() => UserConfigs);
            }
        }

        #endregion

       
        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            // Validation criteria
            CanNext = false;
            EA.Publish(new WizardContentBusyIndicatorMessage(false, null, false));
            // A fresh source is needed per activation because deactivation cancels the previous
            // one.
            this.cancellationToken = new CancellationTokenSource();

            return base.OnActivateAsync(cancellationToken);
        }

        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            if (!this.cancellationToken.IsCancellationRequested)
            {
                this.cancellationToken.Cancel();
            }

            return base.OnDeactivateAsync(close, cancellationToken);
        }

        public void OptionSelected(SE5000UserConfig elem)
        {
            // The chosen configuration goes into the shared active-config model as well as into
            // selectedItem.
            activeItemModel.UserConfig = elem;

            selectedItem = elem;
            Trace.WriteLine($"Row selected {elem}");

            Selected = true;
            // Example: IsOem Yes with IsAdr Yes gives true; IsOem Yes with IsAdr No gives false;
            // IsOem No gives false. Any IsAdr value other than No passes.
            CanSend = Selected && (model.CurrentTacho.IsOem == Common.XCut.Enum.EnumTachoParameterValue.Yes && !(model.CurrentTacho
                        .IsAdr == Common.XCut.Enum.EnumTachoParameterValue.No));
            // Next is enabled after any selection, whether or not sending is allowed.
            CanNext = true;
        }

        public void ViewParameters()
        {
            Trace.WriteLine("View Parameters Button Clicked");

            EA.Publish(new AutoAdvanceWizardMessage());
        }

        public void CreateNewUserConfig()
        {
            Trace.WriteLine((nameof(CreateNewUserConfig)).SeparateWords() + " clicked");

            EA.Publish(new InvokeSE5000CreateNewConfigurationSubWizardMessage(null));
        }

        /// <summary>
        /// Several .ugc files can be picked at once. The model imports them and returns the
        /// configurations it parsed, and those are appended to the visible list. The result box
        /// then picks one of three cases in order: all parsed, some skipped while a same-named file
        /// exists in the config folder, or some skipped otherwise.
        /// </summary>
        public void ImportNewUserConfig()
        {
            Trace.WriteLine((nameof(ImportNewUserConfig)).SeparateWords() + " clicked");

            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                DefaultExt = ".ugc",
                Filter = "User Generated Configuration (*.ugc)|*.ugc",
                InitialDirectory = "shell:MyComputerFolder",
                Multiselect = true
            };

            bool? result = openFileDialog.ShowDialog();
            int attemptedImportingFilesCount = openFileDialog.FileNames.Length;
            int successfullyImportedFilesCount = 0;

            if (result == true)
            {
                IList<string> files = openFileDialog.FileNames;

                var importedUserConfigs = userConfigsModel.ImportUserConfigs(files);
                successfullyImportedFilesCount = importedUserConfigs.Count();

                foreach (var userConfig in importedUserConfigs)
                {
                    UserConfigs.Add(userConfig);
                }

                // Matching is by file name only. Example: picking a.ugc and b.ugc when only a.ugc
                // parses leaves skippedFiles as {b.ugc}.
                IEnumerable<string> importingFileNames = openFileDialog.FileNames.Select(x => Path.GetFileName(x));
                IEnumerable<string> parsedFilenames = importedUserConfigs.Select(x => Path.GetFileName(x.FilePath));
                IEnumerable<string> skippedFiles = importingFileNames.Except(parsedFilenames);

                // These are the paths the picked files would have inside the user config folder.
                IEnumerable<string> correspondingFilenamesInFolder = importingFileNames.Select(x => Path.Combine(userConfigsModel.UserConfigsFolderPath, x));

                // Holds the number of files not imported. Example: 3 picked and 1 imported gives
                // 2.
                int attemptedImportingCount = attemptedImportingFilesCount - successfullyImportedFilesCount;
                // True when any picked file name already exists in the user config folder, checked
                // after the import call has run.
                bool folderContainsDuplicatedFiles = correspondingFilenamesInFolder.Any(file => System.IO.File.Exists(file));
                bool allParsed = attemptedImportingFilesCount == successfullyImportedFilesCount;

                string message = "";
                string caption = "";

                MessageBoxImage messageBoxIcon = MessageBoxImage.Asterisk;

                if (allParsed)
                {
                    message = WPResources.ImportedSuccessfully;
                    caption = WPResources.Success;
                    messageBoxIcon = MessageBoxImage.Asterisk;
                }
                else if (folderContainsDuplicatedFiles)
                {
                    // The success line appears only when at least one file was imported. Example:
                    // 2 of 3 imported gives the imported line with 2, followed by the failed line
                    // with 1.
                    string successfullyImportedMessage = successfullyImportedFilesCount > 0 ?
                            string.Format(WPResources.SuccessfullyImportedNFiles + "\n\n", successfullyImportedFilesCount) :
                            "";

                    string notImportedFilesMessage = string.Format(WPResources.FailedToImportNFiles + "\n\n", attemptedImportingCount);
                    // Skipped names are listed one per line, separated by commas.
                    string folderContainsFilesMessage = string.Format(WPResources.FolderAlreadyContainsFiles, userConfigsModel.UserConfigsFolderPath, string.Join(",\n", skippedFiles));

                    message = successfullyImportedMessage + notImportedFilesMessage + folderContainsFilesMessage;
                    caption = WPResources.Failed;
                    messageBoxIcon = MessageBoxImage.Exclamation;
                }
                else
                {
                    message = string.Format(WPResources.FailedToImportNFiles, attemptedImportingCount);
                    caption = WPResources.Failed;
                    messageBoxIcon = MessageBoxImage.Error;
                }

                MessageBox.Show(message, caption, MessageBoxButton.OK, messageBoxIcon);
            }
        }

        public void ExportSelectedUserConfig()
        {
            Trace.WriteLine((nameof(ExportSelectedUserConfig)).SeparateWords() + " clicked");

            // Requires a selection. The suggested name joins Manufacturer, Model and Year with
            // spaces, e.g. "Make Model 2010".
            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                FileName = selectedItem.Manufacturer + " " + selectedItem.Model + " " + selectedItem.Year,
                OverwritePrompt = true,
                Filter = "User Generated Configuration (*.ugc)|*.ugc",
                InitialDirectory = "shell:MyComputerFolder"
            };

            bool? result = saveFileDialog.ShowDialog();

            if (result == true)
            {
                string errorMsg = "";
                try
                {
                    // The dialog already asked about overwriting, so an existing target is replaced.
                    System.IO.File.Copy(selectedItem.FilePath, saveFileDialog.FileName, true);
                }
                catch (Exception e)
                {
                    errorMsg = e.Message;
                }
                // An empty errorMsg is read as success; any exception from the copy ends up in the
                // error box with its message.
                if (errorMsg != string.Empty)
                {
                    MessageBox.Show("Exporting failed: " + errorMsg, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    MessageBox.Show("User configuration was successfully exported!", "Success", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
        }

        public void DeleteSelectedUserConfig()
        {
            Trace.WriteLine((nameof(DeleteSelectedUserConfig)).SeparateWords() + " clicked");

            // The confirmation is shown first. The delete runs only on OK with a selection, and
            // the row leaves the list only when the model's delete did not throw.
            MessageBoxResult dlgResult = MessageBox.Show(WPResources.ConfirmUserConfDelete, WPResources.ConfirmDelete, MessageBoxButton.OKCancel, MessageBoxImage.Warning);

            if (dlgResult == MessageBoxResult.OK && selectedItem != null)
            {
                string errorMsg = "";
                try
                {
                    userConfigsModel.DeleteUserConfig(selectedItem);
                }
                catch (Exception e)
                {
                    errorMsg = e.Message;
                }
                if (errorMsg != string.Empty)
                {
                    MessageBox.Show(WPResources.DeleteFailed + ": " + errorMsg, WPResources.ERROR, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    UserConfigs.Remove(selectedItem);
                }
            }
        }

        public void SendSelectedConfigToTacho()
        {
            Trace.WriteLine((nameof(SendSelectedConfigToTacho)).SeparateWords() + " clicked");

            // The selection is not carried in this message; the active-config model holds it from
            // OptionSelected.
            EA.Publish(new InvokeSE5000SendConfigurationSubWizardMessage(null));
        }
    }


    public class TachoNotSupportedViewModel : PageViewModel, ITachoNotSupportedViewModel
    {
        private readonly ISE5000CSModel _model;
        private readonly IVerifyTachoModel _verifyTachoModel;
        private readonly IOEMPartNumberModel _oemPartNumberModel;

        /// <summary>
        /// Next is enabled, and a supported tacho makes the page ask the wizard to advance at once,
        /// so the page stays visible for unsupported tachos.
        /// </summary>
        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            CanNext = true;

            if (isCurrentTachoSupported())
            {
                EA.Publish(new AutoAdvanceWizardMessage());
            }
            return base.OnActivateAsync(cancellationToken);
        }

        public TachoNotSupportedViewModel(ISE5000CSModel manufacturerModel, IVerifyTachoModel verifyTachoModel, IOEMPartNumberModel oemPartNumberModel)
        {
            // All three dependencies are required, and any null one stops construction with an
            // exception.
            if (manufacturerModel == null || verifyTachoModel == null || oemPartNumberModel == null)
                throw new Common.XCut.SyleliaExceptions.SyleliaException("One of the parameters passed to TachoNotSupportedViewModel ctor is null");

            HomeButtonAction = EnumHomeButtonAction.StartAgain;
            Description = WPResources.WP1318CS;

            _model = manufacturerModel;
            _verifyTachoModel = verifyTachoModel;
            _oemPartNumberModel = oemPartNumberModel;

            // Assigned once at construction, not on activation, so the verify model holds the
            // tacho that was current when this page was built.
            _verifyTachoModel.CurrentTacho = _model.CurrentTacho;
        }


        private bool isCurrentTachoSupported()
        {
            // Supported means at least one QUARIREX1381 vehicle manufacturer is found for the current
            // tacho; zero means not supported.
            int foundVehicleCount = _model.Manufacturers.GetQUARIREX1381VehicleManufacturersCount(_model.CurrentTacho);
            return foundVehicleCount > 0;
        }
    }

    public class InsertCableViewModel : PageViewModel, IInsertCableViewModel
    {
        /// <summary>
        /// Sets only its home button and description; the class adds no other behavior.
        /// </summary>
        public InsertCableViewModel()
        {
            HomeButtonAction = EnumHomeButtonAction.StartAgain;
            Description = WPResources.WP1318CS;
        }


    }
}
