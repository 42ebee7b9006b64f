/*
 * Runs the first fixed-distance calibration page of a wizard on top of an IFixedDistance1Model.
 * The constructor subscribes to the model's StateChanged event. The handler either enables Next
 * and publishes AutoAdvanceWizardMessage when the run is complete, or raises change notifications
 * so the view re-reads the step, distances, W-factor list and instructions, all of which are
 * computed from the model on each read. Activation starts comms and, depending on the method type,
 * reads the existing W factor or shows the skip buttons. Distances are entered through a keyboard
 * sub-wizard. The two flags keep the model alive across that detour and across forward navigation,
 * and any other deactivation stops comms and disposes the model.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Windows;
    using Applications.Programmer.BL.Interfaces.Models;
    using Applications.Programmer.BL.Interfaces.Models.Enum;
    using Applications.Programmer.Libraries.PL.Interfaces;
    using Caliburn.Micro;
    using Common.Controls.KeyboardControl.BL.Models;
    using Common.Controls.ControlsXCut.KeyBoardControl.Enums;
    using Common.Helpers.UI_Utils;
    using Common.Helpers.UI_Utils.ViewEnums;
    using Common.XCut.Enum;
    using Frameworks.WizardFramework.Libraries.Messages;
    using Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
    using Resources.Properties;
    using Applications.Programmer.Libraries.PL.Messages;
    using Common.Helpers.CaliburnMicroExtensions;

    public class FixedDistance1RunViewModelStub : PageViewModel, IFixedDistance1RunViewModel
    {
        /// <summary>
        /// Next stays disabled until the model reports RunComplete. Description is formatted once
        /// with the TrackLength read here, so a later change to TrackLength does not update it.
        /// </summary>
        public FixedDistance1RunViewModelStub(IFixedDistance1Model model)
        {
            Trace.WriteLine(this.GetType().Name + " is constructing");

            myModel = model;
            myModel.StateChanged += myModel_StateChanged;

            CanNext = false;

            Description = String.Format(
                WPResources.FixedDistance1M,
                myModel.TrackLength);

            DistanceSkipButtonsVisibility = Visibility.Hidden;
        }

        /// <summary>
        /// The page owns this model. OnDeactivateAsync disposes it unless the keyboard is open or
        /// the wizard is moving forward.
        /// </summary>
        private IFixedDistance1Model myModel;

        private void myModel_StateChanged(object sender, EventArgs e)
        {
            if (myModel.CurrentState == EnumFixedDistance1State.RunComplete)
            {
                CanNext = true;

                EA.Publish(new AutoAdvanceWizardMessage());
            }
            else
            {
                // The step notification is raised for every state except RunComplete. Distances,
                // the W-factor list and the instructions are refreshed only on Run1Runby1.
                NotifyPropertyChanged("CurrentFixedDistance1Step");


                if (myModel.CurrentState == EnumFixedDistance1State.Run1Runby1)
                {
                    NotifyPropertyChanged("Distance1");
                    NotifyPropertyChanged("Distance2");
                    NotifyPropertyChanged("WFactorRunList");

                    NotifyPropertyChanged("Instruction1");
                    NotifyPropertyChanged("Instruction2");
                }
            }
        }

        /// <summary>
        /// String-named notifications in this class go through this event.
        /// DistanceSkipButtonsVisibility uses the base NotifyOfPropertyChange instead.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "Event only for INotifyPropertyChanged")]
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Set by DistanceTextBoxSelected. While it is true, deactivation keeps the model, and the
        /// next activation clears the flag and skips comms setup.
        /// </summary>
        private bool _keyboardInvokedFlag = false;
        private bool changingPage = false;

        /// <summary>
        /// Builds a new list on every read, with run numbers starting at 1 and CurrentRun compared
        /// to the 0-based index. For example, WFactors [11000, 11050, 10990] with CurrentRun 1
        /// gives (1, 11000, false), (2, 11050, true), (3, 10990, false). A CurrentRun outside the
        /// list marks no entry.
        /// </summary>
        public List<IWFactorRunListViewModel> WFactorRunList
        {
            get
            {
                List<int> wFactors = myModel.WFactors;

                int currentRun = myModel.CurrentRun;

                List<IWFactorRunListViewModel> data =
                    new List<IWFactorRunListViewModel>();

                for (int i = 0; i < wFactors.Count; i++)
                {
                    data.Add(new WFactorRunListViewModel(i + 1, wFactors[i], i == currentRun));
                }


                return data;
            }
        }

        /// <summary>
        /// All three wait legs map to the WaitTimeLeg1 step, and RunComplete maps to Run1. Any
        /// state without a case throws InvalidOperationException, so a new model state needs a case
        /// here.
        /// </summary>
        public EnumFixedDistance1Step CurrentFixedDistance1Step
        {
            get
            {
                switch (myModel.CurrentState)
                {
                    case EnumFixedDistance1State.ConfirmPressKeyboardButton:
                        return EnumFixedDistance1Step.ConfirmPressKeyboardButton;

                    case EnumFixedDistance1State.ConfirmLineUpA:
                        return EnumFixedDistance1Step.ConfirmLineUpA;

                    case EnumFixedDistance1State.Run1DriveToB:
                        return EnumFixedDistance1Step.Run1DriveToB;

                    case EnumFixedDistance1State.Run1Runby1:
                        {
                            return EnumFixedDistance1Step.Run1;
                        }

                    case EnumFixedDistance1State.WaitTimeLeg1:
                        return EnumFixedDistance1Step.WaitTimeLeg1;

                    case EnumFixedDistance1State.WaitTimeLeg2:
                        return EnumFixedDistance1Step.WaitTimeLeg1;

                    case EnumFixedDistance1State.WaitTimeLeg3:
                        return EnumFixedDistance1Step.WaitTimeLeg1;

                    case EnumFixedDistance1State.Run2DriveToA:
                        return EnumFixedDistance1Step.Run2DriveToA;

                    case EnumFixedDistance1State.Run2Runby2:
                        return EnumFixedDistance1Step.Run2;

                    case EnumFixedDistance1State.Run1Complete:
                        return EnumFixedDistance1Step.Run1Complete;

                    case EnumFixedDistance1State.Run2Complete:
                        return EnumFixedDistance1Step.Run2Complete;

                    case EnumFixedDistance1State.RunComplete:
                        return EnumFixedDistance1Step.Run1;

                    default:
                        throw new InvalidOperationException("Unknown EnumFixedDistanceState not handled!");
                }
            }
        }

        public string Instruction1
        {
            get
            {
                // SwapPoints reverses the order of the two points: Instruction1 names B and
                // Instruction2 names A when it is set.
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

        public string Distance1
        {
            get
            {
                int distanceInMm = myModel.Distance1;

                // Only -1 gives an empty string. Any other value, including the 0 written by
                // DistanceSkippedSelected, is shown as invariant digits, so 1234 gives "1234".
                return distanceInMm == -1 // -1 is error response
                           ? string.Empty
                           : distanceInMm.ToString(CultureInfo.InvariantCulture);
            }
        }

        public string Distance2
        {
            get
            {
                int distanceInMm = myModel.Distance2;

                return distanceInMm == -1 // -1 is error response
                           ? string.Empty
                           : distanceInMm.ToString(CultureInfo.InvariantCulture);
            }
        }

        private Visibility distanceSkipButtonsVisibility = Visibility.Hidden;
        public Visibility DistanceSkipButtonsVisibility
        {
            get { return distanceSkipButtonsVisibility; }
            set
            {
                // Raises the notification even when the value has not changed.
                distanceSkipButtonsVisibility = value;
                NotifyOfPropertyChange(() => DistanceSkipButtonsVisibility);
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

        protected override async System.Threading.Tasks.Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
        {
            Trace.WriteLine(this.GetType().Name + ".Deactivate() entered.");

            // Both the keyboard detour and forward navigation skip StopCommsResources and Dispose,
            // so the model and its comms survive into the next page or the return from the
            // keyboard.
            if (!_keyboardInvokedFlag && !changingPage)
            {
                myModel.StopCommsResources();
                // Dispose any model as not required.
                myModel.Dispose();
            }
            // Cleared on every deactivation, so a later deactivation that was not preceded by
            // CanWizardMoveForward disposes the model. _keyboardInvokedFlag is not cleared here
            // but in OnActivateAsync.
            changingPage = false;

            await base.OnDeactivateAsync(close, cancellationToken);
        }

        public override bool CanWizardMoveForward()
        {
            // Set before the base check so the following OnDeactivate keeps the model alive; that
            // deactivation clears the flag again.
            changingPage = true;
            return base.CanWizardMoveForward();
        }

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            Trace.WriteLine(this.GetType().Name + ".OnActivate() : Entered.");

            // Published before the keyboard check, so the busy indicator is also cleared when
            // returning from the keyboard.
            EA.Publish(new WizardContentBusyIndicatorMessage(false));

            // Returning from the keyboard finds the model still live with comms running, so
            // InitiateComms and the method-type setup are not repeated.
            if (_keyboardInvokedFlag)
            {
                _keyboardInvokedFlag = false;
                return;
            }

            myModel.InitiateComms();

            // Each call forwards to the model; comms have been initiated just before.
            if (GetFixedDistanceMethodType() == EnumFixedDistanceMethodType.Pulse2)
            {
                myModel.GetExistingWFactorFromTachograph();
            }
            else if (GetFixedDistanceMethodType() == EnumFixedDistanceMethodType.FixedDistance1Skip)
            {
                DistanceSkipButtonsVisibility = Visibility.Visible;
            }
        }
        
        public void DistanceTextBoxSelected()
        {
            // The length limits are the digit counts of the bounds. For example, MinDistance 10
            // and MaxDistance 99999 give lengths 2 and 5. KvmEnterPressed receives the entered
            // text.
            ParameterEx parameterEx = new ParameterEx
            {
                ParamIdentifier = WPResources.EnterDistance,
                ParamContent = string.Empty,
                DataType = KeyboardDataType.Numeric,
                MinParamValue = myModel.MinDistance,
                MaxParamValue = myModel.MaxDistance,
                MinParamLength = myModel.MinDistance.ToString().Length,
                MaxParamLength = myModel.MaxDistance.ToString().Length,
                EnterPressed = KvmEnterPressed,
                KeyboardType = KeyboardInputType.KBD_DATA_INPUT
            };

            // Set before publishing, so any deactivation caused by opening the keyboard keeps the
            // model alive.
            _keyboardInvokedFlag = true;
            EA.Publish(new InvokeKeyboardSubWizardMessage(parameterEx));
        }

        public void DistanceSkippedSelected()
        {
            // A skip records 0, so both distance properties then show "0" rather than blank.
            myModel.SetDistanceMeasured(0);

            NotifyPropertyChanged("Distance1");
            NotifyPropertyChanged("Distance2");
        }

        void KvmEnterPressed(string outputContent)
        {
            // int.Parse uses the current culture and throws on empty or non-numeric text. The
            // keyboard request was made with the Numeric data type and the model's min/max bounds.
            int distanceEntered = int.Parse(outputContent);

            this.myModel.SetDistanceMeasured(distanceEntered);
            
            NotifyPropertyChanged("Distance1");
            NotifyPropertyChanged("Distance2");
        }
    }
}
