/*
 * Wizard page that unlocks the application with a product key. When the view loads, it asks the
 * key model whether application code 10 is registered. If it is, the page enables Next and
 * auto-advances; otherwise it shows the serial number and a security keypad for a 48-character
 * key, which can be typed or loaded from a file. Pressing Enter checks the key with the model,
 * stores it and enables Next when accepted, or shows a message that matches the failure.
 * Cryptographic errors from the model are traced and shown as a decryption failure instead of
 * escaping.
 */
using System;
using System.Globalization;
using System.Security;
using System.Security.Cryptography;
using Microsoft.Win32;
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.BL.Models;
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.ViewModels;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using System.Diagnostics;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.BL.Models;
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.PL.ViewModels;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Pages.Generic;
using System.IO;

namespace Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Libraries.PL.ViewModels.Dialogs
{
    /// <summary>
    /// The Product Key ViewModel
    /// </summary>
    public class ProductKeyViewModel : PageViewModel, IProductKeyViewModel
    {
        #region Fields

        private readonly IProductKeyModel _keyModel;
        /// <summary>
        /// The same code is passed to the registration query, the check and the store call.
        /// </summary>
        private readonly byte _appCode;

        #endregion

        #region Properties

        private string serialNumber;
        public string SerialNumber
        {
            get => serialNumber;
            set
            {
                serialNumber = value;
                NotifyOfPropertyChange(() => SerialNumber);
            }
        }

