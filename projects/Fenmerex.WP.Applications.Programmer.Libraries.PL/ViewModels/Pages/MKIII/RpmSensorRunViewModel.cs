/*
 * Presents an RPM sensor test page. The model's StateChanged event makes the page raise
 * CurrentStep, and PulsePerRevText once RotoiAvailable is reached, so bindings read both from the
 * model. When the result is ready, the user can either skip sending, which makes the wizard
 * finishable and publishes a finished message, or send the result to the tachograph through the
 * model, which enables Next and asks the wizard to advance. CanNext also decides what happens on
 * deactivation: the model is disposed only if the result was not sent.
 */
using System;
using System.Windows;
using System.Linq.Expressions;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Threading;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Common.Controls.ControlsXCut;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Helpers.UI_Utils;
using Fenmerex.WP.Common.Helpers.UI_Utils.ViewEnums;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.PL.ViewModels;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class RpmSensorRunViewModel : PageViewModel, IRpmSensorRunViewModel, System.ComponentModel.INotifyPropertyChanged
    {
        private IRpmSensorModel myModel;

        /////////////////////////////////////////////////////////////////////
        ///
        /// Constructor
        /// 
        /////////////////////////////////////////////////////////////////////
        public RpmSensorRunViewModel(IRpmSensorModel model)
        {
            myModel = model;

            // Prerequisites
            myModel.StateChanged += myModel_StateChanged;

            // SendResultsToTachograph is the only place that sets CanNext to true, and
            // OnDeactivateAsync relies on that.
            this.CanNext = false;
            Description = WPResources.REVSSensorTest;
        }

        /////////////////////////////////////////////////////////////////////
        ///
        /// Local event handlers
        /// 
        /////////////////////////////////////////////////////////////////////
        private void myModel_StateChanged(object sender, EventArgs e)
        {
            // CurrentStep is computed from the model state, so it is raised on every change, while
            // the pulses text is refreshed only once a value exists.
            NotifyPropertyChanged("CurrentStep");

            if (myModel.CurrentState == EnumRpmSensorState.RotoiAvailable)
            {
                NotifyPropertyChanged("PulsePerRevText");
            }
        }

        /////////////////////////////////////////////////////////////////////
        ///
        /// INotifyPropertyChanged Members
        /// 
        /////////////////////////////////////////////////////////////////////
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(info));
            }
        }

        /////////////////////////////////////////////////////////////////////
        ///
        /// IRpmSensorRunViewModel Members
        /// 
        /////////////////////////////////////////////////////////////////////
        public string DriveAtInstruction
        {
            get
            {
                // The instruction is formatted from the model's current test RPM on each read, and
                // this class raises no notification for it.
                return string.Format(WPResources.RunEngineAtRPMAndPress, myModel.CurrentRpmSensorTestRpm);
            }
        }

        public string PulsePerRevText
        {
            get
            {
                int pulses_per_rev = myModel.PulsesPerRev;

                // A value of -1 means no result yet, so the resource is formatted with an empty
                // argument.
                if (pulses_per_rev == -1)
                {
                    return string.Format(WPResources.PPREqualsParam, string.Empty);
                }
                else
                {
                    // The model value is in thousandths, so, for example, 8123 becomes 8.123 and
                    // is shown as "8.123", and 500 is shown as "0.500", using the current
                    // culture's decimal separator.
                    double value = (double)pulses_per_rev / 1000;
                    return string.Format(WPResources.PPREqualsParam, string.Format("{0:0.000}", Math.Round(value, 3)));
                }
            }
        }

        public EnumRpmSensorStep CurrentStep
        {
            get
            {
                EnumRpmSensorState rpm_sensor_state = myModel.CurrentState;
                // A model state without a case here makes the getter throw when a binding reads
                // it.
                switch (rpm_sensor_state)
                {
                    case EnumRpmSensorState.NotStarted:
                        return EnumRpmSensorStep.NotStarted;

                    case EnumRpmSensorState.WaitingForPulses:
                        return EnumRpmSensorStep.WaitingForPulses;

                    case EnumRpmSensorState.RotoiAvailable:
                        return EnumRpmSensorStep.RotoiAvailable;


                    default:
                        throw new InvalidOperationException("Unknown EnumRpmSensorState not handled!");
                }
            }
        }

        /////////////////////////////////////////////////////////////////////
        ///
        /// Public methods
        /// 
        /////////////////////////////////////////////////////////////////////
        public void DoNotSendResultsToTachograph()
        {
            // The wizard finishes directly. CanNext stays false, so OnDeactivateAsync disposes the
            // model.
            this.CanFinish = true;
            EA.Publish(new WizardFinishedMessage());
        }

        public void SendResultsToTachograph()
        {
            myModel.SendResultsToTachograph();
            // CanNext is set after the model sends the result and before the advance message is
            // published; it also stops OnDeactivateAsync from disposing the model.
            this.CanNext = true;
            EA.Publish(new AutoAdvanceWizardMessage());
        }

        public void StopStepCompleted()
        {
            // This is a pass-through to the model; the page changes no state of its own here.
            myModel.StopStepCompleted();
        }

        public Visibility ShowSendToTachographButtons
        {
            get
            {
                // Collapsed removes the buttons from the layout entirely when the tachograph
                // cannot be updated.
                return myModel.CurrentTachographCanBeUpdated ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            // The busy indicator is cleared before the base activation runs.
            EA.Publish(new WizardContentBusyIndicatorMessage(false));

            return base.OnActivateAsync(cancellationToken);
        }

        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            if (!this.CanNext) // True when we reach the last stage of the RPM sensor wizard
            {
                myModel.Dispose();
            }

            return base.OnDeactivateAsync(close, cancellationToken);
        }
    }
}
