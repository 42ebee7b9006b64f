/*
 * Extends the read/modify page with retries when the background load or the individual save fails.
 * Each completion handler counts errors in its own counter. Below THREAD_RETRY_LIMIT it resets the
 * comms status, disposes the finished worker and starts a new one. At the limit it clears the
 * counter and hands the error to the base handler. A successful run stops comms through
 * CloseComms, clears the counter and then defers to the base. The save worker keeps the list it
 * sent in currentParameters, so a retry sends the same list again.
 */
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class ReadModify2400ViewModel : ReadModifyViewModel
    {
        /// <summary>
        /// With a limit of 3, a run that keeps failing is started three times in all: errors one
        /// and two each trigger a retry, and the third goes to the base handler.
        /// </summary>
        private const int THREAD_RETRY_LIMIT = 3;
        private int loadThreadRetryCount = 0;
        private int saveThreadRetryCount = 0;
        /// <summary>
        /// Holds the list given to the last save attempt, so a retry can restore readModifyParams
        /// from it.
        /// </summary>
        private List<ReadModify> currentParameters = new List<ReadModify>();

        public ReadModify2400ViewModel(IReadModifyModel model, IPageViewContext pageViewContext, ITachoDataProvider tachoType) : base(model, pageViewContext, tachoType)
        {
        }

        /// <summary>
        /// Overridden to add a retry on load error functionality.
        /// </summary>
        protected override void LoadBgThreadCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                loadThreadRetryCount++;
                if (loadThreadRetryCount < THREAD_RETRY_LIMIT)
                {
                    // The comms status is reset and the old worker disposed before a new load
                    // worker starts.
                    this.model.ResetCommsStatus();
                    DisposeThread(sender as BackgroundWorker);
                    RunLoadBgThread();
                }
                else
                {
                    this.loadThreadRetryCount = 0;
                    base.LoadBgThreadCompleted(sender, e);
                }
            }
            else
            {
                // On success comms are stopped first, then the counter is cleared so that a later
                // failure gets the full number of retries again.
                this.CloseComms();
                this.loadThreadRetryCount = 0;
                base.LoadBgThreadCompleted(sender, e);
            }
        }

        protected override void SaveIndividualBgThreadDoWork(object sender, DoWorkEventArgs e)
        {
            // The worker thread takes the page's culture ci, so any culture-dependent formatting
            // during the save uses ci and not the thread's default.
            Thread.CurrentThread.CurrentUICulture = ci;
            Thread.CurrentThread.CurrentCulture = ci;

            // saveInProgress is cleared first and set only after cancellation has been ruled out,
            // so a cancelled run leaves it false.
            saveInProgress = false;

            if (bgThreadSaveIndividual.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            saveInProgress = true;

            try
            {
                currentParameters = readModifyParams;
                bool returnValue = model.SaveReadModifyParams(currentParameters);

                // When the save returns false, the parameters are read back through the model and
                // become both the page's list and the list a retry would send.
                if (!returnValue)
                {
                    readModifyParams = model.GetReadModifyParams();
                    currentParameters = readModifyParams;
                }

            }
            catch (SyleliaException sre)
            {
                // Errors other than a no-value read stop the comms resources first. Rethrowing
                // with throw keeps the stack, and the exception reaches the completed handler as
                // e.Error, where it drives the retry.
                if (sre.ErrorCode == EnumErrorCode.Error_NoValueRead)
                {
                    if (saveThreadRetryCount == THREAD_RETRY_LIMIT)
                    {
                        saveThreadRetryCount = 0;
                    }
                }
                else
                {
                    model.StopCommsResourcesWithoutDispose();
                }

                throw;
            }
        }

        protected override void SaveIndividualBgThreadCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                saveThreadRetryCount++;
                if (saveThreadRetryCount < THREAD_RETRY_LIMIT)
                {
                    this.model.ResetCommsStatus();
                    DisposeThread(sender as BackgroundWorker);
                    // Restores the list sent by the failed attempt before restarting, so the retry
                    // saves the same values.
                    this.readModifyParams = currentParameters;
                    RunSaveIndividualBgThread();
                }
                else
                {
                    // At the limit the kept list is dropped and the error passes to the base
                    // handler.
                    currentParameters = new List<ReadModify>();
                    this.saveThreadRetryCount = 0;
                    base.SaveIndividualBgThreadCompleted(sender, e);
                }
            }
            else
            {
                this.saveThreadRetryCount = 0;
                this.CloseComms();
                base.SaveIndividualBgThreadCompleted(sender, e);
            }
        }        

        /// <summary>
        /// Stopping comms can throw a communication exception. It is logged and the comms status is
        /// reset instead, so the calling completion handler still goes on to its base call.
        /// </summary>
        private void CloseComms()
        {
            try
            {
                this.model.StopCommsResourcesWithoutDispose();
            }
            catch (SyleliaCommunicationException ex)
            {
                Trace.WriteLine("[ReadModify2400ViewModel][CloseComms] SreEx --- " + ex.Message);
                this.model.ResetCommsStatus();
                return;
            }
        }
    }
}
