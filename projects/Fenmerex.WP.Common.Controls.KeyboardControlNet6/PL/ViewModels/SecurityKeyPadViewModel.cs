using System;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
#if NET
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.BL.Models;
using Fenmerex.WP.ThemesNet6;
#else
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Themes;
#endif

#if NET
namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.ViewModels
#else
namespace Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels
#endif
{
    /// <summary>
    /// Pad for a hexadecimal product key; shows a marker once the key reaches its full length.
    /// </summary>
    public class SecurityKeyPadViewModel : KeyboardViewModel
    {
        private Visibility keyCorrectVis = Visibility.Hidden;
        private bool enterKeyButtonEnabled = true;

        public bool EnterKeyButtonEnabled
        {
            get { return enterKeyButtonEnabled; }
            set
            {
                enterKeyButtonEnabled = value;
                NotifyOfPropertyChange(() => EnterKeyButtonEnabled);
            }
        }

        public Visibility KeyCorrectVis
        {
            get { return keyCorrectVis; }
            set
            {
                keyCorrectVis = value;
                NotifyOfPropertyChange(() => KeyCorrectVis);
            }
        }

        public SecurityKeyPadViewModel(Parameter defaultParam, string selectedLang)
            : base(defaultParam, selectedLang, KeyboardInputType.ProductKey)
        {
            // Default content is kept only if every character is 0-9 or uppercase A-F; any other
            // character, lowercase included, clears it.
            if (defaultParam.DefaultContent != "")
            {
                ValidateDefaultContent(defaultParam.DefaultContent);
            }
        }

        private void ValidateDefaultContent(string defaultContent)
        {
            if (defaultContent.Length > 0)
            {
                bool isHex = true;
                var characters = defaultContent.ToArray();
                foreach (var ch in characters)
                {
                    switch (ch.ToString())
                    {
                        case "0":
                        case "1":
                        case "2":
                        case "3":
                        case "4":
                        case "5":
                        case "6":
                        case "7":
                        case "8":
                        case "9":
                        case "A":
                        case "B":
                        case "C":
                        case "D":
                        case "E":
                        case "F":
                            break;

                        default:
                            isHex = false;
                            break;
                    }
                }
                if (isHex)
                {
                    OutputContent = defaultContent;
                }
                else
                {
                    Parameter.DefaultContent = "";
                    OutputContent = "";
                }
            }
        }

        public override void InitKeys()
        {
            LeftButtonList = ButtonListGenerator.GetLeftActionButtons(KeyPadType.Hex);
            RightButtonList = ButtonListGenerator.GetRightActionButtons(KeyPadType.Hex);
            LetterSet = ButtonListGenerator.GetLetters(KeyPadType.Hex);
            // Enter starts disabled and Toggle enabled on this pad.
            foreach (var btn in RightButtonList)
            {
                if (btn.Action == BtnAction.Enter)
                {
                    btn.IsEnabled = false;
                }
                else if (btn.Action == BtnAction.Toggle)
                {
                    btn.IsEnabled = true;
                }
            }

            BindKeys();
            ColumnCount = 4;
            MaxVisibleBtnListWidth = (int)ScreenSize.ScaleWidth(260);
        }

        /// <summary>
        /// Appending the last allowed character shows KeyCorrectVis; at full length further keys
        /// only set an error message.
        /// </summary>
        public override void KeyPressedEventMethod(object sender, EventArgs e)
        {
            var pressedKey = (KeypadBtnBase)sender;
            // E.g. with MaxParamLength 25, characters 1 to 24 append plainly and the 25th also
            // shows the marker.
            if (OutputContent.Length + 1 < Parameter.MaxParamLength)
            {
                OutputContent += pressedKey.CurrentContent;
                CurrentIndex++;
            }
            else if (OutputContent.Length + 1 == Parameter.MaxParamLength)
            {
                OutputContent += pressedKey.CurrentContent;
                CurrentIndex++;
                KeyCorrectVis = Visibility.Visible;
            }
            else if (OutputContent.Length == Parameter.MaxParamLength)
            {
                ErrorMessage = string.Format(Resources.Properties.WPResources.WPInputCannotBeMoreThanParam , Parameter.MaxParamLength) ;
            }

        }

        public override void BtnIsPressed(object sender, EventArgs e)
        {
            var pressedKey = (ActionButton)sender;
            if (pressedKey.Action == BtnAction.Delete)
            {
                // Delete goes straight to the base delete and always hides the complete-key
                // marker, since the key is now short.
                base.Delete();
                KeyCorrectVis = Visibility.Hidden;
            }
            else
                base.BtnIsPressed(sender, e);
        }

        public override void LetterIsPressed(object sender, EventArgs e)
        {
            KeyPressedEventMethod(sender, e);
            // Shift stays active for one letter only.
            if (IsShiftPressed)
                Shift();
        }

        /// <summary>
        /// Raises Enter as if the Enter button in the right-hand list had been pressed.
        /// </summary>
        public void EnterProductKey()
        {
            foreach (var btn in RightButtonList)
            {
                if (btn.Action == BtnAction.Enter)
                {
                    var args = new ButtonEventArgs("Enter", BtnAction.Enter);
                    OnBtnIsPressed(btn, args);
                }
            }
        }
    }
}
