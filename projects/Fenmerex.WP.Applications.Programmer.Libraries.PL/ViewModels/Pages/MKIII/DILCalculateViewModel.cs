using System;
using System.Windows;
using System.Linq.Expressions;
using System.Threading;
using System.Globalization;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.PL.ViewModels.Dialogs;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    /// <summary>
    /// The viewmodel for the KPV200 DIL Calculation.
    /// </summary>
    public class DILCalculateViewModel : KeyPadPageViewModel, IHandle<DilSettingsCalculatedMessage>
    {
        /// <summary>
        /// Holds the W factor typed on the keypad; it is reset to 0 once a calculation result has
        /// been shown.
        /// </summary>
        int _wFactor;
        Visibility _wFactorMessageVisible;

        private string _dilSettings = string.Empty;
        private string _calcWFactor = string.Empty;
        private string _calcKFactor = string.Empty;
        private string _errorMessage = string.Empty;

        ValueUpdater _wFactorUpdater;
               
        readonly IDILCalculateModel _model;
        readonly ITachoType _tachoType;

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title string.</value>
        public string Title { get; set; }

        /// <summary>
        /// Gets  the description.
        /// </summary>
        /// <value>The description.</value>
        public override string Description
        {
            get
            {
                return WPResources.DILCalculate;
            }
            protected set
            {
                base.Description = value;
            }
        }

        /// <summary>
        /// Gets or sets the w factor.
        /// </summary>
        /// <value>The w factor.</value>
        public int WFactor
        {
            get { return _wFactor; }
            set
            {
                _wFactor = value;
                NotifyOfPropertyChange(() => WFactor);
                // The range check result is discarded, so the setter never rejects a value or
                // changes visibility by itself.
                _model.WFactorInRange(_wFactor);
            }
        }

        /// <summary>
        /// Gets or sets the visibility of the w-factor message.
        /// </summary>
        /// <value>The w factor message visible.</value>
        public Visibility WFactorMessageVisible
        {
            get { return _wFactorMessageVisible; }
            set
            {
                _wFactorMessageVisible = value;
                NotifyOfPropertyChange(() => WFactorMessageVisible);
            }
        }

        private ValueUpdater WFactorUpdater
        {
            get
            {
                // Built lazily on first use, which is during construction, so _tachoType must
                // already be set by then.
                if (_wFactorUpdater == null)
                {
                    // MaxParamLength follows the digit count of the tacho's maximum W factor; for
                    // example a maximum of 65535 allows at most five digits.
                    _wFactorUpdater = new ValueUpdater
                    {
                        MinParamValue = 0,
                        MaxParamValue = 1000000,
                        MinParamLength = 4,
                        MaxParamLength = _tachoType.WFactorMax.ToString(CultureInfo.InvariantCulture).Length,
                        ParameterType = KeyboardInputType.Numpad,
                        DataType = KeyboardDataType.Numeric,

                        KeyPressed = kpvm => WFactor = int.Parse(kpvm.OutputContent),
                        ButtonPressed = kpvm => WFactor = string.IsNullOrWhiteSpace(kpvm.OutputContent) ? 0 : int.Parse(kpvm.OutputContent)
                    };
                }
                return _wFactorUpdater;
            }
        }

        /// <summary>
        /// Gets or sets the dil settings.
        /// </summary>
        /// <value>The dil settings.</value>
        public string DilSettings
        {
            get
            {
                return _dilSettings;
            }
            set
            {
                _dilSettings = value;
                NotifyOfPropertyChange(() => DilSettings);
            }
        }

        /// <summary>
        /// Gets or sets the calculated w factor.
        /// </summary>
        /// <value>The calculated w factor.</value>
        public string CalculatedWFactor
        {
            get
            {
                return _calcWFactor;
            }
            set
            {
                _calcWFactor = value;
                NotifyOfPropertyChange(() => CalculatedWFactor);
            }
        }

        /// <summary>
        /// Gets or sets the calculated k factor.
        /// </summary>
        /// <value>The calculated k factor.</value>
        public string CalculatedKFactor
        {
            get
            {
                return _calcKFactor;
            }
            set
            {
                _calcKFactor = value;
                NotifyOfPropertyChange(() => CalculatedKFactor);
            }
        }

        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        /// <value>The error message.</value>
        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                _errorMessage = value;
                NotifyOfPropertyChange(() => ErrorMessage);
            }
        }
       
        /// <summary>
        /// Initializes a new instance of the <see cref="DILCalculateViewModel" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <exception cref="System.ArgumentNullException">model</exception>
        public DILCalculateViewModel(IDILCalculateModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            _model = model;
            Title = _model.Title;
            _tachoType = _model.GetCurrentTacho();

            // The keypad is built from WFactorUpdater, which reads _tachoType, so this must come
            // after GetCurrentTacho.
            Keypad = MakeKeyPad(WFactorUpdater);
            CanNext = false;            
            // Subscribing lets HandleAsync receive the DilSettingsCalculatedMessage published
            // after GetDilSettings.
            EA.Subscribe(this);
        }

        /// <summary>
        /// Populates the control using the model..
        /// </summary>
        public override void Populate()
        {
            // Clears the wizard's busy indicator; this page has nothing to load before showing.
            EA.Publish(new WizardContentBusyIndicatorMessage(false));
        }

        /// <summary>
        /// Handles the button press for each button.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ButtonEventArgs" /> instance containing the event data.</param>
        protected override void ButtonPressed(object sender, ButtonEventArgs e)
        {
            var button = (ActionButton)sender;
            if (button.Action == BtnAction.Back)
            {
                // do nothing for back key
                return;
            }
            // "Next" is reused as the "DIL Settings" button: it starts a calculation and returns
            // without navigating.
            if (button.Action == BtnAction.Next)
            {
                // Account for the situation where the user clicks "DIL Settings"
                // after changing the w factor but without hitting enter
                // (which will update the actual settings) first. To avoid confusion, we will reset the 
                // display of the error messages and DIL settings.
                CalculatedWFactor = string.Empty;
                CalculatedKFactor = string.Empty;
                DilSettings = string.Empty;
                // The entry is cleared before calculating; WFactor still holds the last typed
                // value, which is what gets sent.
                Keypad.Parameter.ParamContent = string.Empty;

                // user pressed "DIL Settings" button. Perform the calc.           
                _model.GetDilSettings(WFactor);
                WFactorMessageVisible = Visibility.Visible;

                //DO NOT allow the the page to navigate away
                return;
            }
            if (button.Action == BtnAction.Cancel)
            {
                // Removes the last typed character; with one or zero characters left, the entry
                // becomes empty.
                Keypad.OutputContent = Keypad.OutputContent.Length > 1 ?
                                                    Keypad.OutputContent.Substring(0, Keypad.OutputContent.Length - 1) : string.Empty;
                Keypad.Parameter.ParamContent = Keypad.OutputContent;
                // An empty entry leaves WFactor at its previous value rather than setting it to 0.
                if (Keypad.Parameter.ParamContent.Length > 0)
                {
                    WFactor = int.Parse(Keypad.Parameter.ParamContent);
                }
                base.ButtonPressed(sender, e);
            }
        }

        /// <summary>
        /// Handles any key press.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        protected override void KeyPressed(object sender, EventArgs e)
        {
            // Any keystroke invalidates the previous result, so all result fields are cleared
            // before the base class handles the key.
            ErrorMessage = string.Empty;
            DilSettings = string.Empty;
            CalculatedWFactor = string.Empty;
            CalculatedKFactor = string.Empty;            
            base.KeyPressed(sender, e);
        }

        /// <summary>
        /// Handle the DIL settings calculated message.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        public Task HandleAsync(DilSettingsCalculatedMessage message, CancellationToken cancellationToken)
        {
            // Shows the W factor that was used for the calculation, taken before WFactor is reset
            // below.
            CalculatedWFactor = WFactor.ToString(CultureInfo.InvariantCulture);
            CalculatedKFactor = message.KFactor.ToString(CultureInfo.InvariantCulture);

            if (message.Valid)
            {
                // Index 0 of Settings is skipped; switches are numbered from 1. For example,
                // settings {x, true, false, true} display as "1__3".
                for (int i = 1; i < message.Settings.Length; i++)
                {
                    if (message.Settings[i])
                    {
                        // Appends to whatever DilSettings already holds; this depends on Next or a
                        // keystroke having cleared it first.
                        DilSettings += i;
                    }
                    else
                    {
                        DilSettings += "__";
                    }
                }
            }
            else
            {
                DilSettings = WPResources.WPInvalid;
            }
            // Reset so the next calculation starts from a fresh entry.
            WFactor = 0;            
            return Task.CompletedTask;
        }
    }
}
