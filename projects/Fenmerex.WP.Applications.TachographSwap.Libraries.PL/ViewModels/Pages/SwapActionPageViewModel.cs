/*
 * Reads parameters from the connected tachograph on a background task. On success it advances the
 * wizard to the next page. Read captures the caller's culture, disables itself and shows the busy
 * indicator. It then runs DoRead on a worker thread with that culture so that texts produced
 * during the read match the UI language. A successful read enables Next and publishes an
 * auto-advance message. A failed one hides the indicator and re-enables Read. Send publishes a
 * message that starts the chained wizard writing stored data to the tachograph.
 */
namespace Fenmerex.WP.Applications.TachographSwap.Libraries.PL.ViewModels.Pages
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using BL.Interfaces;
    using Common.Attributes;
    using Messages;
    using Common.XCut.Messages;
    using Frameworks.WizardFramework.Libraries.Messages;
    using Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
    using Resources.Properties;
    using Common.Helpers.CaliburnMicroExtensions;

    public class SwapActionPageViewModel : PageViewModel
    {
        private readonly ITachoSwapModel model;
        private bool canRead;
        private Visibility readActionWaitIndicatorVisibility;
        /// <summary>
        /// Written on the worker thread in DoRead and reset in BeforeRead on the calling thread, so
        /// it is marked volatile.
        /// </summary>
        private volatile bool readSucceeded;

        public SwapActionPageViewModel(ITachoSwapModel model)
        {
            this.model = model;
            // The shared model is reset before ConnectedTachoName is read for the instructions.
            this.model.Reset();
            Description = WPResources.TachoSwap;
            CanCancel = true;
            CanPrevious = true;
            // Next stays disabled until AfterRead enables it after a successful read.
            CanNext = false;
            CanFinish = true;

            Instructions = string.Format(WPResources.YouAreConnectedToAnTachographReadData, model.ConnectedTachoName);
        }

        public string Instructions { get; set; }

        public bool CanRead
        {
            get => canRead;
            set
            {
                canRead = value;
                NotifyOfPropertyChange(() => CanRead);
            }
        }

        public Visibility ReadActionWaitIndicatorVisibility
        {
            get => readActionWaitIndicatorVisibility;
            set
            {
                readActionWaitIndicatorVisibility = value;
                NotifyOfPropertyChange(() => ReadActionWaitIndicatorVisibility);
            }
        }

        protected override void OnViewLoaded(object view)
        {
            // Read only becomes available once the view has loaded.
            ReadActionWaitIndicatorVisibility = Visibility.Collapsed;
            CanRead = true;
        }

        public void Read()
        {
            // Captured on the calling thread, because the worker thread does not inherit it.
            var currentCulture = Thread.CurrentThread.CurrentCulture;

            // BeforeRead runs before the task starts, so a true left over from an earlier read
            // cannot make this one advance.
            BeforeRead();

            Task.Factory.StartNew(() =>
            {
                DoRead(currentCulture);
                // DoRead catches its own exceptions. The busy indicator is always cleared, and the
                // wizard advances only when the read succeeded.
                if (readSucceeded)
                {
                    AfterRead();
                }
                else
                {
                    EA.Publish(new WizardContentBusyIndicatorMessage(false));
                    CanRead = true;
                }
            }).ContinueWith(t =>
            {
                // Reached only when the task faults, which can only come from the steps after DoRead.
                // InnerException is read without a null check.
                if (t.Exception == null)
                    return;

                Trace.WriteLine("[THREADED EXCEPTION] Publishing Threaded Exception Message for Application Handler.------------------------------");
                Trace.WriteLine("EXCEPTION DETAIL: " + t.Exception.Message + "/" + t.Exception.InnerException.Message);
                EA.Publish(new ThreadingExceptionMessage(this, t.Exception));
            }  , TaskContinuationOptions.OnlyOnFaulted);
        }

        private void BeforeRead()
        {
            CanRead = false;
            readSucceeded = false;
            // Shows the wizard's busy indicator with the please-wait text while the read runs.
            EA.Publish(new WizardContentBusyIndicatorMessage(true, WPResources.PleaseWait, true));
        }

        private void DoRead(CultureInfo currentCulture)
        {
            try
            {
                // Both UI culture and formatting culture are set on the worker thread before the
                // model is called.
                Thread.CurrentThread.CurrentUICulture = currentCulture;
                Thread.CurrentThread.CurrentCulture = currentCulture;
                model.ReadTachoParameters();
                readSucceeded = true;
            }
            catch (Exception e)
            {
                Trace.WriteLine("[THREADED EXCEPTION] SwapActionPageViewModel.DoRead()");
                Trace.WriteLine("Publishing Threaded Exception Message for Application Handler.------------------------------");
                // The exception is published rather than rethrown, so the task still completes
                // normally and the OnlyOnFaulted continuation is not run for a read failure.
                EA.Publish(new ThreadingExceptionMessage(this, e));
            }
        }

        private void AfterRead()
        {
            EA.Publish(new WizardContentBusyIndicatorMessage(false));
            CanRead = true;
            // Next is enabled before the auto-advance message is published.
            CanNext = true;
            EA.Publish(new AutoAdvanceWizardMessage());
        }

        public void Send()
        {
            // Hands the write step to a separate chained wizard through a message.
            EA.Publish(new InvokeWriteStoredDataToTachoChainedWizardMessage());
        }
    }
}