        private SecurityKeyPadViewModel _sreKeyboard;
        public SecurityKeyPadViewModel SreKeyboard
        {
            get => _sreKeyboard;
            set
            {
                _sreKeyboard = value;
                NotifyOfPropertyChange(() => SreKeyboard);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The Product Key View Model Constructor
        /// </summary>
        /// <param name="keyModel"></param>
        public ProductKeyViewModel(IProductKeyModel keyModel)
        {
            // A null model fails at construction with ApplicationFatalError rather than later,
            // when the view loads.
            if (keyModel == null)
            {
                throw new SyleliaException("IProductKeyModel is null",
                    new ArgumentNullException(),
                    EnumErrorCode.ApplicationFatalError,
                    new SyleliaAppExtendedExceptionInfo());
            }

            _keyModel = keyModel;
            _appCode = 10;

            Description = WPResources.WP1318CS;

            // Only Cancel is available at first; Next is enabled later by a registered product or
            // an accepted key.
            CanNext = false;
            CanFinish = false;
            CanPrevious = false;
            CanCancel = true;
            CanHelp = false;
        }

        #endregion

        #region Methods

        protected override void OnViewLoaded(object view)
        {
            try
            {
                // When the product is already registered, the page enables Next and publishes
                // AutoAdvanceWizardMessage without building the keypad, so SreKeyboard stays unset
                // in this case.
                if (_keyModel.IsProductRegistered(_appCode))
                {
                    CanNext = true;
                    EA.Publish(new AutoAdvanceWizardMessage());
                }
                else
                {
                    SerialNumber = WPResources.WPOptimoSerialNumber + ": " + _keyModel.GetSerialNumber();
                    // MinParamLength and MaxParamLength are both 48, which gives the keypad a
                    // fixed key length.
                    var parameter = new Parameter
                    {
                        ParamIdentifier = WPResources.WPProductKey + ": ",
                        ParamContent = string.Empty,
                        MinParamLength = 48,
                        MaxParamLength = 48,
                        DataType = Common.Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.Strings
                    };

                    SreKeyboard = CreateKeyboard(parameter);

                    base.OnViewLoaded(view);
                }
            }
            catch (CryptographicException e)
            {
                // Logs the message and stack trace, then still completes the base view loading,
                // with the error shown on the keypad.
                Trace.WriteLine(e.Message);
                Trace.WriteLine(e.StackTrace);
                SreKeyboard.ErrorMessage = WPResources.WPProductKeyDecryptionFailed;
                base.OnViewLoaded(view);
            }
        }

        /// <summary>
        /// Creates the specific custom keyboards
        /// </summary>
        /// <param name="parameter"></param>
        private SecurityKeyPadViewModel CreateKeyboard(Parameter parameter)
        {
            // Only ButtonPressed is subscribed; Cancel, LoadText and Enter are all handled there.
            var result = new SecurityKeyPadViewModel(parameter, CultureInfo.CurrentCulture.Name);

            result.ButtonPressed += ButtonPressed;

            result.InitKeys();
            result.ResetFields();
            return result;
        }

        /// <summary>
        /// The Keyboard Button Handler
        /// </summary>
        private void ButtonPressed(object sender, ButtonEventArgs e)
        {
            // The sender must be an ActionButton. The three checks below are separate ifs, but one
            // press carries a single Action, so at most one branch runs.
            var button = (ActionButton)sender;

            if (button.Action == BtnAction.Cancel)
            {
                EA.Publish(new CloseWizardMessage());
            }
            //Load Button on UpDate Keyboard
            if (button.Action == BtnAction.LoadText)
            {
                // The file's whole text becomes the key without trimming, so a trailing line break
                // counts toward the 48-character length.
                var dialog = new OpenFileDialog();
                var dlgResult = dialog.ShowDialog();
                if (dlgResult == true)
                {
                    SreKeyboard.OutputContent = File.ReadAllText(dialog.FileName);
                    // CurrentIndex is set to the loaded length, for example 48 for a key of valid
                    // length.
                    SreKeyboard.CurrentIndex = SreKeyboard.OutputContent.Length;
                    if (SreKeyboard.CheckMinMaxLength())
                    {
                        SreKeyboard.ErrorMessage = string.Empty;
                        SreKeyboard.KeyCorrectVis = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        // Text that fails the length check is discarded, the decryption-failed
                        // text is shown, and the correct-key marker is hidden.
                        SreKeyboard.OutputContent = string.Empty;
                        SreKeyboard.ErrorMessage = WPResources.WPProductKeyDecryptionFailed;
                        SreKeyboard.KeyCorrectVis = System.Windows.Visibility.Hidden;
                    }
                }
            }
            if (button.Action == BtnAction.Enter)
            {
                try
                {
                    // Outcomes come back as EnumCheckProductKeyResult values. Only
                    // CryptographicException is caught below; other exceptions propagate.
                    var result = _keyModel.CheckProductKey(_appCode, SreKeyboard.OutputContent);

                    switch (result)
                    {
                        case EnumCheckProductKeyResult.ProductKeyAccepted:
                            // The key is stored only after the model accepts it. Enter is then
                            // disabled so the same key cannot be submitted twice, and
                            // ParentRefresh is called after CanNext changes.
                            _keyModel.StoreProductKey(_appCode, SreKeyboard.OutputContent);
                            SreKeyboard.ErrorMessage = WPResources.WPProductKeyAccepted + Environment.NewLine +
                                                       WPResources.WPPressNextToContinue;
                            //Disable duplicate input for successful entry
                            SreKeyboard.EnterKeyButtonEnabled = false;
                            CanNext = true;
                            ParentRefresh();
                            break;
                        case EnumCheckProductKeyResult.DecryptionFailed:
                            SreKeyboard.ErrorMessage = WPResources.WPProductKeyDecryptionFailed;
                            break;
                        case EnumCheckProductKeyResult.IdMismatch:
                            SreKeyboard.ErrorMessage = WPResources.WPProductKeyIdMismatch;
                            break;
                        case EnumCheckProductKeyResult.SerialMismatch:
                            SreKeyboard.ErrorMessage = WPResources.WPProductKeySerialMismatch;
                            break;
                        // Any other result leaves the keypad message unchanged.
                        default:
                            break;
                    }
                }
                catch (CryptographicException ex)
                {
                    // Handled as on view load: the error is traced and decryption failed is shown,
                    // while CanNext is not changed.
                    Trace.WriteLine(ex.Message);
                    Trace.WriteLine(ex.StackTrace);
                    SreKeyboard.ErrorMessage = WPResources.WPProductKeyDecryptionFailed;
                }
            }
        }
        #endregion
    }
}
