/*
 * Drives a page that reads and rewrites a single RDI value through an on-screen hex keypad. The
 * user enters a four-digit hex address into RDI. ReadRDI fetches that address's bytes on a
 * background task and shows them as hex in OldValue and NewValue. WriteRDI sends the edited
 * NewValue together with the old bytes, then reads the value back. One keypad serves both fields:
 * RDIFocused and ValueFocused swap in a ValueUpdater that sends keystrokes to the matching
 * property, and any change to RDI clears both values and disables writing, so a read must succeed
 * before a write.
 */
using System.Windows;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.PL.ViewModels;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    using System;
    using System.Threading.Tasks;
    using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.PL.ViewModels.Dialogs;
    using Common.Controls.KeyboardControl.BL.Models;
    using Common.Controls.ControlsXCut.KeyBoardControl.Enums;
    using Interfaces;
    using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
    using Common.Controls.KeyboardControl.PL.ViewModels;
    using Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
    using Resources.Properties;
    using System.Linq;
    using Common.Helpers.CaliburnMicroExtensions;


    /// <summary>
    /// ViewModel for OpenChoiceReadModifyPage.xaml
    /// </summary>
    public class OpenChoiceReadModifyViewModel : HexPadPageViewModel, IOpenChoiceReadModifyViewModel
    {
        /// <summary>
        /// Device access used for reads and writes, and to reset the comms status after a failed
        /// call.
        /// </summary>
        private readonly IReadModifyModel model;
        public string Title { get; set; }
        /// <summary>
        /// Expected length of NewValue in hex characters. It starts at 4, and after each successful
        /// read or write it becomes the length of the returned hex string (3 bytes give 6). It also
        /// caps the value keypad.
        /// </summary>
        private int rdiLength = 4;
        private string oldValue;
        private string rdi;
        private string newValue;

        /// <summary>
        /// True only after a read or write succeeds; the RDI setter clears it again.
        /// </summary>
        private bool enableWrite = false;
        
        /// <summary>
        /// rdiUpdater is built once on first use, while newValueUpdater is replaced on every access
        /// to NewValueUpdater.
        /// </summary>
        private ValueUpdater rdiUpdater;
        private ValueUpdater newValueUpdater;
        private string errorMessage = string.Empty;
        
        public OpenChoiceReadModifyViewModel(IReadModifyModel model)
        {
            this.model = model;

            NewValue = string.Empty;
            RDI = string.Empty;
            OldValue = string.Empty;

            // The keypad starts bound to the address field; its left buttons are removed and only
            // the first right-hand button is kept.
            Keypad = MakeKeyPad(RDIUpdater);
            Keypad.TopPanelVisibility = Visibility.Hidden;
            Keypad.LeftButtonList = new System.Collections.ObjectModel.ObservableCollection<KeypadBtnBase>();
            Keypad.RightButtonList = new System.Collections.ObjectModel.ObservableCollection<KeypadBtnBase>() { Keypad.RightButtonList[0] };

            CanNext = false;
            Description = WPResources.READAndMODIFYDATA;

            EA.Subscribe(this);
        }

        protected override void ButtonPressed(object sender, ButtonEventArgs e)
        {
            Keypad.Delete();
            base.ButtonPressed(sender, e);
        }

        public override bool OnError()
        {
            HomeButtonAction = EnumHomeButtonAction.None;
            return true;
        }

        public string OldValue
        {
            get
            {
                return oldValue;
            }
            set
            {
                oldValue = value;
                NotifyOfPropertyChange(() => OldValue);
            }
        }
        
        public string RDI
        {
            get
            {
                return rdi;
            }
            set
            {
                // A new address invalidates whatever was read for the previous one, so both values
                // are cleared and writing stays off until ReadRDI succeeds again.
                rdi = value;
                NotifyOfPropertyChange(() => RDI);
                OldValue = string.Empty;
                NewValue = string.Empty;
                EnableWrite = false;
            }
        }
        public string NewValue
        {
            get
            {
                return newValue;
            }
            set
            {
                newValue = value;
                NotifyOfPropertyChange(() => NewValue);
            }
        }

        public bool EnableWrite
        {
            get
            {
                return enableWrite;
            }
            set
            {
                enableWrite = value;
                NotifyOfPropertyChange(() => EnableWrite);
            }
        }
        
        public string ErrorMessage
        {
            get
            {
                return errorMessage;
            }
            set
            {
                errorMessage = value;
                NotifyOfPropertyChange(() => ErrorMessage);            
            }
        }
        
        public void ReadRDI()
        {
            ErrorMessage = string.Empty;
            // The address must be exactly four hex characters, so "1A" is rejected here before any
            // device call.
            if (rdi.Length != 4)
            {
                ErrorMessage = string.Format(WPResources.WPInputCannotBeLessThanParam, 4);
                return;
            }
            EA.Publish(new Frameworks.WizardFramework.Libraries.Messages.WizardContentBusyIndicatorMessage(true, WPResources.ReadingParameters));
            // The device read runs on a background task, and the continuation then sets the result
            // or the error text.
            Task.Run(() =>
            {
                // Four hex digits always fit a ushort ("01A3" parses to 0x01A3). If Parse throws,
                // the task faults and the generic error text is shown.
                var rdiAddress = ushort.Parse(rdi, System.Globalization.NumberStyles.HexNumber);
                return model.GetSingleRDI(rdiAddress);
            }).ContinueWith(result =>
            {
                if (result.IsFaulted && result.Exception != null)
                {
                    // The comms status is reset on every fault, before the error text is chosen.
                    model.ResetCommsStatus();
                    var e = result.Exception.InnerException as Common.XCut.SyleliaExceptions.SyleliaException;
                    // Only SyleliaException carries a user-friendly message; any other failure falls
                    // back to the generic error text.
                    if (result.Exception.InnerException != null && e != null)
                    {
                        var ex = e;
                        ErrorMessage = new Frameworks.WizardFramework.Libraries.Messages.DisplayExceptionToUserMessage(ex, Common.XCut.Enum.EnumAppCode.MK3Programmer).UserFriendlyErrorMessage;
                    }
                    else
                    {
                        ErrorMessage = WPResources.WPFriendlyError0xFF;
                    }
                }
                else if (result.IsCompleted)
                {
                    // Bytes {0x0A, 0xFF} format as "0A-FF" and become "0AFF". NewValue starts as a
                    // copy, so the user edits from the current value, and rdiLength becomes 4.
                    OldValue = BitConverter.ToString(result.Result).Replace("-", "");
                    NewValue = OldValue;
                    rdiLength = OldValue.Length;
                    EnableWrite = true;
                    // Moves the keypad to the value field, preloaded with NewValue. Because it is
                    // read after rdiLength changes, the new updater takes the new maximum length.
                    UpdateKeypad(NewValueUpdater, NewValue);
                }
                // Hides the busy indicator on both the success and the fault path.
                EA.Publish(new Frameworks.WizardFramework.Libraries.Messages.WizardContentBusyIndicatorMessage(false));
            });
        }

        public void WriteRDI()
        {
            ErrorMessage = string.Empty;
            // NewValue must have as many hex characters as the last read returned; after reading 2
            // bytes, "0AF" is rejected.
            if (newValue.Length != rdiLength)
            {
                ErrorMessage = string.Format(WPResources.WPInputCannotBeLessThanParam, rdiLength);
                return;
            }
            EA.Publish(new Frameworks.WizardFramework.Libraries.Messages.WizardContentBusyIndicatorMessage(true));

            Task.Run(() =>
            {
                var rdiAddress = ushort.Parse(rdi, System.Globalization.NumberStyles.HexNumber);
                // Turns hex pairs into bytes by taking every even index: "0AFF" gives "0A" and
                // "FF", which become {0x0A, 0xFF}.
                var value = Enumerable.Range(0, newValue.Length).Where(x => x % 2 == 0).Select(x => Convert.ToByte(newValue.Substring(x, 2), 16)).ToArray();
                // The previously read bytes are converted the same way and passed to SetSingleRDI
                // alongside the new ones.
                var oldVal = Enumerable.Range(0, oldValue.Length).Where(x => x % 2 == 0).Select(x => Convert.ToByte(oldValue.Substring(x, 2), 16)).ToArray();
                model.SetSingleRDI(rdiAddress, value, oldVal);
                // Reads the address back after writing, so the displayed value reflects what the
                // device now holds rather than what was sent.
                return model.GetSingleRDI(rdiAddress);
            }).ContinueWith(result =>
            {
                if (result.IsFaulted && result.Exception != null)
                {
                    model.ResetCommsStatus();
                    var e = result.Exception.InnerException as Common.XCut.SyleliaExceptions.SyleliaException;
                    // Maps the error the same way ReadRDI does.
                    if (result.Exception.InnerException != null && e != null)
                    {
                        var ex = e;
                        ErrorMessage = new Frameworks.WizardFramework.Libraries.Messages.DisplayExceptionToUserMessage(ex, Common.XCut.Enum.EnumAppCode.MK3Programmer).UserFriendlyErrorMessage;
                    }
                    else
                    {
                        ErrorMessage = WPResources.WPFriendlyError0xFF;
                    }
                }
                else if (result.IsCompleted)
                {
                    // The read-back bytes become the new baseline for OldValue, NewValue and
                    // rdiLength.
                    OldValue = BitConverter.ToString(result.Result).Replace("-", "");
                    NewValue = OldValue;
                    rdiLength = OldValue.Length;
                    EnableWrite = true;
                    UpdateKeypad(NewValueUpdater, NewValue);
                }
                EA.Publish(new Frameworks.WizardFramework.Libraries.Messages.WizardContentBusyIndicatorMessage(false));
            });
        }

        protected override Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            OldValue = string.Empty;
            // Each activation starts at address FFFF, and the RDI setter clears both values and
            // disables writing.
            RDI = "FFFF";
            NewValue = string.Empty;

            EA.Publish(new Frameworks.WizardFramework.Libraries.Messages.WizardContentBusyIndicatorMessage(false));
            return Task.CompletedTask;
        }

        /// <summary>
        /// Runs on every keystroke: it clears any shown error and returns the keypad's current
        /// output as the field's new text.
        /// </summary>
        private string UpdateValue(string value, Common.Controls.KeyboardControl.PL.Interfaces.IKeypadViewModel kpvm)
        {
            ErrorMessage = string.Empty;
            return kpvm.OutputContent;
        }

        public void RDIFocused()
        {
            // Rebinds the shared keypad to the address field, preloaded with the current RDI.
            UpdateKeypad(RDIUpdater, RDI);
        }

        private ValueUpdater RDIUpdater
        {
            get
            {
                // The fixed four-character hex limits match the length check in ReadRDI.
                // ButtonPressed stores an empty string when the keypad output is blank or
                // whitespace.
                return rdiUpdater ?? (rdiUpdater = new ValueUpdater
                {
                    DataType = KeyboardDataType.General,
                    MinParamLength = 4,
                    MaxParamLength = 4,
                    ParameterType = KeyboardInputType.Hex,
                    KeyPressed = kpvm => RDI = UpdateValue(RDI, kpvm),
                    ButtonPressed = kpvm => RDI = !string.IsNullOrWhiteSpace(kpvm.OutputContent) ? kpvm.OutputContent : string.Empty
                });
            }
        }

        public void ValueFocused()
        {
            // Rebinds the shared keypad to the value field, preloaded with the current NewValue.
            UpdateKeypad(NewValueUpdater, NewValue);
        }

        private ValueUpdater NewValueUpdater
        {
            get
            {
                // A new instance is built on every access, so MaxParamLength follows the latest
                // rdiLength. The minimum of 2 is one byte.
                return newValueUpdater = new ValueUpdater
                {
                    DataType = KeyboardDataType.General,
                    MinParamLength = 2,
                    MaxParamLength = rdiLength,
                    ParameterType = KeyboardInputType.Hex,
                    KeyPressed = kpvm => NewValue = UpdateValue(NewValue, kpvm),
                    ButtonPressed = kpvm => NewValue = !string.IsNullOrWhiteSpace(kpvm.OutputContent) ? kpvm.OutputContent : string.Empty
                };
            }
        }
    }
}
