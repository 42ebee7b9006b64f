using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Enums;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Common.Helpers.UI_Utils.ViewEnums;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    /// <summary>
    /// Setup to run fixed distance 2.
    /// </summary>
    public class FixedDistance2RunViewModel : PageViewModel, IFixedDistance2RunViewModel
    {
        #region Private Fields

        /// <summary>
        /// Model containing data and methods for fixed distance 2.
        /// </summary>
        private IFixedDistance2Model myModel;
        #endregion Private Fields

        /// <summary>
        /// Creates instance of the FixedDistance2RunViewModel.
        /// </summary>
        public FixedDistance2RunViewModel(IFixedDistance2Model model)
        {
            myModel = model;
            // The model subscription is never removed here, so the model keeps this view model
            // reachable until the model itself is disposed.
            myModel.StateChanged += myModel_StateChanged;
            CanNext = false;
            Description = string.Format(WPResources.WPFixedDistance2ParamM, myModel.TrackLength);
        }

        /// <summary>
        /// Handler for StateChanged event.
        /// E.g This is how the model notifies us that the UI has reached the end of a step.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void myModel_StateChanged(object sender, EventArgs e)
        {
            // Reaching WaitDrive2Complete ends this method, so the page auto-advances instead of
            // showing a further step.
            if (myModel.CurrentState == EnumFixedDistance2State.WaitDrive2Complete)
            {
                CanNext = true;
                /// This message is caught by the main InfoWindowViewModel.
                /// This is required because the message publishers are all global to the application
                /// Hiding the next and back buttons needs to be done at the InfoWindowPageViewModel
                /// So messages are published and subscribed to communicate from page to page and .
                EA.Publish(new AutoAdvanceWizardMessage());
                // Returning here skips the step refresh, so the view's step switch never sees
                // WaitDrive2Complete from this handler.
                return;
            }

            // Unlike fixed distance 1, everything is refreshed on every state change, since there
            // is no restart-only data.
            NotifyPropertyChanged("CurrentFixedDistance2Step");
            NotifyPropertyChanged("WFactorRunList");
            NotifyPropertyChanged("Instruction1");
            NotifyPropertyChanged("Instruction2");
        }

        /// <summary>
        /// Handles notification of property changed.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Handles notification of a property change.
        /// </summary>
        /// <param name="info">Name of property that changed</param>
        private void NotifyPropertyChanged(String info)
        {
            // A null check is needed because nothing may be subscribed to this event.
            if (PropertyChanged != null) PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(info));
        }

        #region View Data Publishing
        /// <summary>
        /// Exposes the W-Factor run list.
        /// Highlight the current run as appropriate.
        /// </summary>
        public List<IWFactorRunListViewModel> WFactorRunList
        {
            get
            {
                List<int> wFactorList = myModel.WFactors;
                int curRun = myModel.CurrentRun;
                List<IWFactorRunListViewModel> viewList = new List<IWFactorRunListViewModel>();
                for (int i = 0; i < wFactorList.Count; i++)
                {
                    // The row whose zero-based index equals CurrentRun is the one highlighted.
                    viewList.Add(new WFactorRunListViewModel(i + 1, wFactorList[i], (i == curRun) ? true : false));
                }
                return viewList;
            }
        }
        /// <summary>
        /// Current fixed distance 2 step that the methond is at.
        /// </summary>
        public EnumFixedDistance2Step CurrentFixedDistance2Step
        {
            get
            {
                EnumFixedDistance2State mState = myModel.CurrentState;
                switch (mState)
                {
                    case EnumFixedDistance2State.StartStop:
                        return EnumFixedDistance2Step.StartStop;
                    case EnumFixedDistance2State.WaitResetTacho:
                        return EnumFixedDistance2Step.WaitResetTacho;
                    case EnumFixedDistance2State.WaitDriveStop1:
                        return EnumFixedDistance2Step.WaitDriveStop1;
                    case EnumFixedDistance2State.WaitStop1IdentificationPulseReceived:
                        return EnumFixedDistance2Step.WaitStop1IdentificationPulseReceived;
                    case EnumFixedDistance2State.WaitDrive2Complete:
                        return EnumFixedDistance2Step.WaitDrive2Complete;
                    default:
                        // Any state not listed here throws when the view reads the step.
                        throw new InvalidOperationException("Unknown EnumFixedDistance2State not handled!");
                }
            }
        }
        /// <summary>
        /// Instruction for driving to first pulse (dependant on if swap is selected)
        /// </summary>
        public string Instruction1
        {
            get
            {
                if (myModel.SwapPoints)
                {
                    // Swapping the points reverses the order in which A and B are shown.
                    return string.Format(WPResources.WPDrivetoPointParam, "B");
                }
                else
                {
                    return string.Format(WPResources.WPDrivetoPointParam, "A");
                }
            }
        }
        /// <summary>
        /// Instruction for driving to second point (dependant on if swap is selected)
        /// </summary>
        public string Instruction2
        {
            get
            {
                if (myModel.SwapPoints)
                {
                    return string.Format(WPResources.WPReceivingPulsesToPointParam, "A");
                }
                else
                {
                    return string.Format(WPResources.WPReceivingPulsesToPointParam, "B");
                }
            }
        }
        #endregion View Data Publishing

        /// <summary>
        /// To be called by the view when the Stop button has been clicked.
        /// Completes the Stop Step
        /// </summary>
        public void StopStepCompleted()
        {
            myModel.StopStepCompleted();
        }

        public EnumFixedDistanceMethodType GetFixedDistanceMethodType()
        {
            return myModel.GetFixedDistanceMethodType();
        }

        private bool changingPage = false;
        public override bool CanWizardMoveForward()
        {
            changingPage = true;
            return base.CanWizardMoveForward();
        }

        /// <summary>
        /// Function overrides Wizard Framework Function that is called when the wizard moves back.
        /// This is where all resources are gracefully disposed of.
        /// </summary>
        /// <param name="close"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            // Comms stop on every deactivation, unlike fixed distance 1, which keeps them running
            // while the keyboard is open.
            myModel.StopCommsResources();

            //Skip disposal if teh user is just moving forward.
            if (!changingPage)
            {
                // The model survives a forward move so that later pages can still use it.
                myModel.Dispose();
            }
            changingPage = false;

            return base.OnDeactivateAsync(close, cancellationToken);
        }

        /// <summary>
        /// Override to call the CurrentProcedure method to start the Fixed Distance 2 Test
        /// after the wizard page has been loaded.
        /// </summary>
        /// <param name="view"></param>
        protected override void OnViewLoaded(object view)
        {
            // The test starts only after the view is loaded, so the first state changes have a
            // bound view to update.
            myModel.StartFixedDistance2Test();
            // Called to set busy indicator to false after loading.
            EA.Publish<WizardContentBusyIndicatorMessage>(new WizardContentBusyIndicatorMessage(false, null, false));
        }

        /// <summary>
        /// Function overrides Wizard Framework Function that is called when the wizard moves forward.
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            // Comms are initiated before the W-factor read, which relies on them.
            myModel.InitiateComms();

            //Existing W-Factor is read from T3.
            if (GetFixedDistanceMethodType() == EnumFixedDistanceMethodType.TT)
            {
                myModel.GetExistingWFactorFromTachograph();
            }
            // Unlike fixed distance 1, this defers to the base activation.
            return base.OnActivateAsync(cancellationToken);
        }
    }
}
