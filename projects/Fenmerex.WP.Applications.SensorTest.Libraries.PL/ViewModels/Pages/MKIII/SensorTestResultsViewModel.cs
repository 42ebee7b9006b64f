/*
 * Shows the live sensor speed while a sensor test runs and marks the test failed when the model
 * reports a failure. Activation starts the test, and deactivation stops it and disposes the model.
 * The model's SpeedCalculated event updates the speed, and SensorTestFailed sets the status text
 * and stops the test. When the speed drops to zero after a positive reading, the handler steps the
 * displayed value down to zero in at most five visible steps instead of jumping there. Populate
 * disables both navigation buttons.
 */
using System;
using System.Threading;
using Caliburn.Micro;
using Fenmerex.WP.Applications.SensorTest.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SensorTest.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.XCut.EventArgs;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.SensorTest.Libraries.PL.ViewModels.Pages.MKIII
{
    public class SensorTestResultsViewModel : PageViewModel, ISensorTestResultsViewModel
    {
        /// <summary>
        /// This is the fixed target speed shown by SpeedIntoSensor, inserted into the KmPerH
        /// format.
        /// </summary>
        private const int SPEED_INTO_SENSOR = 25;
        private const string SPEEDFROMSENSOR_FORMAT = "{0:0}";
        private const short DECREMENT_TO_ZERO = 5; // After failure show decrement by 5 until it reaches zero

        private readonly ISensorTestModel _model;
        private readonly OrientationPositioning _orientationPositioning;
        private double _speed;
        /// <summary>
        /// This holds the last positive speed seen. It is the starting point of the countdown and
        /// is reset to 0 once the countdown finishes.
        /// </summary>
        private double _lastSpeed;
        private string _statusMessage;

        #region Constructor
        public SensorTestResultsViewModel(ISensorTestModel model, IPageViewContext pageViewContext)
        {
            _orientationPositioning = new OrientationPositioning(OptimoOrientation.Landscape);
            _model = model;
            if (_model != null)
            {
                _model.SpeedCalculated += _model_SpeedCalculated;
                _model.SensorTestFailed += _model_SensorTestFailed;
            }

            Description = WPResources.SensorTest;
        }

        private void _model_SensorTestFailed(object sender, EventArgs e)
        {
            StatusMessage = WPResources.TestFailed;
            _model.StopSensorTest();
        }

        private void _model_SpeedCalculated(object sender, SensorTestEventArgs e)
        {
            _speed = e.Speed;
            // A positive reading is shown at once and remembered as the countdown start.
            if (_speed > 0)
            {
                _lastSpeed = _speed;
                NotifyOfPropertyChange("SpeedFromSensor");
            }
            else
            {
                // The countdown is skipped when the last reading was also zero, so repeated zero
                // readings give no countdown.
                if (!_speed.Equals(_lastSpeed))
                {
                    _speed = _lastSpeed;
                    int value = (int)_speed;
                    while (value > 0)
                    {
                        _speed = value;
                        NotifyOfPropertyChange("SpeedFromSensor");
                        // Sleep blocks the thread that raised SpeedCalculated, once for each step
                        // shown.
                        Thread.Sleep(100);
                        // The step is ceil(last/5) for a last speed of 1 or more. A last speed of
                        // 23.7 gives (23 - 1) / 5 + 1 = 5, which shows 23, 18, 13, 8 and 3, then
                        // the loop ends at -2. A last speed below 1 skips the loop.
                        value = value - (((int)_lastSpeed - 1) / DECREMENT_TO_ZERO + 1);
                    }
                }

                _lastSpeed = 0.0;
                _speed = 0.0;
                NotifyOfPropertyChange("SpeedFromSensor");
            }
        }
        #endregion

        #region Methods

        //This function starts the Sensor test when the speed END and Generated Speed Text becomes ACTIVE
        protected override System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            _model.StartSensorTest();
            return System.Threading.Tasks.Task.CompletedTask;
        }

        //This Function stops the Sensor test when Speed END Text and Generated Speed Text becomes DEACTIVE
        protected override System.Threading.Tasks.Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
        {
            _model.StopSensorTest();
            // The test is stopped before Dispose, so it is halted while the model is still usable.
            _model.Dispose();
            return base.OnDeactivateAsync(close, cancellationToken);
        }

        #endregion

        #region Properties

        //This returns the Speed END Formatted by publishing its speed with Km per hour standard
        public string SpeedIntoSensor
        {
            get { return string.Format(WPResources.KmPerH, SPEED_INTO_SENSOR); }
        }

        //This returns the speed obtained From Sensor
        public string SpeedFromSensor
        {
            get
            {
                // Zero is written out as "0"; other values are rounded to no decimals, so 23.6
                // shows as 24.
                string value = _speed.Equals(0.0) ? "0" : string.Format(SPEEDFROMSENSOR_FORMAT, _speed);
                return string.Format(WPResources.KmPerH, value);
            }
        }
        //This returns the status message after Sensor Test
        public string StatusMessage
        {
            get { return _statusMessage; }
            set
            {
                _statusMessage = value;
                NotifyOfPropertyChange("StatusMessage");
            }
        }
        #endregion

        #region PageViewModel overrides

        public override void Populate()
        {
            CanNext = false;
            CanPrevious = false;
            ParentRefresh();
        }
        #endregion

        public OrientationPositioning Positioning
        {
            get
            {
                return _orientationPositioning;
            }
        }

    }
}
