/*
 * Drives the tachograph selection page of a wizard. On each activation it resets the detected type
 * and starts a BackgroundWorker that asks the connect model to detect the connected tachograph.
 * When the worker ends while the page is still active, a detected type is applied at once through
 * OptionSelected; otherwise a paginated button menu is built for a manual choice. OptionSelected
 * records the chosen type in the select, connect and swap models, then enables Next and publishes
 * an auto-advance message. Deactivation cancels the detection token and disposes the worker, and
 * the wizard's Next and Back checks page through the menu.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Fenmerex.WP.Applications.TachographSwap.Libraries.BL.Interfaces;
using Fenmerex.WP.Applications.TachographSwap.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.TachographSwap.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Interface;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.PL.ViewModels.Pages
{
    public class TachoSelectViewModel : PageViewModel, ITachoSelectViewModel
    {
        #region Fields
        private ITachoSwapModel _tachoSwapModel;
        /// <summary>
        /// Holds one of the visibility names from ItemVisible and ItemHidden; it starts with the
        /// list hidden.
        /// </summary>
        private string _showTachoList = "Collapsed"; // Hide the list of tachos
        /// <summary>
        /// Also holds ItemVisible or ItemHidden; it starts visible so the wait text shows while
        /// detection runs.
        /// </summary>
        private string _showWait = "Visible"; // Show the "please wait" text.
        private string _waitMessage = WPResources.WPDeterminingTacho; // "please wait" text
        private readonly ITachoSelectModel _tachoSelectModel;
        private readonly ITachoConnectModel _tachoConnectModel;
        /// <summary>
        /// Written by DoWork on the worker thread and read in WorkerCompleted; it is cleared after
        /// a selection and when detection ends on an inactive page, so a stale result is not
        /// applied later.
        /// </summary>
        private ITachoType _currentTacho;
        private BackgroundWorker _determineTachoType;
        /// <summary>
        /// A new source is made on each activation before the worker starts, because DoWork reads
        /// this field when it calls GetTachoType.
        /// </summary>
        private CancellationTokenSource _cancellationTokentoken;

        #endregion
        #region Constants
        /// <summary>
        /// Page size of the manual menu; with 20 tachos, items 16 to 20 land on the second page.
        /// </summary>
        private const int MaxItemsPerPageLandscape = 15; // total Tachos
        private const string ItemVisible = "Visible";
        private const string ItemHidden = "Collapsed";

        #endregion Constants

        #region Private Members

        /// <summary>
        /// Shared by the Next and Back checks and by PopulateTachoMenu, which applies it to each
        /// newly built collection.
        /// </summary>
        private int _currentPage = 0; //Set Default page shown as page 0
        private PaginatedObservableCollection<ICustomButton> _options = null;
        private CustomMenuButton _selectedOption;
        #endregion Private Members

        #region Public Members
        /// <summary>
        /// Gets or Sets MenuOptions
        /// </summary>
        public PaginatedObservableCollection<ICustomButton> Options
        {
            get { return _options; }
            set
            {
                _options = value;
                NotifyOfPropertyChange(() => Options);
            }
        }

        /// <summary>
        /// Gets or Sets SelectedOption
        /// </summary>
        public CustomMenuButton SelectedOption
        {
            get { return _selectedOption; }
            set
            {
                _selectedOption = value;
                NotifyOfPropertyChange(() => SelectedOption);
            }
        }


        /// <summary>
        /// Gets or Sets ShowWait
        /// </summary>
        public string ShowWait
        {
            get { return _showWait; }
            set
            {
                _showWait = value;
                NotifyOfPropertyChange(() => ShowWait);
            }
        }
        /// <summary>
        /// Gets or Sets ShowTachoList
        /// </summary>
        public string ShowTachoList
        {
            get { return _showTachoList; }
            set
            {
                _showTachoList = value;
                NotifyOfPropertyChange(() => ShowTachoList);
            }
        }
        /// <summary>
        /// Gets or Sets WaitMessage
        /// </summary>
        public string WaitMessage
        {
            get { return _waitMessage; }
            set
            {
                _waitMessage = value;
                NotifyOfPropertyChange(() => WaitMessage);
            }
        }
        /// <summary>
        /// The getter always returns the selection resource text, whatever the setter has stored in
        /// the base.
        /// </summary>
        public override string Description
        {
            get
            {
                return WPResources.TachographSelection;
            }

            protected set
            {
                base.Description = value;
            }
        }

        #endregion Public Members
        #region Constructors
        public TachoSelectViewModel(ITachoSwapModel model)
        {
            // The view model needs the swap model later in OptionSelected to set the connected
            // tacho and map its parameters.
            if (model == null) throw new ArgumentNullException("tachoSwapModel");

            _tachoSwapModel = model;

            _tachoSelectModel = IoC.Get<ITachoSelectModel>();
            _tachoConnectModel = IoC.Get<ITachoConnectModel>();

            ConfigureBackgroundWorkers();
        }
        #endregion
        #region Methods

        /// <summary>
        /// Checks licensing before the view finishes loading: a failed EULA check throws with
        /// EULAValidationFailure, and a standard user whose device is not registered throws with
        /// RegistrationValidationFailure. The base is only called when both checks pass.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            if (!EULAValidation.AllowApplicationStart())
            {
                throw new SyleliaException("EULA validation failed", EnumErrorCode.EULAValidationFailure, new SyleliaAppExtendedExceptionInfo());
            }

            if (RegistrationValidation.IsStandardUser() && !RegistrationValidation.IsRegistered())
            {
                throw new SyleliaException("Device Registration not completed", EnumErrorCode.RegistrationValidationFailure, new SyleliaAppExtendedExceptionInfo());
            }

            base.OnViewLoaded(view);
        }
        public override void Populate()
        {
            // Keeps the home button usable while detection or manual selection is under way.
            this.HomeButtonAction = EnumHomeButtonAction.Enabled;
        }

        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            // Shows the wait text and drops any earlier menu, notifying Options so the old buttons
            // disappear before detection restarts.
            ShowWait = TachoSelectViewModel.ItemVisible;

            _options = null;
            this.NotifyOfPropertyChange("Options");

            //This is similar to the in Ignition Model, except that the TachoProvider needs to be initialised.
            bool skip_firstTimeInit_bugfix = true;

            // The flag is set to true just above, so ResetTachoType runs on every activation
            // before detection starts.
            if (skip_firstTimeInit_bugfix) { _tachoConnectModel.ResetTachoType(); }

            _cancellationTokentoken = new CancellationTokenSource();
            RunDetermineTachoTypeThread();

            return base.OnActivateAsync(cancellationToken);
        }

        /// <summary>
        /// Backing fields are reset directly, without change notifications; the next activation
        /// sets ShowWait through its property. Cancelling the token lets a running GetTachoType see
        /// that the page was left.
        /// </summary>
        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            _options = null;
            _showWait = ItemVisible;
            _showTachoList = ItemHidden;
            _cancellationTokentoken.Cancel();
            _cancellationTokentoken = null;

            DisposeThread(_determineTachoType);

            return base.OnDeactivateAsync(close, cancellationToken);
        }

        /// <summary>
        /// Next also pages the menu: with a TotalPages of 2 and nothing chosen, the first check on
        /// page 0 moves to page 1 and returns false. The wizard only moves on once SelectedOption
        /// is set.
        /// </summary>
        public override bool CanWizardMoveForward()
        {
            if (Options != null)
            {
                if (_currentPage + 1 < Options.TotalPages && SelectedOption == null)
                {
                    _currentPage++;
                    Options.CurrentPage = _currentPage;
                    NotifyOfPropertyChange(() => Options);
                }
            }

            return SelectedOption != null;
        }

        /// <summary>
        /// Back only pages the menu: on page 1 it moves to page 0, and on page 0 it does nothing.
        /// It returns false in every case.
        /// </summary>
        public override bool CanWizardMoveBackwards()
        {
            if (_currentPage - 1 >= 0)
            {
                _currentPage--;
                if (Options != null)
                    Options.CurrentPage = _currentPage;
                NotifyOfPropertyChange(() => Options);
                return false;
            }

            return false;
        }
        #region Background Thread
        public void ConfigureBackgroundWorkers()
        {
            //Determine Tacho Type
            ConfigureDetermineTachoType();
        }
        /// <summary>
        /// The handlers are added on every call, so it is called only while the worker field is
        /// null, which keeps one subscription of each handler.
        /// </summary>
        private void ConfigureDetermineTachoType()
        {
            if (_determineTachoType == null)
                _determineTachoType = new BackgroundWorker();

            _determineTachoType.WorkerSupportsCancellation = true;
            _determineTachoType.DoWork += DoWork;
            _determineTachoType.RunWorkerCompleted += WorkerCompleted;
        }

        private void RunDetermineTachoTypeThread()
        {
            if (_determineTachoType == null)
                ConfigureDetermineTachoType();

            // While an earlier detection is still running, this only asks it to cancel and does
            // not start a new run.
            if (_determineTachoType.IsBusy)
                _determineTachoType.CancelAsync();
            else
                _determineTachoType.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on the worker thread; a cancellation requested before it starts skips detection, so
        /// _currentTacho keeps its null value.
        /// </summary>
        private void DoWork(object sender, DoWorkEventArgs e)
        {
            if (_determineTachoType.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            // Hands over the source that OnDeactivateAsync cancels, rather than only its token.
            _currentTacho = _tachoConnectModel.GetTachoType(_cancellationTokentoken);
        }

        /// <summary>
        /// Runs after detection ends, whether it succeeded, failed or was cancelled. On error,
        /// comms are closed and the menu is shown because _currentTacho stays null. When the page
        /// has been left meanwhile, nothing is selected or shown; its next activation detects again.
        /// </summary>
        private void WorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                // Comms are closed on error so the connection is not left open when the user picks
                // a tacho by hand.
                _tachoConnectModel.CloseComms();

                Trace.WriteLine("Unable To Automatically determine Connected Tacho Type. Error Info: " + e.Error.Message);
            }

            var workerThread = sender as BackgroundWorker;

            DisposeThread(workerThread);

            if (!IsActive)
            {
                _currentTacho = null;
                return;
            }

            // A detected type goes through OptionSelected with its TachoNameId, the same path as a
            // button press, and is flagged as not chosen manually.
            if (_currentTacho != null)
            {
                _tachoSelectModel.TachoSelectedManually = false;

                OptionSelected(new CustomMenuButton { AssociatedText = _currentTacho.TachoNameId });
            }
            else
            {
                PopulateTachoMenu();
            }
        }

        /// <summary>
        /// Requests cancellation if the worker is still running, then disposes it; setting the
        /// parameter to null does not change the caller's field.
        /// </summary>
        private void DisposeThread(BackgroundWorker workerThread)
        {
            if (workerThread.IsBusy)
                workerThread.CancelAsync();

            workerThread.Dispose();
            workerThread = null;
        }
        #endregion

        /// <summary>
        /// Called for a button press and for automatic detection. SelectedOption is set before the
        /// try block, so it stays set even if applying the type fails.
        /// </summary>
        public void OptionSelected(CustomMenuButton selectedOption)
        {
            SelectedOption = selectedOption;

            // Order matters: the type is looked up by its name, stored through the connect model,
            // given to the tacho provider, and only then are the parameter mappers initialised and
            // the name recorded.
            try
            {
                // get supported tachotype from db using tachonameid
                _tachoSelectModel.SelectedTachoType = _tachoSelectModel.GetTachoTypeFromDB(selectedOption.AssociatedText);
                // set supported type
                _tachoConnectModel.SetTachoTypeInDB(_tachoSelectModel.SelectedTachoType);

                // Need to set the connected tacho information.
                _tachoSwapModel.Swap.TachoProvider.SetConnectedTachoInformation(_tachoSelectModel.SelectedTachoType);

                // Need to ensure that the Tacho Parameters are mapped.
                _tachoSwapModel.Swap.SwapDb.Parameters.TachoParamHelpers.InitParameterSetValueListMapper();

                _tachoSwapModel.ConnectedTachoName = _tachoSelectModel.SelectedTachoType.TachoNameId;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                // Any failure in the chain is wrapped with UndetermintedSelectedTachoType, and the
                // button text is attached as supporting data for diagnosis.
                throw new SyleliaException("Error occurred during tachograph selection",
                    EnumErrorCode.UndetermintedSelectedTachoType,
                    new SyleliaAppExtendedExceptionInfo { SupportingData = "CustomMenuButton.AssociatedText = " + selectedOption.AssociatedText });
            }

            // Cleared so that a later WorkerCompleted does not reapply this type.
            _currentTacho = null;

            // The SelectedOption.Command Binding between this and the Parent view is broken and can no longer be used to set to CanNext.
            this.CanNext = true;

            //Call AutoAdvance wizard which calls wizard.MoveToNextStep
            EA.Publish(new AutoAdvanceWizardMessage());
        }

        /// <summary>
        /// Builds the manual menu when detection found nothing. The wait text is hidden first, so
        /// even a failing build does not leave the page showing it.
        /// </summary>
        private void PopulateTachoMenu()
        {
            try
            {
                ShowWait = TachoSelectViewModel.ItemHidden;

                List<ITachoType> iListOfTachos = _tachoSelectModel.GetMenuOptions();

                // Set up MenuOptions
                _options = new PaginatedObservableCollection<ICustomButton>
                {
                    PageSize = MaxItemsPerPageLandscape,
                };

                foreach (ITachoType item in iListOfTachos)
                {
                    // Each button draws its images from the theme resources named TachoImageName
                    // plus "_up" or "_down"; the up image serves both the normal and the active
                    // state.
                    _options.Add(new CustomMenuButton
                    {
                        AssociatedText = item.TachoNameId,
                        Width = 120,
                        Height = 90,
                        CurrentBackground = (System.Windows.Media.ImageSource)SharedResources.TryFindResource(item.TachoImageName + "_up", null, "Fenmerex.WP.Themes"),
                        ActiveBackground = (System.Windows.Media.ImageSource)SharedResources.TryFindResource(item.TachoImageName + "_up", null, "Fenmerex.WP.Themes"),
                        PressedBackground = (System.Windows.Media.ImageSource)SharedResources.TryFindResource(item.TachoImageName + "_down", null, "Fenmerex.WP.Themes"),
                    });
                }
                // The stored page is applied so the menu opens on the page the Next and Back
                // checks last set.
                _options.CurrentPage = _currentPage;

                NotifyOfPropertyChange(nameof(Options));

                // When every button fits on one page, for example 15 or fewer tachos, Next is
                // disabled until a button is chosen. With more, CanNext is left as it is so that
                // Next can page forward.
                if (_options.Count <= _options.PageSize)
                    // The SelectedOption.Command Binding between this and the Parent view is broken and can no longer be used to set to CanNext.
                    CanNext = false;

                // Marks the coming choice as manual, the opposite of the flag set on the automatic
                // path in WorkerCompleted.
                _tachoSelectModel.TachoSelectedManually = true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                // Errors while building the menu are rethrown with the same error code as a failed
                // selection, keeping the original message.
                throw new SyleliaException(ex.Message,
                                       EnumErrorCode.UndetermintedSelectedTachoType,
                                       new SyleliaAppExtendedExceptionInfo());
            }
        }
        #endregion
    }
}
