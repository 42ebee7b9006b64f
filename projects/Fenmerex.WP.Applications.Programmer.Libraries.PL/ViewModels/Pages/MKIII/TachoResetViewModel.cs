/*
 * Shows a page that resets the connected tachograph on a BackgroundWorker and then steps back to
 * the previous wizard page. The constructor reads the tachograph type and wires the worker's
 * handlers. Populate starts the worker when the type is one of two supported models; for any other
 * type it shows an invalid-type message and hides the wait indicator. DoWork calls the reset model
 * and publishes any exception as a message. WorkerCompleted disposes the worker, enables Previous
 * and asks the wizard to go back.
 */
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using WizardLib = Fenmerex.WP.Resources.Properties;
using HomeButtonAction = Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums.EnumHomeButtonAction;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class TachoResetViewModel : PageViewModel, ITachoResetViewModel
    {
        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                NotifyOfPropertyChange(()=> Message);
            }
        }

        /// <summary>
        /// Starts Visible so the wait indicator shows while the reset runs; only the invalid-type
        /// path hides it.
        /// </summary>
        public Visibility ShowWait
        {
            get { return _showWait; }
            set
            {
                _showWait = value;
                NotifyOfPropertyChange(()=> ShowWait);
            }
        }
        

        private string _message = string.Empty;
        private Visibility _showWait = Visibility.Visible;
        /// <summary>
        /// Worked out once in the constructor; Populate uses it to choose between running the reset
        /// and showing the invalid message.
        /// </summary>
        private bool _validTacho;

        /// <summary>
        /// The page is never left forward; it ends through the automatic step back in
        /// WorkerCompleted.
        /// </summary>
        public override bool CanNext => false;

        private BackgroundWorker _resetTachoThread = null;

        private ITachoType _currentTacho;
        private ITachoResetModel _model;
        private ITachoConnectModel _tachoModel;

        public TachoResetViewModel(ITachoResetModel model, ITachoConnectModel tachoModel)
        {
            if (model == null) throw new SyleliaException("ITachoResetModel is NULL", new ArgumentNullException(), EnumErrorCode.SreUnknownError);
            if (tachoModel == null) throw new SyleliaException("ITachoConnectModel is NULL", new ArgumentNullException(), EnumErrorCode.SreUnknownError);
            _model = model;
            _tachoModel = tachoModel;
            _currentTacho = _tachoModel.GetTachoTypeFromDB();
            // Only two tachograph models count as valid for a reset.
            _validTacho = _currentTacho.TachoId == EnumSupportedTachographModel.Continental || 
                          _currentTacho.TachoId == EnumSupportedTachographModel.TN9900GB;
            Description = WizardLib.WPResources.ResetTacho;
            ConfigureResetTachoThread();
        }

        public override void Populate()
        {
            EA.Publish(new WizardContentBusyIndicatorMessage(false));
            
            if (_validTacho)
            {
                Message = WizardLib.WPResources.ResetTacho;
                RunResetTachoThread();
            }
            else
            {
                Message = WizardLib.WPResources.WPInvalid + WizardLib.WPResources.TACHOTYPE;
                ShowWait = Visibility.Hidden;
            }

            OnActivateAsync(new CancellationToken());
        }

        #region Thread for check operations Settings
        /// <summary>
        /// Configures settings to before the thread runs
        /// </summary>
        private void ConfigureResetTachoThread()
        {
            // The worker is created only once, but the handlers are added on every call, so the
            // constructor's single call wires them once.
            if (_resetTachoThread == null)
                _resetTachoThread = new BackgroundWorker();

            _resetTachoThread.WorkerSupportsCancellation = true;
            _resetTachoThread.DoWork += DoWork;
            _resetTachoThread.RunWorkerCompleted += WorkerCompleted;
        }
        /// <summary>
        /// Runs or stops thread
        /// </summary>
        private void RunResetTachoThread()
        {
            // A busy worker gets a cancel request instead of a second run. DoWork checks for
            // cancellation only on entry, so a request that arrives after the reset has started
            // does not stop it.
            if (_resetTachoThread == null)
                ConfigureResetTachoThread();
            else
            {
                if (_resetTachoThread.IsBusy)
                    _resetTachoThread.CancelAsync();
                else
                    _resetTachoThread.RunWorkerAsync();
            }
        }
        /// <summary>
        /// Do work event handler
        /// Resets the tachograph
        /// </summary>
        private void DoWork(object sender, DoWorkEventArgs e)
        {
            if (_resetTachoThread.CancellationPending)
            {
                e.Cancel = true;
                return;
            }
            try
            {             
                _model.ResetTacho();
            }
            catch (Exception ex)
            {
                // The exception is published rather than rethrown, so the worker still finishes
                // and WorkerCompleted takes the step-back path.
                EA.Publish(new ThreadingExceptionMessage(this, ex));
            }
        }
        /// <summary>
        /// Event handler for when the thread completes
        /// </summary>
        private void WorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // On error the worker is disposed before the error is rethrown on the completion
            // handler.
            if (e.Error != null) // The thread has completed with exceptions
            {
                var bw = sender as BackgroundWorker;
                DisposeThread(bw);
                throw e.Error;                
            }

            var worker = sender as BackgroundWorker;
            DisposeThread(worker);
            CanPrevious = true;
            // Enabling Previous first lets the published message take the wizard back one page.
            EA.Publish(new AutoPreviousWizardMessage());
        }
        /// <summary>
        /// Stops the BackgroundWorker
        /// </summary>
        /// <param name="workerThread">The worker thread</param>
        private void DisposeThread(BackgroundWorker workerThread)
        {
            if (workerThread.IsBusy)
                workerThread.CancelAsync();
            workerThread.Dispose();
        }
        #endregion
    }
}
