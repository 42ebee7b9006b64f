using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages;
using Fenmerex.WP.Resources.Properties;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Helpers.UI_Utils.ViewEnums;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    /// <summary>
    /// Setup to run fixed distance 1.
    /// </summary>
    public class FixedDistance1RunViewModel : PageViewModel, IFixedDistance1RunViewModel
    {
        #region Private Fields
        /// <summary>
        /// Model containing data and methods for fixed distance 1.
        /// </summary>
        private IFixedDistance1Model myModel;

        /// <summary>
        /// Internal flag for CanWizardMoveForward to indicate opening sub-wizard.
        /// </summary>
        private bool _keyboardInvokedFlag = false;
        #endregion Private Fields

        /// <summary>
        /// Creates instance of the FixedDistance1RunViewModel.
        /// </summary>
        public FixedDistance1RunViewModel(IFixedDistance1Model model)
        {
            // The model subscription is never removed here, so the model keeps this view model
            // reachable until the model itself is disposed.
            Trace.WriteLine($"{GetType().Name} is constructing");
            myModel = model;
            myModel.StateChanged += MyModel_StateChanged;
            // Next stays disabled until the model reports Complete after the keyboard sub-wizard
            // returns.
            CanNext = false;
            Description = string.Format(WPResources.FixedDistance1M, myModel.TrackLength);
            // Skip buttons start hidden and are only shown on activation when the method type is
            // Analogue.
            DistanceSkipButtonsVisibility = Visibility.Hidden;
        }

        /// <summary>
        /// Handler for StateChanged event.
        /// E.g This is how the model notifies us that the UI hsa reached the end of a step.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MyModel_StateChanged(object sender, EventArgs e)
        {
            // The distance that completes the runs is handed back after the keyboard has closed and
            // this page is active again, so Complete enables Next and advances here, as in fixed
            // distance 2.
            if (myModel.CurrentState == EnumFixedDistance1State.Complete)
            {
                CanNext = true;
                EA.Publish(new AutoAdvanceWizardMessage());
                return;
            }            

            // The step is re-read on every state change; the distances, run list and instructions
            // are refreshed only on Restarting.
            NotifyPropertyChanged("CurrentFixedDistance1Step");

            // If requesting restart, set information about run list
            if (myModel.CurrentState == EnumFixedDistance1State.Restarting)
            {
                NotifyPropertyChanged("Distance1");
                NotifyPropertyChanged("Distance2");
                NotifyPropertyChanged("WFactorRunList");
                NotifyPropertyChanged("Instruction1");
                NotifyPropertyChanged("Instruction2");
            }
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
                // A new list is built on every read, so the binding only refreshes when a change
                // notification for WFactorRunList is raised.
                List<int> wFactorList = myModel.WFactors;
                int curRun = myModel.CurrentRun;
                List<IWFactorRunListViewModel> viewList = new List<IWFactorRunListViewModel>();
                for (int i = 0; i < wFactorList.Count; i++)
                {
                    // Runs are shown from 1, while curRun is compared as a zero-based index: with
                    // curRun 1 the second row, "Run 2", is highlighted.
                    viewList.Add(new WFactorRunListViewModel(i + 1, wFactorList[i], (i == curRun) ? true : false));
                }
                return viewList;
            }
        }
        /// <summary>
        /// Current fixed distance 1 step that the methond is at.
        /// </summary>
        public EnumFixedDistance1Step CurrentFixedDistance1Step
        {
            get
            {
                EnumFixedDistance1State mState = myModel.CurrentState;
                switch (mState)
                {
                    case EnumFixedDistance1State.StartStop:
                        return EnumFixedDistance1Step.StartStop;
                    case EnumFixedDistance1State.WaitResetTacho:
                        return EnumFixedDistance1Step.WaitResetTacho;
                    case EnumFixedDistance1State.WaitDriveStop1:
                        return EnumFixedDistance1Step.WaitDriveStop1;
                    case EnumFixedDistance1State.WaitStop1IdentificationPulseReceived:
                        return EnumFixedDistance1Step.WaitStop1IdentificationPulseReceived;
                    case EnumFixedDistance1State.WaitSpeedOver12:
                        return EnumFixedDistance1Step.WaitSpeedOver12;
                    case EnumFixedDistance1State.WaitDrive1Complete:
                        return EnumFixedDistance1Step.WaitDrive1Complete;
                    case EnumFixedDistance1State.WaitDriveStop2:
                        return EnumFixedDistance1Step.WaitDriveStop2;
                    case EnumFixedDistance1State.WaitDrive2Complete:
                    // While waiting for the distance input, the view stays on the second-drive
                    // step so the entry box sits beside that drive.
                    case EnumFixedDistance1State.WaitDistanceInput:
                        return EnumFixedDistance1Step.WaitDrive2Complete;
                    case EnumFixedDistance1State.WaitResetMeasurementData:
                        return EnumFixedDistance1Step.WaitResetMeasuementData;
                    case EnumFixedDistance1State.Complete:
                        return EnumFixedDistance1Step.MethodComplete;
                    // A restart shows the first step again.
                    case EnumFixedDistance1State.Restarting:
                        return EnumFixedDistance1Step.StartStop;
                    default:
                        // Any state added to the enum without a case here throws when the view
                        // reads the step.
                        throw new InvalidOperationException("Unknown EnumFixedDistanceState not handled!");
                }
            }
        }
        /// <summary>
        /// Instruction for driving to first point (dependant on if swap is selected)
        /// </summary>
        public string Instruction1
        {
            get
            {
                if (myModel.SwapPoints)
                {
                    // Swapping the points reverses the drive order, so the first stop is B instead
                    // of A.
                    return string.Format(WPResources.DriveToPointAndStop, "B");
                }
                else
                {
                    return string.Format(WPResources.DriveToPointAndStop, "A");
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
                    return string.Format(WPResources.DriveToPointAndStop, "A");
                }
                else
                {
                    return string.Format(WPResources.DriveToPointAndStop, "B");
                }
            }
        }
        /// <summary>
        /// Distance travelled from required point to actual measured point.
        /// </summary>
        public string Distance1
        {
            get
            {
                int distance1 = myModel.Distance1;
                // The value -1 means that no distance has been entered yet, and it is shown as an
                // empty box.
                return (distance1 == -1 ? string.Empty : distance1.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Distance travelled from required point to actual measured point.
        /// </summary>
        public string Distance2
        {
            get
            {
                int distance2 = myModel.Distance2;
                // The value -1 means that no distance has been entered yet, and it is shown as an
                // empty box.
                return (distance2 == -1 ? string.Empty : distance2.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Visibility flag for skip distance buttons.
        /// </summary>
        private Visibility distanceSkipButtonsVisibility = Visibility.Hidden;

        /// <summary>
        /// Visibility of skip distance buttons.
        /// </summary>
        public Visibility DistanceSkipButtonsVisibility
        {
            get
            {
                return distanceSkipButtonsVisibility;
            }
            set
            {
                distanceSkipButtonsVisibility = value;
                // This property notifies through the base class, unlike the model-driven
                // properties, which use the local PropertyChanged event.
                NotifyOfPropertyChange(() => DistanceSkipButtonsVisibility);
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

        /// <summary>
        /// Command from View to return type of fixed distance method
        /// </summary>
        public EnumFixedDistanceMethodType GetFixedDistanceMethodType()
        {
            return myModel.GetFixedDistanceMethodType();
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
            Trace.WriteLine($"{GetType().Name}.Deactivate() entered.");

            // Only tidy up if this is not a temporary tab.
            if (_keyboardInvokedFlag == false && changingPage == false)
            {
                // Comms stop and the model is disposed only when leaving for good, not when the
                // keyboard sub-wizard opens or when moving forward.
                myModel.StopCommsResources();
                myModel.Dispose();
            }
            changingPage = false;

            // The base deactivation runs in every case, including while the keyboard sub-wizard is
            // open.
            return base.OnDeactivateAsync(close, cancellationToken);
        }

        private bool changingPage = false;
        public override bool CanWizardMoveForward()
        {
            // This flag records whether the move forward is allowed, and it is cleared on the next
            // deactivation.
            changingPage = base.CanWizardMoveForward();
            return changingPage;
        }

        /// <summary>
        /// Function overrides Wizard Framework Function that is called when the wizard moves forward.
        /// Check the _keyboardInvokedFlag to determine whether a sub wizard has been opened or not.
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            Trace.WriteLine($"{GetType().Name}.OnActivate() : Entered.");

            // Called to set busy indicator to false after loading.
            EA.Publish(new WizardContentBusyIndicatorMessage(false));

            // If opening a sub-wizard, don't need to reset.
            if ( _keyboardInvokedFlag == true )
            {
                //Reset flag
                _keyboardInvokedFlag = false;

                //Ensure next button is focused if we've done both distances
                if (myModel.CurrentState == EnumFixedDistance1State.Complete)
                {
                    // Both distances have been entered, so the wizard advances on its own.
                    CanNext = true;
                    /// This message is caught by the main InfoWindowViewModel.
                    /// This is required because the message publishers are all global to the application
                    /// Hiding the next and back buttons needs to be done at the InfoWindowPageViewModel
                    /// So messages are published and subscribed to communicate from page to page and .
                    EA.Publish(new AutoAdvanceWizardMessage());
                }
            }
            else
            {
                // Initiate communications for view.
                myModel.InitiateComms();
                // On a fresh activation comms start before the method-specific setup, because the
                // TT branch reads the existing W-factor from the tachograph.
                if(GetFixedDistanceMethodType() == EnumFixedDistanceMethodType.TT)
                {
                    //Existing W-Factor is read from T3.
                    myModel.GetExistingWFactorFromTachograph();
                }
                else if (GetFixedDistanceMethodType() == EnumFixedDistanceMethodType.Analogue)
                {
                    // Only the Analogue method offers skipping a point pair.
                    DistanceSkipButtonsVisibility = Visibility.Visible;
                }
            }

            // return finished task.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Command from View when distance text field is selected to enter distance.
        /// </summary>
        public void DistanceTextBoxSelected()
        {
            //Create parameter for keyboard.
            ParameterEx parameterEx = new ParameterEx()
            {
                ParamIdentifier = WPResources.EnterDistance,
                ParamContent = string.Empty,
                DataType = KeyboardDataType.Numpad,
                MinParamValue = myModel.MinDistance,
                MaxParamValue = myModel.MaxDistance,
                MinParamLength = myModel.MinDistance.ToString().Length,     //Min required length of parameter
                MaxParamLength = myModel.MaxDistance.ToString().Length,     //Max required length of parameter
                EnterPressed = KvmEnterPressed,
                KeyboardType = KeyboardInputType.Standard
            };

            //Set flag to know that we're opening a sub-wizard.
            _keyboardInvokedFlag = true;
            // The flag is set before publishing, so the deactivation caused by the keyboard page
            // keeps the model alive.
            EA.Publish(new InvokeKeyboardSubWizardMessage(parameterEx));
        }

        /// <summary>
        /// Command from View when distance skip button is selected to set up skipped point pair.
        /// </summary>
        public void DistanceSkippedSelected()
        {
            // A skipped pair is recorded as distance 0, which is not the -1 "not entered" marker,
            // so it shows as "0".
            myModel.SetDistanceMeasured(0);
            NotifyPropertyChanged("Distance1");
            NotifyPropertyChanged("Distance2");
        }

        /// <summary>
        /// Function is the method to be executed after the Keyboard has returned a valid value to be saved.
        /// </summary>
        /// <param name="outputContent"></param>
        private void KvmEnterPressed(string outputContent)
        {
            //Convert string output to integer
            int dist = int.Parse(outputContent);
            // The keyboard enforces MinDistance to MaxDistance, and its length limits follow from
            // their digit counts, so this parse expects digits only.
            myModel.SetDistanceMeasured(dist);
            NotifyPropertyChanged("Distance1");
            NotifyPropertyChanged("Distance2");
        }
    }
}
