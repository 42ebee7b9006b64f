/*
 * Runs the page where the rolling road test calculations happen and keeps its labels in step with
 * the model. When the view loads, it resets the model state to idle, sets the first label values,
 * subscribes to the event aggregator, starts comms and asks the model to begin the calculations.
 * After that, three message handlers update the page: speed messages refresh the speed label, the
 * L factor message shows the L value and its correction factor, and the W factor message enables
 * Next and asks the wizard to advance. CanNext also decides what happens to the model on
 * deactivation: it stays false until the W factor arrives, so leaving earlier disposes the model,
 * while moving forward keeps it for the next page.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces.ViewContexts;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    /// <summary>
    /// Messages reach the three HandleAsync methods only between the Subscribe call in OnViewLoaded
    /// and the Unsubscribe call in OnDeactivateAsync.
    /// </summary>
    public class FenmerexRollingRoadCalculateViewModel : PageViewModel, IFenmerexRollingRoadCalculateViewModel, IHandle<IRollingRoadSpeedMessage>, IHandle<IRollingRoadLFactorCalculatedMessage>, IHandle<IRollingRoadWFactorCalculatedMessage>
    {
        /// <summary>
        /// This page starts comms and calculations on the model, and disposes it only when the page
        /// is left while CanNext is still false.
        /// </summary>
        private IFenmerexRollingRoadModel myModel;
        protected IFenmerexRollingRoadCalculatePageViewContext PageViewContext;

        /// <summary>
        /// The constructor only stores its dependencies, so all start-up work runs in OnViewLoaded
        /// each time the view loads.
        /// </summary>
        public FenmerexRollingRoadCalculateViewModel(IFenmerexRollingRoadModel model, IFenmerexRollingRoadCalculatePageViewContext pageViewContext)
        {
            myModel = model;
            PageViewContext = pageViewContext;
        }

        protected override void OnViewLoaded(object view)
        {
            EA.Publish(new WizardContentBusyIndicatorMessage(false)); // Hide busy indicator

            // The state is reset before the LFactor and CalculatingWFactor lines below read it.
            myModel.CurrentState = EnumRollingRoadFenmerexState.Idle;

            // ========= Fenmerex V2: Bench Mark
            LFactorCorrectionFactorVisibility = PageViewContext.LFactorCorrectionFactorVisibility;
            // These assign through the properties, so the view is notified of the initial values.
            Speed = String.Format(WPResources.SpeedEqualsKmPerH, "0");
            // The value and the mm unit are added only when the state's ordinal is greater than
            // Idle + 1. With the state just set to Idle, Idle > Idle + 1 is false, so the label
            // ends at " = ".
            LFactor = WPResources.WPLFactor + " = " + ((int)myModel.CurrentState > (int)(EnumRollingRoadFenmerexState.Idle + 1) ? myModel.GetCalculatedLFactor() + WPResources.Mm : String.Empty);
            // This is true only when the state is exactly two steps past Idle.
            CalculatingWFactor = myModel.CurrentState == (EnumRollingRoadFenmerexState.Idle + 2) ? true : false;
            Description = String.Format(WPResources.ParamRollingRoad, WPResources.WPFenmerex);

            // Next stays disabled until the W factor message arrives, and OnDeactivateAsync reads
            // this same flag to decide whether to dispose the model.
            CanNext = false;
      
            // Subscribing before comms start means the handlers receive messages raised once comms
            // and calculations begin.
            EA.Subscribe(this);


            if (myModel != null)
            {
                try
                {
                    // Any comms start failure becomes SyleliaCommunicationException with
                    // GeneralReject, and the original exception is kept as the inner one.
                    myModel.InitiateComms();
                }
                catch (Exception err)
                {
                    System.Diagnostics.Trace.WriteLine("SyleliaCommunicationException(EnumErrorCode.GeneralReject); ");
                    throw new SyleliaCommunicationException("Failed to start comms", err, EnumErrorCode.GeneralReject, new SyleliaAppExtendedExceptionInfo { SupportingData = "Check inner exception for more detail" });
                }
            }

            // These two calls run only if comms started without throwing. A start failure leaves
            // through the rethrow above, so neither call is made.
            myModel.MustCalcLFactor();
            myModel.StartFenmerexRollingRoadTestCalculations();
        }


        /// <summary>
        /// Cancel stops comms resources but does not dispose the model. Disposal is left to
        /// OnDeactivateAsync, which disposes whenever CanNext is still false.
        /// </summary>
        public override bool Cancel()
        {
            if (myModel != null)
            {
                myModel.StopCommsResources();
            }

            return base.Cancel();
        }

        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            // Unsubscribing first stops late speed or factor messages from updating a page that is
            // being left.
            EA.Unsubscribe(this);

            if (!CanNext)
            {
                // Dispose if we are not moving to next page, but not if we are moving on
                if (myModel != null)
                {
                    myModel.Dispose();
                }
            }

            return base.OnDeactivateAsync(close, cancellationToken);
        }

        /// <summary>
        /// Show the speed property on the view
        /// </summary>
        public string Speed
        {
            get
            {
                return speed;
            }
            set
            {
                speed = value;
                NotifyOfPropertyChange(() => Speed);
            }
        }

        /// <summary>
        /// Calculated L factor based on speed
        /// </summary>
        public string LFactorCorrectionFactor
        {
            get
            {
                // The text is built from the model on every read. Because there is no setter, the
                // view sees a new value only when the L factor handler raises a change
                // notification for it.
                return String.Format(WPResources.CorrectionFactorEquals, myModel.LFactorCorrectionFactor) + "%";
            }
        }

        public Visibility LFactorCorrectionFactorVisibility
        {
            get
            {
                return lFactorCorrectionFactorVisibility;
            }
            private set
            {
                lFactorCorrectionFactorVisibility = value;
                NotifyOfPropertyChange(() => LFactorCorrectionFactorVisibility);
            }
        }

        /// <summary>
        /// Show the l factor property on the view
        /// </summary>
        public string LFactor
        {
            get
            {
                return lFactor;
            }
            set
            {
                lFactor = value;
                NotifyOfPropertyChange(() => LFactor);
            }
        }

        /// <summary>
        /// Show the w factor property on the view
        /// </summary>
        public string WFactor
        {
            get
            {
                // The text is fixed, with "W" put into the resource format, and does not read the
                // model.
                return String.Format(WPResources.CalculatingFactorProcess, "W");
            }
        }

        public bool CalculatingWFactor
        {
            get
            {
                return calculatingWFactor;
            }
            set
            {
                calculatingWFactor = value;
                NotifyOfPropertyChange(() => CalculatingWFactor);
            }
        }

        #region Implementation of IHandle<IRollingRoadLFactorCalculatedMessage>

        /// <summary>
        /// Because LFactorCorrectionFactor has no setter, the handler raises its change
        /// notification by hand after the L value is known. It then sets CalculatingWFactor to show
        /// that the W stage is under way.
        /// </summary>
        public async Task HandleAsync(IRollingRoadLFactorCalculatedMessage message, CancellationToken cancellationToken)
        {
            LFactor = WPResources.WPLFactor + " = " + myModel.GetCalculatedLFactor() + WPResources.Mm;
            NotifyOfPropertyChange(() => LFactorCorrectionFactor);
            CalculatingWFactor = true;

            await Task.CompletedTask;
        }
        #endregion

        #region Implementation of IHandle<IRollingRoadSpeedMessage>


        public async Task HandleAsync(IRollingRoadSpeedMessage message, CancellationToken cancellationToken)
        {
            // The speed is formatted to one decimal place in the current culture, for example
            // 42.36 becomes "42.4".
            Speed = String.Format(WPResources.SpeedEqualsKmPerH, message.Speed.ToString("0.0"));
            await Task.CompletedTask;
        }
        #endregion

        #region Implementation of IHandle<IRollingRoadWFactorCalculatedMessage>

        public async Task HandleAsync(IRollingRoadWFactorCalculatedMessage message, CancellationToken cancellationToken)
        {
            // Next is enabled before the advance request is published, so OnDeactivateAsync sees
            // CanNext true and keeps the model alive for the next page.
            CanNext = true;
            EA.Publish(new AutoAdvanceWizardMessage());

            await Task.CompletedTask;
        }
        #endregion

        #region Private Members
        private string speed;
        private string lFactor;
        private Visibility lFactorCorrectionFactorVisibility;
        /// <summary>
        /// The field starts as true, but OnViewLoaded overwrites it from the model state before the
        /// view shows it.
        /// </summary>
        private bool calculatingWFactor = true;
        #endregion
    }
}
