/*
 * Runs one wizard page of a fixed-distance measurement and keeps the view in step with a model
 * that reports progress through StateChanged. Each state change either raises property-change
 * notices, so the view re-reads the step, the run rows and the instructions, or, on TestComplete,
 * waits for the W factors to be calculated before enabling Next and publishing an auto-advance
 * message. Activation starts the model's comms. Deactivation stops them and disposes the model,
 * unless CanWizardMoveForward ran first; it signals this through the changingPage flag.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Helpers.UI_Utils.ViewEnums;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Resources.Properties;
using Caliburn.Micro;
using Fenmerex.WP.Common.XCut.Enum;
using System.Threading;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class FixedDistance1DutchRunViewModel : PageViewModel, IFixedDistance1DutchRunViewModel
    {
        /// <summary>
        /// Every getter below reads this model live and caches nothing, so the view sees a change
        /// only after the matching notification.
        /// </summary>
        private IFixedDistance1DutchModel myModel;

        public FixedDistance1DutchRunViewModel(IFixedDistance1DutchModel model)
        {
            myModel = model;
            myModel.StateChanged += myModel_StateChanged;
            
            // Next stays disabled until the state handler sees TestComplete with the W factors
            // calculated.
            CanNext = false;
            Description = String.Format(WPResources.FixedDistance1M, myModel.TrackLength);
        }

        void myModel_StateChanged(object sender, EventArgs e)
        {
            if (myModel.CurrentState == EnumFixedDistance1State.TestComplete)
            {
                // i counts the milliseconds waited. Each pass sleeps 250 ms on the thread that
                // raised StateChanged, so at most 12 passes (3000 ms) run before the check below.
                int i = 0;
                while (!myModel.WFactorCalculated && i < 3000)
                {
                    System.Threading.Thread.Sleep(250);
                    i += 250;
                }

                if (i >= 3000)
                {
                    // The exception leaves the handler and reaches the code that raised
                    // StateChanged, and CanNext stays false.
                    throw new SyleliaCommunicationException("Timed out waiting for run complete event", EnumErrorCode.UnknownError, new SyleliaAppExtendedExceptionInfo());
                }
                else
                {
                    CanNext = true;

                    EA.Publish<AutoAdvanceWizardMessage>(new AutoAdvanceWizardMessage());
                }
            }
            else
            {
                // Every state other than TestComplete refreshes the step. Only Initial also
                // refreshes the run rows and both instructions, which re-read CurrentRun, WFactors
                // and SwapPoints.
                NotifyPropertyChanged("CurrentFixedDistance1Step");

                if (myModel.CurrentState == EnumFixedDistance1State.Initial)
                {
                    NotifyPropertyChanged("WFactorRunList");
                    NotifyPropertyChanged("Instruction1");
                    NotifyPropertyChanged("Instruction2");
                }
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises this class's own PropertyChanged event; the null check skips the call when
        /// nothing is subscribed.
        /// </summary>
        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(info));
            }
        }

        public List<IWFactorRunListViewModel> WFactorRunList
        {
            get
            {
                List<int> factors = myModel.WFactors;
                int currentRun = myModel.CurrentRun;

                // Each get builds a new list, so a WFactorRunList notice hands the view fresh
                // rows. For example, three WFactors with CurrentRun 1 give rows 1, 2 and 3, with
                // row 2 marked current.
                List<IWFactorRunListViewModel> runViewModels = new List<IWFactorRunListViewModel>();
                for (int i = 0; i < factors.Count; i++)
                {
                    // Builds WFactorRunListViewModel rows, not the Ixladex type. Run numbers are
                    // 1-based, and the row whose 0-based index equals CurrentRun is marked
                    // current.
                    runViewModels.Add(new WFactorRunListViewModel(i + 1, factors[i], i == currentRun ? true : false));
                }

                return runViewModels;
            }
        }

        public EnumFixedDistance1Step CurrentFixedDistance1Step
        {
            get
            {
                EnumFixedDistance1State state = myModel.CurrentState;

                // TestComplete maps back to InitialRuns, so the step shown does not change at
                // completion. Any state not listed makes the getter throw
                // InvalidOperationException.
                switch (state)
                {
                    case EnumFixedDistance1State.Initial:
                        return EnumFixedDistance1Step.InitialRuns;
                    case EnumFixedDistance1State.StopStep:
                        return EnumFixedDistance1Step.StopStep;
                    case EnumFixedDistance1State.TestComplete:
                        return EnumFixedDistance1Step.InitialRuns;
                    default:
                        throw new InvalidOperationException("Unknown EnumFixedDistanceState not handled!");
                }
            }
        }

        public string Instruction1
        {
            get
            {
                // SwapPoints reverses the route. Unswapped, Instruction1 names A and Instruction2
                // names B; swapped, the two letters trade places.
                if (myModel.SwapPoints)
                {
                    return String.Format(WPResources.DriveToPointAndStop, "B");
                }
                else
                {
                    return String.Format(WPResources.DriveToPointAndStop, "A");
                }
            }
        }

        public string Instruction2
        {
            get
            {
                if (myModel.SwapPoints)
                {
                    return String.Format(WPResources.DriveToPointAndStop, "A");
                }
                else
                {
                    return String.Format(WPResources.DriveToPointAndStop, "B");
                }
            }
        }

        public void StopStepCompleted()
        {
            myModel.StopStepCompleted();
        }



        #region OnDeActivateAsync
        /// <summary>
        /// Set by CanWizardMoveForward, then read and cleared by the next OnDeactivateAsync, so it
        /// affects only one deactivation.
        /// </summary>
        private bool changingPage = false;
        protected override System.Threading.Tasks.Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
        {
            System.Diagnostics.Trace.WriteLine(GetType().Name + ".Deactivate() entered.");
            // Without a preceding CanWizardMoveForward, leaving the page stops comms and disposes
            // the model. After one, the model and its comms are left as they are.
            if (!changingPage)
            {
                myModel.StopCommsResources();
                myModel.Dispose();
            }
            changingPage = false;
            return base.OnDeactivateAsync(close, cancellationToken);
        }
        public override bool CanWizardMoveForward()
        {
            changingPage = true;
            // The flag is set before the base decides, so it stays set even if the base returns
            // false, until the next deactivation clears it.
            return base.CanWizardMoveForward();
        }
        #endregion

        #region OnActivateAsync
        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            System.Diagnostics.Trace.WriteLine(GetType().Name + ".OnActivate() : Entered.");

            // Force Busy Indicator off because it's been set to visible on preceeding pages.  FAT Fix.
            EA.Publish(new WizardContentBusyIndicatorMessage(false, null));

            // Comms start on every activation; OnDeactivateAsync stops them again unless the
            // wizard is moving forward.
            myModel.InitiateComms();

            return Task.CompletedTask;
        }
        #endregion
    }
}
