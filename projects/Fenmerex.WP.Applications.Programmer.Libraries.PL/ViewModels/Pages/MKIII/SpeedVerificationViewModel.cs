/*
 * Shows the live speed during speed verification. Init checks and stores the model, disables Next
 * and starts pulse capture; speed messages update Speed; deactivation unsubscribes and disposes
 * the model. The parameterless constructor leaves subscription and Init to a derived class, while
 * the other constructor does both.
 */
using System;
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class SpeedVerificationViewModel : PageViewModel, IHandle<IRollingRoadSpeedMessage>
    {
        #region Fields
        private ISpeedVerificationModel myModel;

        private string speed;
        #endregion

        #region Properties
        public string Speed
        {
            get { return speed; }
            set 
            {
                speed = value;
                NotifyOfPropertyChange(() => Speed);
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Sets up nothing: a derived class must subscribe and call Init itself, and
        /// OnDeactivateAsync expects myModel to be set.
        /// </summary>
        public SpeedVerificationViewModel()
        {
        }

        public SpeedVerificationViewModel(ISpeedVerificationModel model)
        {
            EA.Subscribe(this);

            Init(model);
        }
        #endregion

        #region Overrides of PageViewModel
        public override bool Cancel()
        {
            // Cancel always succeeds without stopping capture; the model is released on
            // deactivation.
            return true;
        }
        #endregion

        #region Overrides of Screen

        protected override System.Threading.Tasks.Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
        {
            EA.Unsubscribe(this);
            // Disposes whichever model Init stored.
            myModel.Dispose();
            return base.OnDeactivateAsync(close, cancellationToken);
        }
        #endregion

        #region public Method

        public void Init(ISpeedVerificationModel model)
        {
            // A null model throws before any property or field is changed.
            if (model == null)
                throw new ArgumentNullException("model");

            Description = Resources.Properties.WPResources.SpeedVerification;
            CanNext = false;

            myModel = model;

            // A known L factor selects wheel pulse capture; an L factor of 0 selects roller pulse
            // capture.
            if (myModel.LFactor != 0)
            {
                myModel.StartWheelPulseCapture();
            }
            else
            {
                myModel.StartRollerPulseCapture();
            }
        }
        #endregion

        #region Implementation of IHandle<IRollingRoadSpeedMessage>

        public System.Threading.Tasks.Task HandleAsync(IRollingRoadSpeedMessage message, System.Threading.CancellationToken cancellationToken)
        {
            // The speed comes in tenths of km/h (the comms helper's x10), as the Ixladex page reads it:
            // 396 shows as "39.6", one decimal in the current culture.
            Speed = (message.Speed / 10d).ToString("0.0");
            return System.Threading.Tasks.Task.CompletedTask;
        }

        #endregion
    }
}
