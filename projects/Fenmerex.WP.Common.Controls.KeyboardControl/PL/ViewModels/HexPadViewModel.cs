using System;
using System.Linq;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
#if NET
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.BL.Models;
using Fenmerex.WP.ThemesNet6;
#else
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Themes;
#endif
using resources = Fenmerex.WP.Resources.Properties;

#if NET
namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.ViewModels
#else
namespace Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels
#endif
{
    /// <summary>
    /// Representation of the hex pad component
    /// </summary>
    public class HexPadViewModel : KeyboardViewModel
    {
        #region Constructors
        /// <summary>
        /// Hex key pad view model constructor
        /// </summary>
        /// <param name="defaultParam">Default parameter being passed from the link control to populate the keyboard</param>
        public HexPadViewModel(Parameter defaultParam, string selectedLang)
            : base(defaultParam, selectedLang, KeyboardInputType.Int)
        {
            // Checks each character so that only uppercase hex digits are accepted; lowercase "a"
            // to "f" is treated as invalid and clears the default.
            if (defaultParam.DefaultContent != "")
                ValidateDefaultContent(defaultParam.DefaultContent);
        }

        /// <summary>
        /// verifies the content of the passed in default param
        /// </summary>
        /// <param name="defaultContent">Default parameter to check string content</param>
        private void ValidateDefaultContent(string defaultContent)
        {
            if (defaultContent.Length > 0)
            {
                bool valid = true;
                char[] cArry = defaultContent.ToArray();
                foreach (char c in cArry)
                {
                    switch (c.ToString())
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
                            valid = false;
                            break;
                    }
                }

                if (valid)
                {
                    OutputContent = defaultContent;
                }
                else
                {
                    // Invalid default content is removed from the parameter too, so BtnIsPressed
                    // cannot fall back to it.
                    Parameter.DefaultContent = "";
                    OutputContent = "";
                }
            }
        }
        #endregion

        #region  Methods

        #region Overrides of KeyboardViewModel

        /// <summary>
        /// initialises the hex keypad
        /// </summary>
        public override void InitKeys()
        {
            this.LeftButtonList = ButtonListGenerator.GetLeftActionButtons(KeyPadType.Hex);
            this.RightButtonList = ButtonListGenerator.GetRightActionButtons(KeyPadType.Hex);
            this.LetterSet = ButtonListGenerator.GetLetters(KeyPadType.Hex);

            this.BindKeys();

            this.ColumnCount = 4;
            this.MaxVisibleBtnListWidth = (int)ScreenSize.ScaleWidth(260);
        }

        /// <summary>
        /// Called when a keyboard button is pressed
        /// </summary>
        /// <param name="sender">Object that the event is coming from</param>
        /// <param name="e">Event arguments</param>
        public override void BtnIsPressed(object sender, EventArgs e)
        {
            ActionButton btn = (ActionButton)sender;
            string s = string.Empty;

            // The text being typed wins over the default; the default is only used when nothing
            // has been typed.
            if (this.OutputContent != string.Empty)
            {
                s = this.OutputContent;
            }

            if (this.Parameter.DefaultContent != string.Empty)
            {
                if (s == string.Empty)
                    s = this.Parameter.DefaultContent;
            }

            if (btn.Action == BtnAction.Enter)
            {
                // Enter on empty content does nothing, with no error shown.
                if (s != string.Empty)
                {
                    // Hex bytes need two characters each, so "ABC" is rejected and "0ABC" is
                    // accepted; the min/max length check follows.
                    if (s.Length%2 == 0)
                    {
                        if(CheckMinMaxLength())
                           base.BtnIsPressed(sender, e);
                    }
                    else
                    {
                        ErrorMessage = resources.WPResources.WPHexInputLengthNotOdd;
                    }

                }
            }
            else
            {
                base.BtnIsPressed(sender, e);
            }
        }

        #endregion

        #endregion
    }
}
