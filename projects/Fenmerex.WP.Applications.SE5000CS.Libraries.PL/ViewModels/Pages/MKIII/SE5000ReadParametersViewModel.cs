/*
 * Page that reads every configuration parameter from the model on a BackgroundWorker and then
 * moves the wizard on by itself. Activation shows the busy indicator with a reading message, and
 * Populate disables navigation and starts the worker. The completion handler re-enables
 * navigation, hides the indicator and publishes an auto-advance. The list that was read is held in
 * a field and published to other pages only when this page is deactivated.
 */
using Caliburn.Micro;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.SE5000CS.Libraries.PL.Messages;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.PL.ViewModels.Pages.MKIII
{
    public class SE5000ReadParametersViewModel : PageViewModel, ISE5000ReadParametersViewModel
    {
        #region Attributes

        /// <summary>
        /// Created in the constructor with its DoWork and completion handlers attached;
        /// RunLoadBgThread recreates it only if the field is null.
        /// </summary>
        public BackgroundWorker _bgThreadLoad;
        private bool _isPageLoading;
        private ISE5000CreateNewConfigurationModel _model;
        /// <summary>
        /// Stays null until a load finishes in DoWork, and the deactivation check relies on that.
        /// </summary>
        private List<ISE5000ConfigurationParameter> _configParams;

        /// <summary>
        /// Captured from the thread that builds the view-model, then copied onto the worker thread
        /// so the model runs under the same culture.
        /// </summary>
        protected readonly CultureInfo _ci = Thread.CurrentThread.CurrentCulture;

        #endregion

        #region Constructors

        public SE5000ReadParametersViewModel(ISE5000CreateNewConfigurationModel model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
            Description = WPResources.CreateNewUserConfig;
            _bgThreadLoad = ConfigureThread(_bgThreadLoad, LoadBgThreadDoWork, LoadBgThreadCompleted);
        }

        #endregion

        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            // A null resource string is replaced by an empty string before it goes into the busy
            // message.
            EA.Publish(new WizardContentBusyIndicatorMessage(true, WPResources.ReadingParameters ?? ""));
            CanNext = false;
            return base.OnActivateAsync(cancellationToken);
        }

        // Page overrides
        public override void Populate()
        {
            // Navigation is disabled here, and RunThread's SetUIBusy also disables Cancel until
            // the load completes.
            this.CanNext = false;
            this.CanPrevious = false;
            RunLoadBgThread();
        }

        // Background threads
        public void RunLoadBgThread()
        {
            if (_bgThreadLoad == null)
                _bgThreadLoad =
                    ConfigureThread(_bgThreadLoad, LoadBgThreadDoWork, LoadBgThreadCompleted);
            RunThread(_bgThreadLoad);
        }

        /// <summary>
        /// Marks the page busy before anything else, so navigation stays disabled even when a null
        /// worker throws. A busy worker only gets a cancellation request and is not restarted.
        /// </summary>
        private void RunThread(BackgroundWorker worker)
        {
            SetUIBusy(true);
            if (worker == null)
            {
                throw new Common.XCut.SyleliaExceptions.SyleliaException("Count not load data on background thread",
                    Common.XCut.Enum.EnumErrorCode.NullArgumentValue,
                    new Common.XCut.SyleliaExceptions.SyleliaAppExtendedExceptionInfo()
                    {
                        SupportingData = "Background worker is null"
                    });
            }

            if (worker.IsBusy)
            {
                worker.CancelAsync();
            }
            else
            {
                worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Creates a worker only when the one passed in is null. Handlers are added on every call,
        /// but the callers here pass only a null worker, so each handler is attached once.
        /// </summary>
        private BackgroundWorker ConfigureThread(BackgroundWorker worker, DoWorkEventHandler doWork, RunWorkerCompletedEventHandler workCompleted)
        {
            if (worker == null)
                worker = new BackgroundWorker();

            worker.WorkerSupportsCancellation = true;
            worker.DoWork += doWork;
            worker.RunWorkerCompleted += workCompleted;
            return worker;
        }

        protected virtual void LoadBgThreadDoWork(object sender, DoWorkEventArgs e)
        {
            // Worker threads do not take on the constructing thread's culture, so both culture
            // settings are set to the captured CurrentCulture before the model runs.
            Thread.CurrentThread.CurrentUICulture = _ci;
            Thread.CurrentThread.CurrentCulture = _ci;
            // Cancellation is checked only once, before the read starts; a read already in
            // progress runs to its end.
            if (_bgThreadLoad.CancellationPending)
            {
                e.Cancel = true;
            }
            else
            {
                _configParams = _model.GetAllConfigurationParameters();
            }
        }

        /// <summary>
        /// Runs after DoWork ends, and re-enables navigation first. An exception from the model
        /// arrives as e.Error and is thrown again here; in that case the worker is not disposed and
        /// neither message is published.
        /// </summary>
        protected virtual void LoadBgThreadCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SetUIBusy(false);
            if (e.Error != null)
                throw e.Error;

            BackgroundWorker bw = sender as BackgroundWorker;
            DisposeThread(bw);


            EA.Publish(new WizardContentBusyIndicatorMessage(false));
            EA.Publish(new AutoAdvanceWizardMessage());
        }

        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            // The parameters go out on deactivation only once a read has produced them.
            if (_configParams != null)
                EA.Publish(new SE5000ConfigurationParameterMessage(_configParams));
            return base.OnDeactivateAsync(close, cancellationToken);
        }

        private void SetUIBusy(bool isBusy)
        {
            _isPageLoading = isBusy;
            CanNext = !isBusy;
            CanPrevious = !isBusy;
            CanCancel = !isBusy;
        }
        /// <summary>
        /// A null worker is ignored; a running one is asked to cancel before it is disposed.
        /// </summary>
        protected void DisposeThread(BackgroundWorker workerThread)
        {
            if (workerThread == null)
                return;

            if (workerThread.IsBusy)
            {
                workerThread.CancelAsync();
            }
            workerThread.Dispose();
            workerThread = null;
        }
    }
}
