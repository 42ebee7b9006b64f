/*
 * Detects the connected tachograph on a BackgroundWorker, checks its model against the first
 * command-line argument, and stores it on the shared model before auto-advancing the wizard.
 * Activation resets the connect model, creates a fresh cancellation source and starts the worker.
 * DoWork asks the connect model for the tacho type using that source. WorkerCompleted then
 * restarts the run, closes comms after a cancel, or validates the result. Deactivation cancels the
 * source and disposes the worker. Once a tacho has been accepted, a later activation closes the
 * wizard instead of detecting again.
 */
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SE5000CS.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Themes;
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.PL.ViewModels.Pages.MKIII
{
    public class TachoSelectViewModel : PageViewModel, ITachoSelectViewModel
    {

        #region Variables

        #region Private
        /// <summary>
        /// Set only after IsTachoValid accepts a tacho; from then on OnActivateAsync publishes
        /// CloseWizardMessage instead of starting detection.
        /// </summary>
        private bool tachoDetermined;
        private ImageSource adImage = null;
        private bool isLoading = false;
        private ITachographInformation currentTacho;
        /// <summary>
        /// Created and wired in the constructor; RunDetermineTachoTypeThread configures a new one
        /// only when the field is null.
        /// </summary>
        private BackgroundWorker determineTachoType;
        /// <summary>
        /// Set when an activation finds the worker still busy; WorkerCompleted reads and clears it,
        /// then starts a fresh run unless cancellation was requested.
        /// </summary>
        private bool restartDetermineTachoType;
        /// <summary>
        /// One source per activation, created before the worker starts because DoWork reads this
        /// field; cancelled on deactivation so WorkerCompleted can tell leaving the page from a
        /// normal finish.
        /// </summary>
        private CancellationTokenSource cancellationToken;
        private readonly ITachoConnectModel connectModel;
        private readonly ISE5000CSModel model;
        #endregion

        #endregion

        #region Properties
        public ImageSource AdImage
        {
            get => adImage;
            set
            {
                adImage = value;
                NotifyOfPropertyChange(() => AdImage);
            }
        }

        /// <summary>
        /// Also raises ShowOptions and ShowImage because both are computed from isLoading: true
        /// shows the loading image and collapses the options, false does the reverse.
        /// </summary>
        public bool IsLoading
        {
            get => isLoading;
            set
            {
                isLoading = value;
                NotifyOfPropertyChange(() => IsLoading);
                NotifyOfPropertyChange(() => ShowOptions);
                NotifyOfPropertyChange(() => ShowImage);
            }
        }

        public Visibility ShowOptions
        {
            get => isLoading ? Visibility.Collapsed : Visibility.Visible;
            set
            {
                NotifyOfPropertyChange(() => ShowOptions);
                NotifyOfPropertyChange(() => ShowImage);
            }
        }

        public Visibility ShowImage
        {
            get => isLoading ? Visibility.Visible : Visibility.Collapsed;
            // The value is ignored; the setter only re-raises both notifications.
            set
            {
                NotifyOfPropertyChange(() => ShowOptions);
                NotifyOfPropertyChange(() => ShowImage);
            }
        }

        #endregion

        #region Constructor

        public TachoSelectViewModel(ISE5000CSModel model, ITachoConnectModel connectModel)
        {
            this.model = model ?? throw new SyleliaException("model is NULL", new ArgumentNullException(), EnumErrorCode.Unspecified);
            this.connectModel = connectModel ?? throw new SyleliaException("connectModel is NULL", new ArgumentNullException(), EnumErrorCode.Unspecified);
            Description = WPResources.TachographSelection;
            // Next stays disabled until WorkerCompleted accepts a valid tacho.
            CanNext = false;
            // Each call of ConfigureDetermineTachoType adds another pair of handlers, so the
            // worker is wired once here.
            ConfigureBackgroundWorkers();
        }

        #endregion

        #region Methods

        public override void Populate()
        {
            HomeButtonAction = EnumHomeButtonAction.Active;
            // The "as" cast leaves AdImage null when the lookup returns nothing usable as an
            // ImageSource.
            AdImage = SharedResources.TryFindResource("T10smart2", "/Images/T10/T10", "Fenmerex.WP.Themes") as ImageSource;
        }

        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            if (tachoDetermined)
            {
                EA.Publish(new CloseWizardMessage());
            }
            else
            {
                // Clears any previous detection and creates the new source before the worker
                // starts, so DoWork sees this activation's source.
                connectModel.ResetTachoType();
                this.cancellationToken = new CancellationTokenSource();
                CanNext = false;
                RunDetermineTachoTypeThread();
                return base.OnActivateAsync(cancellationToken);
            }

            return Task.CompletedTask;
        }

        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            // Cancels the source created on the last activation, unless it is already cancelled.
            if (!this.cancellationToken.IsCancellationRequested)
            {
                this.cancellationToken.Cancel();
            }

            // DisposeThread requests cancellation first if the worker is still running, then
            // disposes it.
            DisposeThread(determineTachoType);
            return base.OnDeactivateAsync(close, cancellationToken);
        }
        public void ConfigureBackgroundWorkers()
        {
            ConfigureDetermineTachoType();
        }
        private void ConfigureDetermineTachoType()
        {
            if (determineTachoType == null) { determineTachoType = new BackgroundWorker(); }
            determineTachoType.WorkerSupportsCancellation = true;
            determineTachoType.DoWork += new DoWorkEventHandler(DoWork);
            determineTachoType.RunWorkerCompleted += new RunWorkerCompletedEventHandler(WorkerCompleted);
        }

        private void RunDetermineTachoTypeThread()
        {
            if (determineTachoType == null) { ConfigureDetermineTachoType(); }
            // While a run is still busy, a new activation requests a cancel and the fresh run
            // starts once the old run has completed.
            if (determineTachoType.IsBusy)
            {
                restartDetermineTachoType = true;
                determineTachoType.CancelAsync();
            }
            else
            {
                // Shows the loading image before the run starts; WorkerCompleted sets it back to
                // false only on success.
                IsLoading = true;
                determineTachoType.RunWorkerAsync();
            }
        }

        private void DoWork(object sender, DoWorkEventArgs e)
        {
            // A cancel requested before the work begins skips detection and marks the result as
            // cancelled.
            if (determineTachoType.CancellationPending) { e.Cancel = true; }
            else
            {
                try
                {
                    // The result goes into a field for WorkerCompleted; exceptions are published
                    // here, so they do not reach e.Error and currentTacho keeps whatever it held
                    // before.
                    currentTacho = connectModel.DetermineTachoType(cancellationToken);
                }
                catch (Exception ex)
                {
                    EA.Publish(new ThreadingExceptionMessage(this, new SyleliaException("Unknown error whilst attempting to determine tacho type", ex, EnumErrorCode.Unspecified)));
                }
            }
        }

        /// <summary>
        /// Runs when the worker finishes and picks one case in order: a pending restart without
        /// cancellation, a cancelled source, or a normal finish that is validated.
        /// </summary>
        private void WorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The flag is read and cleared first, so each request from RunDetermineTachoTypeThread
            // causes at most one restart.
            var restart = restartDetermineTachoType;
            restartDetermineTachoType = false;
            if (restart && !cancellationToken.IsCancellationRequested)
            {
                // Comms are closed and the type reset so the new run starts detection from a fresh
                // connection state.
                connectModel.CloseComms();
                connectModel.ResetTachoType();
                currentTacho = null;
                IsLoading = true;
                (sender as BackgroundWorker).RunWorkerAsync();
            }
            else if (cancellationToken.IsCancellationRequested)
            {
                // The page was left, so only the connection is closed and nothing is published.
                connectModel.CloseComms();
            }
            else
            {
                if (e.Error != null)
                {
                    cancellationToken.Dispose();
                    var work = sender as BackgroundWorker;
                    DisposeThread(work);
                    throw e.Error;
                }
                else
                {
                    var worker = sender as BackgroundWorker;
                    DisposeThread(worker);
                    // A null result, for example after DoWork caught an exception, is reported as
                    // a threading error and the page stays in its loading state.
                    if (currentTacho != null)
                    {
                        // IsTachoValid either returns true or throws, so the exception leaves this
                        // completion handler.
                        if (IsTachoValid())
                        {
                            // Stores the tacho for later pages such as vehicle selection, marks
                            // the page done, hides the busy indicator and advances the wizard.
                            model.CurrentTacho = currentTacho;
                            tachoDetermined = true;
                            CanNext = true;
                            IsLoading = false;
                            EA.Publish(new WizardContentBusyIndicatorMessage(false, null));
                            EA.Publish(new AutoAdvanceWizardMessage());
                        }
                    }
                    else
                    {
                        //Threading Error Message
                        EA.Publish(new ThreadingExceptionMessage(this, new SyleliaException("_currentTacho is null")));
                    }
                }
            }
        }

        /// <summary>
        /// Requests cancellation of a running worker before disposing it.
        /// </summary>
        private void DisposeThread(BackgroundWorker workerThread)
        {
            if (workerThread.IsBusy) workerThread.CancelAsync();
            workerThread.Dispose();
        }

        /// <summary>
        /// Compares the detected model with the first command-line argument (GetCommandLineArgs
        /// puts the program path at index 0). SE5000, T10Motion and SE5000ES need "SE5000"; the
        /// three 1381 models need "1381"; any other model throws with its type attached. For SE5000
        /// and T10Motion the normalised software version is also checked: "6.5" throws, "7.2"
        /// passes.
        /// </summary>
        private bool IsTachoValid()
        {
            if (currentTacho.TachoId == EnumSupportedTachographModel.SE5000 || currentTacho.TachoId == EnumSupportedTachographModel.T10Motion)
            {
                var arguments = System.Environment.GetCommandLineArgs();
                if (!arguments[1].Equals("SE5000"))
                {
                    throw new SyleliaException("SE5000 not valid - use SE5000CS icon", EnumErrorCode.LaunchedWrongApplication);
                }
                else if (Double.Parse(currentTacho.NormalisedSwVersion, System.Globalization.CultureInfo.InvariantCulture) < 4.0)
                {
                    
                }
                else if (Double.Parse(currentTacho.NormalisedSwVersion, System.Globalization.CultureInfo.InvariantCulture) < 7.0)
                {
                    throw new SyleliaException("Rev < 7.0 SE5000 Tachograph Detected", EnumErrorCode.LaunchedWrongApplication, new SyleliaAppExtendedExceptionInfo
                    {
                        SupportingData = "Version = " + currentTacho.NormalisedSwVersion
                    });
                }
            }
            else if (currentTacho.TachoId == EnumSupportedTachographModel.SE5000ES)
            {
                var arguments = System.Environment.GetCommandLineArgs();
                if (!arguments[1].Equals("SE5000"))
                {
                    throw new SyleliaException("SE5000 not valid - use SE5000CS icon", EnumErrorCode.LaunchedWrongApplication);
                }
            }
            else if (currentTacho.TachoId == EnumSupportedTachographModel.Quarirex1381 || currentTacho.TachoId == EnumSupportedTachographModel.DTCO1381 || currentTacho.TachoId == EnumSupportedTachographModel.SE1381)
            {                
                var arguments = System.Environment.GetCommandLineArgs();
                if (!arguments[1].Equals("1381"))
                {
                    throw new SyleliaException("1381 not valid - use 1381CS icon", EnumErrorCode.LaunchedWrongApplication);
                }                
            }
            else
            {
                throw new SyleliaException("Invalid tachograph detected", EnumErrorCode.LaunchedWrongApplication, new SyleliaAppExtendedExceptionInfo
                {
                    TachoType = currentTacho.TachoId
                });
            }
            return true;
        }
        /// <summary>
        /// The EULA and registration checks run before the base load; registration is only enforced
        /// for standard users.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            if (!EULAValidation.AllowApplicationStart())
            {
                throw new SyleliaException("EULA validation failed", EnumErrorCode.EULA_NotAccepted);
            }

            if (RegistrationValidation.IsStandardUser() && !RegistrationValidation.IsRegistered())
            {
                throw new SyleliaException("Device Registration not completed", EnumErrorCode.RegistrationNotCompleted);
            }
            base.OnViewLoaded(view);
        }

        #endregion
    }
}
