/*
 * Drives the second fixed-distance test page of a wizard from an IFixedDistance2Model. The
 * constructor subscribes to StateChanged. The handler enables Next and publishes
 * AutoAdvanceWizardMessage on RunComplete; otherwise it notifies the step, W-factor list and
 * instructions, which are all read from the model on demand. The test itself starts when the view
 * loads, not on activation. On deactivation comms are always stopped, and the model is disposed
 * unless CanWizardMoveForward has just set changingPage.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;

    using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
    using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
    using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
    using Fenmerex.WP.Common.Helpers.UI_Utils;
    using Fenmerex.WP.Common.Helpers.UI_Utils.ViewEnums;
    using Fenmerex.WP.Common.XCut.Enum;
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
    using Fenmerex.WP.Resources.Properties;
    using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;

    public class FixedDistance2RunViewModelStub : PageViewModel, IFixedDistance2RunViewModel
    {
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Complex code required to present multiple view options")]
        public FixedDistance2RunViewModelStub(IFixedDistance2Model model)
        {
            // Next stays disabled until RunComplete. Description uses the TrackLength value read
            // once here.
            myModel = model;

            myModel.StateChanged += myModel_StateChanged;

            CanNext = false;

            Description =
                String.Format(
                    WPResources.WPFixedDistance2ParamM,
                    myModel.TrackLength);
        }

        /// <summary>
        /// Owned by this page and disposed in OnDeactivateAsync, except after CanWizardMoveForward.
        /// </summary>
        private IFixedDistance2Model myModel;

        private void myModel_StateChanged(object sender, EventArgs e)
        {
            if (myModel.CurrentState == EnumFixedDistance2State.RunComplete)
            {
                CanNext = true;

                EA.Publish(new AutoAdvanceWizardMessage());
            }
            else
            {
                // Each state other than RunComplete refreshes all four properties, including the
                // instructions, which depend only on SwapPoints.
                NotifyPropertyChanged("CurrentFixedDistance2Step");
                NotifyPropertyChanged("WFactorRunList");

                NotifyPropertyChanged("Instruction1");
                NotifyPropertyChanged("Instruction2");
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "Event only for INotifyPropertyChanged")]
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        private bool changingPage = false;

        /// <summary>
        /// Rebuilt on every read. Run numbers are index + 1, and the entry whose 0-based index
        /// equals CurrentRun is marked. For example, CurrentRun 0 marks run 1.
        /// </summary>
        public List<IWFactorRunListViewModel> WFactorRunList
        {
            get
            {
                List<int> wFactors = myModel.WFactors;

                int currentRun = myModel.CurrentRun;

                List<IWFactorRunListViewModel> data = new List<IWFactorRunListViewModel>();

                for (int i = 0; i < wFactors.Count; i++)
                {
                    data.Add(new WFactorRunListViewModel(i + 1, wFactors[i], i == currentRun));
                }

                return data;
            }
        }

        public EnumFixedDistance2Step CurrentFixedDistance2Step
        {
            get
            {
                // Each model state maps to the step of the same name. Any state without a case
                // throws InvalidOperationException, so a new state value needs a case here.
                switch (myModel.CurrentState)
                {
                    case EnumFixedDistance2State.Delay:
                        return EnumFixedDistance2Step.Delay;

                    case EnumFixedDistance2State.OptoLink:
                        return EnumFixedDistance2Step.OptoLink;

                    case EnumFixedDistance2State.DriveToPoint:
                        return EnumFixedDistance2Step.DriveToPoint;

                    case EnumFixedDistance2State.WaitForPulses:
                        return EnumFixedDistance2Step.WaitForPulses;

                    case EnumFixedDistance2State.RunComplete:
                        return EnumFixedDistance2Step.RunComplete;

                    default:
                        throw new InvalidOperationException("Unknown EnumFixedDistance2State not handled!");
                }
            }
        }

        public string Instruction1
        {
            get
            {
                // SwapPoints makes the drive instruction name B and the pulses instruction name A,
                // instead of the reverse.
                if (myModel.SwapPoints)
                {
                    return String.Format(WPResources.WPDrivetoPointParam, "B");
                }
                else
                {
                    return String.Format(WPResources.WPDrivetoPointParam, "A");
                }
            }
        }

        public string Instruction2
        {
            get
            {
                if (myModel.SwapPoints)
                {
                    return String.Format(WPResources.WPReceivingPulsesToPointParam, "A");
                }
                else
                {
                    return String.Format(WPResources.WPReceivingPulsesToPointParam, "B");
                }
            }
        }

        public void StopStepCompleted()
        {
            myModel.StopStepCompleted();
        }

        public EnumFixedDistanceMethodType GetFixedDistanceMethodType()
        {
            return myModel.GetFixedDistanceMethodType();
        }

        public override bool CanWizardMoveForward()
        {
            // Set before the base check so the following OnDeactivate does not dispose the model;
            // that deactivation clears it again.
            changingPage = true;
            return base.CanWizardMoveForward();
        }

        protected override async System.Threading.Tasks.Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
        {
            // Comms are stopped even when moving forward, and only disposal depends on
            // changingPage.
            myModel.StopCommsResources();
            if (!changingPage)
            {
                // Dispose any model as not required.
                myModel.Dispose();
            }
            // Cleared so that a later deactivation not preceded by CanWizardMoveForward disposes
            // the model.
            changingPage = false;

            await base.OnDeactivateAsync(close, cancellationToken);
        }

        protected override void OnViewLoaded(object view)
        {
            // Starts the test each time the view is loaded, then clears the wizard busy indicator.
            myModel.StartFixedDistance2Test();
            EA.Publish(new WizardContentBusyIndicatorMessage(false));
        }

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
        }
    }
}
