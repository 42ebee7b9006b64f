/*
 * Edits the serial number on an on-screen number pad prefilled with the value read from the
 * database. Pressing Enter starts a background task that writes the entered text to the database
 * and then to the board. That task shows a busy indicator meanwhile and reports any error as a
 * threading exception message. Del removes a character. Whenever the page deactivates, the model
 * releases the COM port.
 */
using Fenmerex.WP.Applications.Diagnostics.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Diagnostics.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;
using System.Globalization;
using System.Threading.Tasks;

namespace Fenmerex.WP.Applications.Diagnostics.Libraries.PL.ViewModels.Pages
{
    public class SerialNumberViewModel : PageViewModel, ISerialNumberViewModel
    {
        #region variables
        private readonly ISerialNumberModel _model;
        #endregion

        #region constructor
        public SerialNumberViewModel(ISerialNumberModel model)
        {
            CanNext = false;
            _model = model;
            base.Description = WPResources.WPOptimoSerialNumber;
            HomeButtonAction = EnumHomeButtonAction.DiagnosticsChain;
            // The keyboard is built during construction, so the model's database and board reads
            // run as soon as the page object is created.
            Keyboard = CreateKeyboard();
        }
        #endregion

        #region properties
        public string SerialNumber { get; private set; }

        private NumPadViewModel keyboard;

        public NumPadViewModel Keyboard
        {
            get { return keyboard; }
            set
            {
                keyboard = value;
                NotifyOfPropertyChange(() => Keyboard);
            }
        }
        #endregion

        #region methods
        private NumPadViewModel CreateKeyboard()
        {
            // Input must be exactly 10 characters long. The parameter is alphanumeric while
            // InitKeys builds the keys, and its data type is switched to numeric only after that.
            Parameter serialNumberParam = new Parameter()
            {
                ParamIdentifier = WPResources.WPOptimoSerialNumber,
                DefaultContent = _model.GetSerialNumberFromDb(),
                MinParamLength = 10,
                MaxParamLength = 10,
                ParameterType = KeyboardInputType.AlphaNumeric,
                DataType = KeyboardDataType.String
            };

            var serialNumberFromIfBoard = _model.GetSerialNumberFromIfBoard();

            NumPadViewModel kb = new NumPadViewModel(serialNumberParam, CultureInfo.CurrentCulture.Name);
            kb.ButtonPressed += Keyboard_ButtonPressed;
            kb.InitKeys();
            kb.Parameter.DataType = KeyboardDataType.Numeric;

            return kb;
        }

        private void Keyboard_ButtonPressed(object sender, ButtonEventArgs e)
        {
            // The sender is cast directly, so a ButtonPressed raised by anything other than an
            // ActionButton throws InvalidCastException. Actions other than Del and Enter are
            // ignored here.
            ActionButton btn = (ActionButton)sender;
            if (btn.Action == BtnAction.Del)
                keyboard.Delete();
            else if(btn.Action == BtnAction.Enter)
            {
                // The update runs on the thread pool and is not awaited, so the handler returns at
                // once and each Enter press starts another update.
                Task.Run(() => UpdateSerialNumberAsync());
            }
        }

        private async Task UpdateSerialNumberAsync()
        {
            EA.Publish(new WizardContentBusyIndicatorMessage(true, WPResources.PleaseWait, false));
            // The text is read once at the start, so keys pressed while the writes run do not
            // change the number being stored.
            var serialNumber = keyboard.OutputContent;

            try
            {
                // The database is written before the board. If the board update fails, the
                // database already holds the new number.
                await _model.UpdateSerialNumberInDb(serialNumber);
                await _model.UpdateSerialNumberInIfBoard(serialNumber);
            }
            catch (System.Exception exception)
            {
                // Nothing awaits this task, so the model's own error is reported here, and the busy
                // indicator is cleared below.
                EA.Publish(new ThreadingExceptionMessage(this, exception));
            }

            EA.Publish(new WizardContentBusyIndicatorMessage(false, null));
        }

        /// <summary>
        /// The COM port is released on every deactivation, whether or not a close is requested,
        /// before the base deactivation runs.
        /// </summary>
        protected override Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
        {
            _model.ReleaseComPort();
            return base.OnDeactivateAsync(close, cancellationToken);
        }
        #endregion
    }
}
