/*
 * Page that saves the active user configuration to the tacho on a BackgroundWorker and then moves
 * the wizard on by itself. Populate disables navigation and starts the worker. DoWork copies the
 * active user configuration's parameters into a field and passes them to the write model. On
 * success it sets the shared final-page model's message and success flag for the final page. The
 * completion handler then re-enables navigation, hides the busy indicator and publishes an
 * auto-advance, or rethrows a failure from the save.
 */
using Caliburn.Micro;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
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
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Messages;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.PL.ViewModels.Pages.MKIII
{
    public class SE5000WriteParametersViewModel : PageViewModel, ISE5000WriteParametersViewModel
    {
        /// <summary>
        /// Holds the parameters of the latest save; it is cleared before each save fills it.
        /// </summary>
        private List<ISE5000ConfigurationParameter> configParams = new List<ISE5000ConfigurationParameter>();

        /// <summary>
        /// Built in the constructor with the save handlers attached, and rebuilt by RunSaveBgThread
        /// only if the field is null.
        /// </summary>
        public BackgroundWorker bgThreadSave;

        private ISE5000WriteUserConfigurationModel writeUgcModel;
        private ISE5000ActiveUserConfigModel activeUserConfigModel;
        private ISE5000FinalPageModel finalPageModel;

        /// <summary>
        /// Culture of the thread that builds the view-model, applied to the worker thread before
        /// the save.
        /// </summary>
        protected readonly CultureInfo ci = Thread.CurrentThread.CurrentCulture;

        public SE5000WriteParametersViewModel(
            ISE5000WriteUserConfigurationModel writeUgcModel,
            ISE5000FinalPageModel finalPageModel,
            ISE5000ActiveUserConfigModel activeUserConfigModel)
        {
            // All three models are required; a null one throws ArgumentNullException.
            this.writeUgcModel = writeUgcModel ?? throw new ArgumentNullException(nameof(writeUgcModel));
            this.activeUserConfigModel = activeUserConfigModel ?? throw new ArgumentNullException(nameof(activeUserConfigModel));
            this.finalPageModel = finalPageModel ?? throw new ArgumentNullException(nameof(finalPageModel));

            bgThreadSave = ConfigureThread(bgThreadSave, SaveBgThreadDoWork, SaveBgThreadCompleted);
        }

        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            // Shows the wizard's busy indicator for the whole save; only the completion handler
            // hides it again.
            EA.Publish(new WizardContentBusyIndicatorMessage(true, "Writing parameters"));
            CanNext = false;
            return base.OnActivateAsync(cancellationToken);
        }

        public override void Populate()
        {
            // Disables forward and back navigation before starting the save; RunThread then
            // disables Cancel as well.
            this.CanNext = false;
            CanPrevious = false;
            RunSaveBgThread();
        }

        public void RunSaveBgThread()
        {
            if (bgThreadSave == null)
            {
                bgThreadSave =
                    ConfigureThread(bgThreadSave, SaveBgThreadDoWork, SaveBgThreadCompleted);
            }
            RunThread(bgThreadSave);
        }

        /// <summary>
        /// Marks the page busy before the null check, so navigation stays disabled if it throws. A
        /// worker that is still running only receives a cancellation request and is not started
        /// again.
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
        /// Handlers are added on each call, but the callers here pass only a null worker, so each
        /// handler is attached once.
        /// </summary>
        private BackgroundWorker ConfigureThread(BackgroundWorker worker, DoWorkEventHandler doWork, RunWorkerCompletedEventHandler workCompleted)
        {
            if (worker == null)
            {
                worker = new BackgroundWorker();
            }

            worker.WorkerSupportsCancellation = true;
            worker.DoWork += doWork;
            worker.RunWorkerCompleted += workCompleted;
            return worker;
        }

        protected virtual void SaveBgThreadDoWork(object sender, DoWorkEventArgs e)
        {
            Thread.CurrentThread.CurrentUICulture = ci;
            Thread.CurrentThread.CurrentCulture = ci;
            // Cancellation is checked once, before the save; once SaveAllConfigurationParameters
            // has started, it runs to its end.
            if (bgThreadSave.CancellationPending)
            {
                e.Cancel = true;
            }
            else
            {
                var parameters =activeUserConfigModel.UserConfig.GetParameters();
                // Without the Clear, a repeated save would pass the earlier parameters to the
                // write model again along with the new ones.
                configParams.Clear();
                configParams.AddRange(parameters);
                writeUgcModel.SaveAllConfigurationParameters(configParams);
                // The final page's message and success flag are set only after the save returns.
                // If the save throws, both stay as they were and the error reaches the completion
                // handler. A null resource string becomes an empty message.
                finalPageModel.Message = WPResources.ParamsSuccessfullySentToTacho??"";
                finalPageModel.IsSuccess = true;
            }
        }

        /// <summary>
        /// Re-enables navigation first. An error from the save is thrown again here, so the worker
        /// is not disposed and no busy-indicator or auto-advance message goes out.
        /// </summary>
        protected virtual void SaveBgThreadCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SetUIBusy(false);
            if (e.Error != null)
            {
                throw e.Error;
            }

            BackgroundWorker bw = sender as BackgroundWorker;
            DisposeThread(bw);

            EA.Publish(new WizardContentBusyIndicatorMessage(false));
            EA.Publish(new AutoAdvanceWizardMessage());
        }

        private void SetUIBusy(bool isBusy)
        {
            CanNext = !isBusy;
            CanPrevious = !isBusy;
            CanCancel = !isBusy;
        }

        /// <summary>
        /// A null worker is ignored; a running one is asked to cancel before it is disposed.
        /// </summary>
        protected void DisposeThread(BackgroundWorker workerThread)
        {
            if (workerThread == null) return;

            if (workerThread.IsBusy)
            {
                workerThread.CancelAsync();
            }
            workerThread.Dispose();
            workerThread = null;
        }
    }
}
