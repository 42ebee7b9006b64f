/*
 * Drives the field flash page of a wizard. On load it reads the connected tachograph's firmware,
 * type-approval and map versions in the background and shows them; CheckForUpdate then asks the
 * update model whether a newer package exists. Upgrade, Verify and Deploy hand work to
 * IVUUpdateModel together with ProgressChanged and a completion callback, and those callbacks turn
 * the outcome into status text and button states. Busy overlays and hard errors go out as messages
 * on the shared event aggregator, not as return values. The device info read is also stored in
 * updateModel.CurrentUpdate before any update step runs.
 */
using System;
using Fenmerex.WP.Applications.FieldFlash.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.FieldFlash.Libraries.DA.Interfaces.DataTypes;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using CaliburnMicroExtensions = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;
using System.ComponentModel;
using Fenmerex.WP.Applications.FieldFlash.Libraries.DA.Interfaces;
using Fenmerex.WP.Applications.FieldFlash.Libraries.PL.Interfaces;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.FieldFlash.Libraries.PL.ViewModels.Pages
{
    public class FieldFlashViewModel : PageViewModel, IFieldFlashViewModel
    {
        #region Members
        private string currentFirmwareVersionText;
        private string currentTAVersionText;
        private string currentMapVersionText;
        private string nextFirmwareVersionText;
        private string nextTAVersionText;
        private string nextMapVersionText;
        private string hardwareDetails;
        private string serialNumber;
        private string statusMessage;
        /// <summary>
        /// Set together with newUpdateInfo by GetNewUpdateInfo; an empty string means no update is
        /// available.
        /// </summary>
        private string rupId;
        /// <summary>
        /// Replaced with a fresh source at the start of each Upgrade, Verify and Deploy. Cancel
        /// trips the current one, and the update callbacks return early once it is cancelled, so
        /// late progress or completion from a cancelled run never changes the page.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource = new();
        private readonly ITachoConnectModel model;
        /// <summary>
        /// Device state read on load or after deployment, and the candidate update found by
        /// CheckForUpdate; newUpdateInfo is only read when rupId is not empty.
        /// </summary>
        private IUpdateInfo updateInfo;
        private IUpdateInfo newUpdateInfo;
        /// <summary>
        /// Separate from cancellationTokenSource and checked only at the start of the two info
        /// reads, not by the update operations.
        /// </summary>
        private readonly CancellationTokenSource cancellationToken = new CancellationTokenSource();
        private readonly IVUUpdateModel updateModel;
        private bool initiateUpdateEnabled = false;
        private Visibility statusMessageVisible;
        private string suggestionMessage;
        private Visibility suggestionMessageVisible;
        private bool deployEnabled;
        #endregion
        #region Constructor
        /// <summary>
        /// Starts with both navigation buttons disabled, no home-button action, and an empty,
        /// hidden status line.
        /// </summary>
        public FieldFlashViewModel(
            ITachoConnectModel model,
            IVUUpdateModel updateModel)
        {
            this.model = model;
            this.updateModel = updateModel;
            //Setting Properties
            this.CanNext = false;
            this.CanPrevious = false;
            //Set home button behavior
            this.HomeButtonAction = EnumHomeButtonAction.None;
            Description = WPResources.FieldFlash;
            StatusMessage = string.Empty;
            StatusMessageVisible = Visibility.Hidden;
        }
        #endregion
        #region Brains
        protected override void OnViewLoaded(Object view)
        {
            // With no available network interface the page publishes an error and stops here. No
            // busy indicator is shown, the device is not read, and base.OnViewLoaded is skipped on
            // this path.
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                CaliburnMicroExtensions.EA.Publish(new ThreadingExceptionMessage(this,
                    new SyleliaNetworkException(
                        "No Internet",
                        WPResources.InternetConnection + " not available!",
                        "Check Wi-Fi connection",
                        EnumErrorCode.InternetNotAvailable,
                        new SyleliaAppExtendedExceptionInfo()
                    )));
                return;
            }
            CaliburnMicroExtensions.EA.Publish(new WizardContentBusyIndicatorMessage(true, WPResources.ReadingParameters));
            // The read runs on a thread-pool thread and is not awaited, so OnViewLoaded returns at
            // once; the busy indicator published above is cleared by GetUpdateInfo only on
            // success.
            Task.Run(async () => { await GetUpdateInfo(); }).ConfigureAwait(false);
            base.OnViewLoaded(view);
        }

        private async Task GetUpdateInfo()
        {
            // Awaiting a cancelled task throws TaskCanceledException, which leaves the method
            // before the try block, so that exception ends the returned task instead of being
            // published.
            if (cancellationToken.IsCancellationRequested)
                await Task.FromCanceled(cancellationToken.Token);

            // A SyleliaException from the read is published unchanged; any other exception is
            // wrapped as UnknownError with the original as its inner exception.
            try
            {
                updateInfo = model.GetUpdateInfo();
                if (model.UpdateInfo == null)
                    CaliburnMicroExtensions.EA.Publish(new ThreadingExceptionMessage(this,
                        new SyleliaException("Could not determine tachograph information.", EnumErrorCode.InternalLogicError)));
                else
                {
                    // Stores the read info as updateModel.CurrentUpdate before the display fields
                    // are set.
                    updateModel.CurrentUpdate = updateInfo;
                    CurrentFirmwareVersionText = updateInfo.SoftwareId;
                    CurrentTAVersionText = updateInfo.TypeApprovalRevision;
                    CurrentMapVersionText = updateInfo.MapId;
                    // Number and version are joined with no separator and the id follows a
                    // semicolon; for example number "A1", version "B2" and id "C3" give "A1B2;C3".
                    HardwareDetails = updateInfo.HardwareNumber + updateInfo.HardwareVersion + ";" + updateInfo.HardwareId;
                    SerialNumber = updateInfo.ECUSerialNumber;
                    CaliburnMicroExtensions.EA.Publish(new WizardContentBusyIndicatorMessage(false));
                }
            }
            catch (SyleliaException syleliaEx)
            {
                CaliburnMicroExtensions.EA.Publish(new ThreadingExceptionMessage(this, syleliaEx));
            }
            catch (Exception ex)
            {
                CaliburnMicroExtensions.EA.Publish(new ThreadingExceptionMessage(this,
                    new SyleliaException("Unknown error whilst attempting to determine tacho type", ex, EnumErrorCode.UnknownError, new SyleliaAppExtendedExceptionInfo())));
            }
        }

        /// <summary>
        /// Re-reads the device through the update model and writes the result into both models and
        /// the display fields. It has no try block, so any exception goes to its caller,
        /// DeploymentCompleted.
        /// </summary>
        private void GetUpdateInfoCAN()
        {
            updateInfo = updateModel.GetUpdateInfoCAN();
            model.UpdateInfo = updateInfo;
            CurrentFirmwareVersionText = updateInfo.SoftwareId;
            CurrentTAVersionText = updateInfo.TypeApprovalRevision;
            CurrentMapVersionText = updateInfo.MapId;
            // Fields are joined as number;id;version, so the example values above give "A1;C3;B2".
            HardwareDetails = updateInfo.HardwareNumber + ";" + updateInfo.HardwareId + ";" + updateInfo.HardwareVersion;
            SerialNumber = updateInfo.ECUSerialNumber;

            updateModel.CurrentUpdate = updateInfo;
        }

        /// <summary>
        /// The lookup runs synchronously inside the async method; its exceptions fault the returned
        /// task, which CheckForUpdate's continuation inspects.
        /// </summary>
        private async Task GetNewUpdateInfo()
        {
            if (cancellationToken.IsCancellationRequested)
                await Task.FromCanceled(cancellationToken.Token);
            (newUpdateInfo, rupId) = updateModel.GetNewUpdateInfo();
        }

        private void GotNewUpdateInfo()
        {
            // Only an exactly empty rupId counts as up to date. Any other value, null included,
            // shows the target versions with an arrow prefix ("-> " + SoftwareId) and enables the
            // update button.
            if (rupId != string.Empty)
            {
                NextFirmwareVersionText = "-> " + newUpdateInfo.SoftwareId;
                NextTAVersionText = "-> " + newUpdateInfo.TypeApprovalRevision;
                NextMapVersionText = "-> " + newUpdateInfo.MapId;
                InitiateUpdateEnabled = true;
            }
            else
            {
                StatusMessage = WPResources.UpToDate;
                StatusMessageVisible = Visibility.Visible;
            }

            // Clears the busy indicator in both branches.
            CaliburnMicroExtensions.EA.Publish(new WizardContentBusyIndicatorMessage(false));
        }

        /// <summary>
        /// Earlier results are cleared first, so stale target versions and messages are not shown
        /// while the lookup runs.
        /// </summary>
        public void CheckForUpdate()
        {
            CaliburnMicroExtensions.EA.Publish(new WizardContentBusyIndicatorMessage(true));
            NextFirmwareVersionText = string.Empty;
            NextTAVersionText = string.Empty;
            NextMapVersionText = string.Empty;
            InitiateUpdateEnabled = false;
            StatusMessageVisible = Visibility.Hidden;
            SuggestionMessageVisible = Visibility.Hidden;
            // ContinueWith runs after success and failure alike. The busy indicator is cleared
            // before the outcome is checked, and a faulted task's AggregateException is unwrapped
            // one level to reach the thrown exception.
            Task.Run( async () => { await GetNewUpdateInfo(); }).ContinueWith(prevTask => {
                CaliburnMicroExtensions.EA.Publish(new WizardContentBusyIndicatorMessage(false));

                if (prevTask.Exception != null && prevTask.Exception.InnerException != null)
                {
                    // A SoftCanceled error anywhere in the inner chain is shown as status and
                    // suggestion text on the page; any other error is published to the global
                    // error handler.
                    var softEx = GetSoftException(prevTask.Exception.InnerException);
                    if (softEx == null)
                        CaliburnMicroExtensions.EA.Publish(new ThreadingExceptionMessage(this, prevTask.Exception.InnerException));
                    else
                    {
                        StatusMessage = softEx.FriendlyDescription;
                        SuggestionMessage = softEx.SuggestedResolution;
                        StatusMessageVisible = Visibility.Visible;
                        SuggestionMessageVisible = Visibility.Visible;
                    }
                }
                else
                    GotNewUpdateInfo();
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Walks down the InnerException chain and returns the first SyleliaException with
        /// SoftCanceled. It returns null when the chain ends without one.
        /// </summary>
        private SyleliaException GetSoftException(Exception ex)
        {
            // "as" yields null for other exception types, which then fall through to the inner
            // exception; the recursion goes as deep as the chain is long.
            var softEx = ex as SyleliaException;
            if (softEx != null && softEx.ErrorCode == EnumErrorCode.SoftCanceled)
            {
                return softEx;
            }
            if (ex.InnerException != null)
            {
                return GetSoftException(ex.InnerException);
            }
            return null;
        }
        /// <summary>
        /// While an update runs, this trips the current token, hides the busy indicator and returns
        /// false without calling base.Cancel. Otherwise the base behaviour decides.
        /// </summary>
        public override bool Cancel()
        {
            if (updateModel.UpdateRunning)
            {
                cancellationTokenSource.Cancel();
                CaliburnMicroExtensions.EA.Publish(new WizardContentBusyIndicatorMessage(false));
                return false;
            }
            return base.Cancel();
        }
        #endregion
        #region Properties
        /// <summary>
        /// Each property below stores the value and calls NotifyOfPropertyChange on every set, even
        /// when the value is unchanged.
        /// </summary>
        public string CurrentFirmwareVersionText
        {
            get { return currentFirmwareVersionText; }
            set
            {
                currentFirmwareVersionText = value;
                NotifyOfPropertyChange(() => CurrentFirmwareVersionText);
            }
        }

        public string CurrentTAVersionText
        {
            get { return currentTAVersionText; }
            set
            {
                currentTAVersionText = value;
                NotifyOfPropertyChange(() => CurrentTAVersionText);
            }
        }

        public string CurrentMapVersionText
        {
            get { return currentMapVersionText; }
            set
            {
                currentMapVersionText = value;
                NotifyOfPropertyChange(() => CurrentMapVersionText);
            }
        }

        public string NextFirmwareVersionText
        {
            get { return nextFirmwareVersionText; }
            set
            {
                nextFirmwareVersionText = value;
                NotifyOfPropertyChange(() => NextFirmwareVersionText);
            }
        }

        public string NextTAVersionText
        {
            get { return nextTAVersionText; }
            set
            {
                nextTAVersionText = value;
                NotifyOfPropertyChange(() => NextTAVersionText);
            }
        }

        public string NextMapVersionText
        {
            get { return nextMapVersionText; }
            set
            {
                nextMapVersionText = value;
                NotifyOfPropertyChange(() => NextMapVersionText);
            }
        }

        public string HardwareDetails
        {
            get { return hardwareDetails; }
            set
            {
                hardwareDetails = value;
                NotifyOfPropertyChange(() => HardwareDetails);
            }
        }

        public string SerialNumber
        {
            get { return serialNumber; }
            set
            {
                serialNumber = value;
                NotifyOfPropertyChange(() => SerialNumber);
            }
        }

        public string StatusMessage
        {
            get { return statusMessage; }
            set
            {
                statusMessage = value;
                NotifyOfPropertyChange(() => StatusMessage);
            }
        }

        public Visibility StatusMessageVisible
        {
            get { return statusMessageVisible; }
            set 
            { 
                statusMessageVisible = value; 
                NotifyOfPropertyChange(() => StatusMessageVisible); 
            }
        }

        public string SuggestionMessage
        {
            get { return suggestionMessage; }
            set 
            { 
                suggestionMessage = value; 
                NotifyOfPropertyChange(() => SuggestionMessage); 
            }
        }

        public Visibility SuggestionMessageVisible
        {
            get { return suggestionMessageVisible; }
            set 
            { 
                suggestionMessageVisible = value;
                NotifyOfPropertyChange(() => SuggestionMessageVisible); 
            }
        }

        public bool DeployEnabled
        {
            get { return deployEnabled; }
            set 
            {
                deployEnabled = value;
                NotifyOfPropertyChange(() => DeployEnabled);
            }
        }

        public bool InitiateUpdateEnabled
        {
            get { return initiateUpdateEnabled; }
            set
            {
                initiateUpdateEnabled = value;
                NotifyOfPropertyChange(() => InitiateUpdateEnabled);
            }
        }
        #endregion
        #region Update Methods
        /// <summary>
        /// Maps the worker's UserState to busy-indicator text. UserState must be an UpgradeState or
        /// the cast throws, and states without a case leave the indicator as it was. Only uploading
        /// shows a percentage: 42 gives the upload text followed by " - 42%".
        /// </summary>
        public void ProgressChanged(object sender, ProgressChangedEventArgs args)
        {
            // Progress from a cancelled run is dropped, so it cannot reopen the busy indicator
            // that Cancel closed.
            if (cancellationTokenSource.IsCancellationRequested)
                return;

            var state = (UpgradeState) args.UserState;
            switch (state)
            {
                case UpgradeState.UploadingRup:
                    CaliburnMicroExtensions.EA.Publish(new WizardContentBusyIndicatorMessage(true, WPResources.UploadingFile + $" - {args.ProgressPercentage}%"));
                    break;
                case UpgradeState.Started:
                    CaliburnMicroExtensions.EA.Publish(new WizardContentBusyIndicatorMessage(true, WPResources.Starting));
                    break;
                case UpgradeState.Challenging:
                    CaliburnMicroExtensions.EA.Publish(new WizardContentBusyIndicatorMessage(true, WPResources.GettingChallenge));
                    break;
                case UpgradeState.DownloadingUpgrade:
                    CaliburnMicroExtensions.EA.Publish(new WizardContentBusyIndicatorMessage(true, WPResources.GettingUpgrade));
                    break;
                case UpgradeState.Verifying:
                    CaliburnMicroExtensions.EA.Publish(new WizardContentBusyIndicatorMessage(true, WPResources.VerifyingAndProgramming));
                    break;
                case UpgradeState.Deploying:
                    CaliburnMicroExtensions.EA.Publish(new WizardContentBusyIndicatorMessage(true, WPResources.Deploying));
                    break;
            }
        }

        public void Upgrade()
        {
            // A new source per run stops an earlier Cancel from silencing this run's callbacks.
            cancellationTokenSource = new CancellationTokenSource();
            CaliburnMicroExtensions.EA.Publish(new WizardContentBusyIndicatorMessage(true));
            StatusMessageVisible = Visibility.Hidden;
            SuggestionMessageVisible = Visibility.Hidden;
            updateModel.PerformVUUpdate(cancellationTokenSource.Token, ProgressChanged, UpdateTransferCompleted);
        }

        public void Verify()
        {
            cancellationTokenSource = new CancellationTokenSource();
            CaliburnMicroExtensions.EA.Publish(new WizardContentBusyIndicatorMessage(true));
            StatusMessageVisible = Visibility.Hidden;
            SuggestionMessageVisible = Visibility.Hidden;
            updateModel.VerifyVUUpdate(cancellationTokenSource.Token, ProgressChanged, VerificationCheckCompleted);
        }

        public void Deploy()
        {
            cancellationTokenSource = new CancellationTokenSource();
            CaliburnMicroExtensions.EA.Publish(new WizardContentBusyIndicatorMessage(true));
            // The deployed text is set now but stays hidden; DeploymentCompleted makes it visible
            // on success, and GetUpdateInfoCAN does not change StatusMessage.
            StatusMessage = WPResources.UpgradeDeployed;
            StatusMessageVisible = Visibility.Hidden;
            SuggestionMessageVisible = Visibility.Hidden;
            updateModel.DeployVUUpdate(cancellationTokenSource.Token, ProgressChanged, DeploymentCompleted);
        }

        /// <summary>
        /// On success the status asks the user to reinsert the card and press Deploy, and both
        /// Deploy and the update button end up enabled. A SoftCanceled error shows its text and
        /// disables Deploy; any other error only clears the busy indicator.
        /// </summary>
        private void UpdateTransferCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            if (cancellationTokenSource.IsCancellationRequested)
                return;
            CaliburnMicroExtensions.EA.Publish(new WizardContentBusyIndicatorMessage(false));
            if (args.Error == null)
            {
                StatusMessage = WPResources.VerificationSuccessful + ", " + WPResources.ReinsertCardAndPressDeploy;
                StatusMessageVisible = Visibility.Visible;
                InitiateUpdateEnabled = false;
                DeployEnabled = true;
                InitiateUpdateEnabled = true;
                return;
            }

            if (args.Error is SyleliaException ex && ex.ErrorCode == EnumErrorCode.SoftCanceled)
            {
                StatusMessage = ex.FriendlyDescription;
                SuggestionMessage = ex.SuggestedResolution;
                StatusMessageVisible = Visibility.Visible;
                SuggestionMessageVisible = Visibility.Visible;
                DeployEnabled = false;
                return;
            }
        }

        /// <summary>
        /// Same outcomes as UpdateTransferCompleted, except that the update button's state is left
        /// as it was.
        /// </summary>
        private void VerificationCheckCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            if (cancellationTokenSource.IsCancellationRequested)
                return;

            CaliburnMicroExtensions.EA.Publish(new WizardContentBusyIndicatorMessage(false));
            if (args.Error == null)
            {
                StatusMessage = WPResources.VerificationSuccessful + ", " + WPResources.ReinsertCardAndPressDeploy;
                StatusMessageVisible = Visibility.Visible;
                DeployEnabled = true;
                return;
            }

            if (args.Error is SyleliaException ex && ex.ErrorCode == EnumErrorCode.SoftCanceled)
            {
                StatusMessage = ex.FriendlyDescription;
                SuggestionMessage = ex.SuggestedResolution;
                StatusMessageVisible = Visibility.Visible;
                SuggestionMessageVisible = Visibility.Visible;
                DeployEnabled = false;
                return;
            }
        }

        /// <summary>
        /// The busy indicator is cleared at the end, after every branch, including errors that are
        /// not SoftCanceled. A cancelled run returns before that point because Cancel has already
        /// cleared it.
        /// </summary>
        private void DeploymentCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            if (cancellationTokenSource.IsCancellationRequested)
                return;
            if (args.Error == null)
            {
                // Re-reads the device so the current-version fields show what was just deployed,
                // then clears the target versions and disables both actions.
                GetUpdateInfoCAN();
                StatusMessageVisible = Visibility.Visible;
                NextFirmwareVersionText = string.Empty;
                NextMapVersionText = string.Empty;
                NextTAVersionText = string.Empty;
                InitiateUpdateEnabled = false;
                DeployEnabled = false;
            }
            else if (args.Error is SyleliaException ex && ex.ErrorCode == EnumErrorCode.SoftCanceled)
            {
                StatusMessage = ex.FriendlyDescription;
                SuggestionMessage = ex.SuggestedResolution;
                StatusMessageVisible = Visibility.Visible;
                SuggestionMessageVisible = Visibility.Visible;
                InitiateUpdateEnabled = false;
                DeployEnabled = false;
            }
            CaliburnMicroExtensions.EA.Publish(new WizardContentBusyIndicatorMessage(false));
        }
        #endregion
    }
}
