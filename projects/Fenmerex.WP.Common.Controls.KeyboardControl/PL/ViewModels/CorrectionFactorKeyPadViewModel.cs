/*
 * Numeric keypad view model for entering a correction factor as a decimal. The constructor copies
 * the range and evenness rule from Parameter and sets a precision of at least one decimal place.
 * KeyPressedEventMethod stops further key input once the current text already has that many
 * decimal places. On Enter, BtnIsPressed parses the text and raises the base button event only if
 * CheckMinMaxValue passes, which in turn uses CheckDecimalPrecision. Both checks clear and then
 * set the shared ErrorMessage, and their result is read back from it.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Threading;

using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Interfaces;

using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Themes;
using System.Threading;
using Fenmerex.WP.Common.Helpers.UI_Utils;

namespace Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels
{
    /// <summary>
    /// Correction factor keypad logic
    /// </summary>
    public class CorrectionFactorKeyPadViewModel : NumPadViewModel
    {
        #region ATTRIBUTES AND PROPERTIES

        /// <summary>
        /// Scale of the last parsed OutputContent. It keeps its previous value when the text does
        /// not parse.
        /// </summary>
        int decimalPlaceCount = 0;

        /// <summary>
        /// Maximum number of decimal places allowed in the entry.
        /// </summary>
        byte allowedPrecision;

        #endregion

        #region CONSTRUCTOR

        public CorrectionFactorKeyPadViewModel(ParameterEx defaultParam, string selectedLang)
            : base(defaultParam, selectedLang)
        {
            MinNumericValue = Parameter.MinParamValue;
            MaxNumericValue = Parameter.MaxParamValue;
            ValidateEven = Parameter.IsEven;
            TopPanelVisibility = Visibility.Visible;
            allowedPrecision = defaultParam.AllowedPrecision;
            // A precision of 0 would block every key in KeyPressedEventMethod, because 0 < 0 is
            // false, so it is raised to 1.
            if (allowedPrecision == 0)
            {
                allowedPrecision = 1; // set minimum value
            }
        }

        #endregion

        #region METHODS

        /// <summary>
        /// Initialize different key type
        /// </summary>
        public override void InitKeys()
        {
            LeftButtonList = ButtonListGenerator.GetLeftActionButtons(KeyPadType.CF);
            RightButtonList = ButtonListGenerator.GetRightActionButtons(KeyPadType.CF);
            LetterSet = ButtonListGenerator.GetLetters(KeyPadType.CF);

            BindKeys();
            ColumnCount = 3;
            // Width scaled from a 200-unit design value to the current screen.
            MaxVisibleBtnListWidth = (int)ScreenSize.ScaleWidth(200d);
        }

        public override void BtnIsPressed(object sender, EventArgs e)
        {
            ActionButton btn = (ActionButton)sender;

            if (btn.Action == BtnAction.Enter)
            {
                // Enter with empty text does nothing: no error is set and no event is raised.
                if (OutputContent != string.Empty)
                {
                    Trace.WriteLine(OutputContent);

                    decimal outputDec;
                    if (decimal.TryParse(OutputContent, out outputDec))
                    {
                        // When the value is out of range, CheckMinMaxValue has already set
                        // ErrorMessage, so the press is simply not passed on.
                        if (CheckMinMaxValue(outputDec, Parameter.DataType))
                        {
                            OnBtnIsPressed(sender, new ButtonEventArgs(btn.CurrentContent, btn.Action));
                        }
                    }
                    else
                    {
                        ErrorMessage = string.Format(WPResources.WPValidationCorrectionFactorRangeWarning, MinNumericValue.ToSignedString(1), MaxNumericValue.ToSignedString(1));
                    }
                }
            }
            else
            {
                // All non-Enter buttons are forwarded without validation.
                OnBtnIsPressed(sender, new ButtonEventArgs(btn.CurrentContent, btn.Action));
            }
        }

        public override void KeyPressedEventMethod(object sender, EventArgs e)
        {
            if (OutputContent != string.Empty)
            {
                decimal lengtheDecimal;
                if (decimal.TryParse(OutputContent, out lengtheDecimal))
                {
                    // Reads the decimal's scale, held in bits 16–23 of its flags word, which is
                    // byte 2 of a little-endian int. For example, "1.50" parses with scale 2 and
                    // "3" with scale 0.
                    decimalPlaceCount = BitConverter.GetBytes(decimal.GetBits(lengtheDecimal)[3])[2];
                }
            }
            else
            {
                decimalPlaceCount = 0;
            }
            // The key is passed on only while the text has fewer decimal places than allowed. For
            // example, with precision 1, "2.5" has scale 1, so the next key is dropped.
            if (decimalPlaceCount < allowedPrecision)
                base.KeyPressedEventMethod(sender, e);
        }

        /// <summary>
        /// Check if passin numerical value satisfied the Min/Max value
        /// </summary>
        /// <param name="inputValue">Object parameter, value to be checked</param>
        /// <returns>True when satisfied min/max</returns>
        public override bool CheckMinMaxValue(object inputValue, KeyboardDataType dataType)
        {
            string invalidMessage = string.Format(WPResources.WPNumNotValid);
            // ErrorMessage is cleared first so the return value reflects only this call.
            ErrorMessage = ""; // reset message

            // Throws if inputValue is not a boxed decimal.
            decimal decimalValue = (decimal)inputValue;
            decimal iTestValue;

            switch (dataType)
            {
                // INT performs no check, so it always returns true.
                case KeyboardDataType.INT:
                    
                    break;
                case KeyboardDataType.DECIMAL:
                    if (decimal.TryParse(inputValue.ToString(), NumberStyles.Number, Thread.CurrentThread.CurrentCulture, out iTestValue))
                    {
                        // Short-circuit: the precision check runs only when the value is within
                        // range. Because CheckDecimalPrecision also clears ErrorMessage, a failure
                        // there is reported by setting the same warning here.
                        if (iTestValue < (decimal)MinNumericValue || iTestValue > (decimal)MaxNumericValue || !CheckDecimalPrecision(decimalValue, dataType, allowedPrecision))
                        {
                            ErrorMessage = string.Format(WPResources.WPValidationCorrectionFactorRangeWarning, MinNumericValue.ToSignedString(1), MaxNumericValue.ToSignedString(1));
                        }
                    }
                    else
                    {
                        ErrorMessage = invalidMessage;
                    }
                    break;
                default:
                    break;
            }

            return ErrorMessage == "";
        }

        private bool CheckDecimalPrecision(decimal inputValue, KeyboardDataType dataType, int precision)
        {
            string invalidMessage = string.Format(WPResources.WPNumNotValid);
            ErrorMessage = ""; // reset message

            decimal iTestValue;

            switch (dataType)
            {
                case KeyboardDataType.INT:
                    break;
                case KeyboardDataType.DECIMAL:
                    if (decimal.TryParse(inputValue.ToString(), NumberStyles.Number, Thread.CurrentThread.CurrentCulture, out iTestValue))
                    {
                        string dot=Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                        string testDecimalCInt = iTestValue.ToString();
                        if (testDecimalCInt.Contains(dot))
                        {
                            // Counts the characters after the separator. For "1.25" with ".", this
                            // is 4 − 1 − 1 = 2 digits, which exceeds a precision of 1. Trailing
                            // zeros from the decimal's scale also count, so 1.50 gives 2.
                            int decimalDigits = testDecimalCInt.Length - testDecimalCInt.IndexOf(dot) - dot.Length;
                            if (decimalDigits > precision)
                            {
                                ErrorMessage = string.Format(WPResources.WPValidationCorrectionFactorRangeWarning, MinNumericValue.ToSignedString(1), MaxNumericValue.ToSignedString(1));
                            }
                        }                        
                    }
                    else
                    {
                        ErrorMessage = invalidMessage;
                    }
                    break;
                default:
                    break;
            }

            // Valid only if no message was set in this call.
            return ErrorMessage == "";
        }

        #endregion
    }
}
