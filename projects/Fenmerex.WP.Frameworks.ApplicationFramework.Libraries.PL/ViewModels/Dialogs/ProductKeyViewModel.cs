/*
 * Wizard page that asks for a product key and registers it through IProductKeyModel. When the view
 * loads, it builds a SecurityKeyPadViewModel for a string whose minimum and maximum length are
 * both 48. If the product is already registered, it enables Next and publishes
 * AutoAdvanceWizardMessage; otherwise it shows the serial number. The pad's buttons close the
 * wizard, load a key from a file, or check the typed key and store it when the model returns Ok.
 * Every model call uses the same application code, and a CryptographicException becomes the
 * decryption-failed message on the pad.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Forms;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.BL.Models;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.PL.ViewModels;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Resources.Properties;
using static Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.PL.ViewModels.Dialogs
{
    public class ProductKeyViewModel : PageViewModel, IProductKeyViewModel
    {
        #region Fields

        private readonly IProductKeyModel _keyModel;

        /// <summary>
        /// Set once in the constructor and passed unchanged to every registration, check and store
        /// call.
        /// </summary>
        private byte _appCode;

        private string serialNumber;

        private SecurityKeyPadViewModel _sreKeyboard;

        #endregion

        #region Properties

        /// <summary>
        /// Set only when the product is not registered: the label text followed by the model's
        /// serial number.
        /// </summary>
        public string SerialNumber
        {
            get { return serialNumber; }
            set
            {
                serialNumber = value;
                NotifyOfPropertyChange(() => SerialNumber);
            }
        }
        public SecurityKeyPadViewModel SreKeyboard
        {
            get { return _sreKeyboard; }
            set
            {
                _sreKeyboard = value;
                NotifyOfPropertyChange(() => SreKeyboard);
            }
        }
        #endregion

        #region Constructors
        public ProductKeyViewModel(IProductKeyModel keyModel)
        {
            // A null model throws SyleliaException with GenericUnknownError here, not on first
            // use.
            if (keyModel == null)
            {
                throw new SyleliaException("IProductKeyModel is null",
                                       new ArgumentNullException(),
                                       EnumErrorCode.GenericUnknownError,
                                       new SyleliaAppExtendedExceptionInfo());
            }

            _keyModel = keyModel;

            _appCode = 10;

            Description = WPResources.WP1318CS;

            // Only Cancel starts enabled. Next is enabled once a key is accepted or when the
            // product is already registered.
            CanNext = false;
            CanFinish = false;
            CanPrevious = false;
            CanCancel = true;
            CanHelp = false;
        }
        #endregion

        #region Methods

        /// <summary>
        /// base.OnViewLoaded runs only when the page stays in use, that is, when the product is not
        /// registered or a model call throws. In the registered branch it is skipped and the wizard
        /// is asked to advance.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            // The keyboard is made before the stored key is read, so a key that does not decrypt
            // is reported on it.
            var parameter = new Parameter
                                {
                                    ParamIdentifier = WPResources.WPProductKey + ": ",
                                    ParamContent = string.Empty,
                                    MinParamLength = 48,
                                    MaxParamLength = 48,
                                    DataType = KeyboardDataType.String
                                };

            SreKeyboard = CreateKeyboard(parameter);

            try
            {
                if (_keyModel.IsProductRegistered(_appCode))
                {
                    CanNext = true;
                    EA.Publish(new AutoAdvanceWizardMessage());
                }
                else
                {
                    SerialNumber = WPResources.WPOptimoSerialNumber + ": " + _keyModel.GetSerialNumber();

                    base.OnViewLoaded(view);
                }
            }
            catch (CryptographicException exception)
            {
                // Either model call can throw here. The trace keeps the details, while the user
                // sees only the decryption-failed message and the page loads as usual.
                Trace.WriteLine(exception.Message);
                Trace.WriteLine(exception.StackTrace);
                SreKeyboard.ErrorMessage = WPResources.WPProductKeyDecryptionFailed;
                base.OnViewLoaded(view);
            }
        }

        /// <summary>
        /// ResetFields runs after InitKeys on the new pad. Only ButtonPressed is hooked, so plain
        /// key presses raise nothing on this page.
        /// </summary>
        private SecurityKeyPadViewModel CreateKeyboard(Parameter parameter)
        {
            SecurityKeyPadViewModel keypad = new SecurityKeyPadViewModel(parameter,
                                                                          System.Globalization.CultureInfo
                                                                              .CurrentCulture.Name);

            keypad.ButtonPressed += ButtonPressed;
            keypad.InitKeys();
            keypad.ResetFields();

            return keypad;
        }

        /// <summary>
        /// The sender must be an ActionButton, or the cast throws. The three tests are separate
        /// ifs, but a button has one Action, so at most one branch runs.
        /// </summary>
        private void ButtonPressed(object sender, ButtonEventArgs e)
        {
            ActionButton button = (ActionButton)sender;

            if (button.Action == BtnAction.Cancel)
            {
                EA.Publish(new CloseWizardMessage());
            }
            if (button.Action == BtnAction.Load)
            {
                using (OpenFileDialog ofd = new OpenFileDialog())
                {

                    // If the dialog is cancelled, nothing on the pad changes.
                    if (ofd.ShowDialog() == DialogResult.OK)
                    {
                        // The whole file text, including any line break at its end, replaces the
                        // pad content, and CurrentIndex is set to its length.
                        SreKeyboard.OutputContent = File.ReadAllText(ofd.FileName);
                        SreKeyboard.CurrentIndex = SreKeyboard.OutputContent.Length;
                        // If the length check fails, the content is cleared and the
                        // decryption-failed message is reused. KeyCorrectVis is made visible only
                        // for content that passes the check.
                        if (SreKeyboard.CheckMinMaxLength())
                        {
                            SreKeyboard.ErrorMessage = string.Empty;
                            SreKeyboard.KeyCorrectVis = Visibility.Visible;
                        }
                        else
                        {
                            SreKeyboard.OutputContent = string.Empty;
                            SreKeyboard.ErrorMessage = WPResources.WPProductKeyDecryptionFailed;
                            SreKeyboard.KeyCorrectVis = Visibility.Hidden;
                        }
                    }
                }
            }
            if (button.Action == BtnAction.Enter)
            {
                try
                {
                    // The key is stored only after the model returns Ok. A CryptographicException
                    // from the check or the store jumps to the catch before CanNext is set, so
                    // Next stays disabled.
                    EnumCheckProductKeyResult result = _keyModel.CheckProductKey(_appCode, SreKeyboard.OutputContent);
                    switch (result)
                    {
                        case EnumCheckProductKeyResult.Ok:
                            _keyModel.StoreProductKey(_appCode, SreKeyboard.OutputContent);
                            SreKeyboard.ErrorMessage = WPResources.WPProductKeyAccepted + Environment.NewLine + WPResources.WPPressNextToContinue;
                            // Disabling Enter stops an accepted key from being checked and stored
                            // again. ParentRefresh follows the CanNext change.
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
                        case EnumCheckProductKeyResult.SerialNumberMismatch:
                            SreKeyboard.ErrorMessage = WPResources.WPProductKeySerialMismatch;
                            break;
                        // Any other result leaves the previous error message in place.
                        default:
                            break;
                    }
                }
                catch (CryptographicException exception)
                {
                    Trace.WriteLine(exception.Message);
                    Trace.WriteLine(exception.StackTrace);
                    SreKeyboard.ErrorMessage = WPResources.WPProductKeyDecryptionFailed;
                }
            }
        }
        #endregion
    }
}
