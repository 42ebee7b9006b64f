/*
 * Numeric keypad view model for entering a correction factor as a decimal number.
 * KeyPressedEventMethod skips the base key handler once the typed value already has
 * allowedPrecision decimal places. Enter is forwarded through OnBtnIsPressed only when
 * OutputContent parses and CheckMinMaxValue accepts it. CheckMinMaxValue and CheckDecimalPrecision
 * both write the shared ErrorMessage: each clears it first and treats an empty message afterwards
 * as success.
 */
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.BL.Models;
using Fenmerex.WP.Common.HelpersNet6.UI_Utils;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.ThemesNet6;
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Windows;
namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.ViewModels
{
    /// <summary>
    /// Range and precision rules apply only when the data type is Decimal; for any other type
    /// CheckMinMaxValue clears ErrorMessage and accepts the value.
    /// </summary>
    public class CorrectionFactorKeyPadViewModel : NumPadViewModel
    {

        /// <summary>
        /// Scale of the last parsed OutputContent, that is, how many digits follow the separator; 0
        /// when the output is empty.
        /// </summary>
        private int decimalPlaceCount;
        /// <summary>
        /// Maximum number of decimal places; a configured 0 is raised to 1 in the constructor, so
        /// at least one decimal is allowed.
        /// </summary>
        private byte allowedPrecision;

        public CorrectionFactorKeyPadViewModel(ParameterEx defaultParam, string selectedLang)
            : base(defaultParam, selectedLang)
        {
            // Range and even-value settings come from Parameter; the range also fills the warning
            // text shown for rejected input.
            MinNumericValue = Parameter.MinParamValue;
            MaxNumericValue = Parameter.MaxParamValue;
            ValidateEven = Parameter.IsEven;

            TopPanelVisibility = Visibility.Visible;

            allowedPrecision = defaultParam.AllowedPrecision;

            if (allowedPrecision == 0)
            {
                allowedPrecision = 1;
            }
        }


        public override void InitKeys()
        {
            LeftButtonList = ButtonListGenerator.GetLeftActionButtons(KeyPadType.CF);
            RightButtonList = ButtonListGenerator.GetRightActionButtons(KeyPadType.CF);
            LetterSet = ButtonListGenerator.GetLetters(KeyPadType.CF);

            BindKeys();
            ColumnCount = 3;
            MaxVisibleBtnListWidth = (int)ScreenSize.ScaleWidth(200);
        }

        public override void BtnIsPressed(object sender, EventArgs e)
        {
            var caller = (ActionButton)sender;
            if (caller.Action == BtnAction.Enter)
            {
                // An empty display makes Enter do nothing: no message is set and nothing is
                // forwarded.
                if (OutputContent != string.Empty)
                {
                    Trace.WriteLine(OutputContent);
                    decimal inputValue;

                    // Text that is not a decimal gets the range warning; a parsed value is
                    // forwarded only if CheckMinMaxValue accepts it, otherwise the message it set
                    // stays.
                    if (decimal.TryParse(OutputContent, out inputValue))
                    {
                        if (CheckMinMaxValue(inputValue, Parameter.DataType))
                        {
                            OnBtnIsPressed(sender, new ButtonEventArgs(caller.CurrentContent, caller.Action));
                        }
                    }
                    else
                        ErrorMessage = string.Format(WPResources.WPValidationCorrectionFactorRangeWarning, MinNumericValue.ToSignedString(1), MaxNumericValue.ToSignedString(1));
                }
            }
            else
            {
                OnBtnIsPressed(sender, new ButtonEventArgs(caller.CurrentContent, caller.Action));
            }
        }

        public override void KeyPressedEventMethod(object sender, EventArgs e)
        {
            if (OutputContent != string.Empty)
            {
                decimal decimalAmount;

                if (decimal.TryParse(OutputContent, out decimalAmount))
                {
                    // decimal.GetBits()[3] is the flags word whose bits 16 to 23 hold the scale,
                    // which is byte 2 in little-endian order; "1.25" gives 2.
                    decimalPlaceCount = BitConverter.GetBytes(decimal.GetBits(decimalAmount)[3])[2];
                }
            }
            else
                decimalPlaceCount = 0;


            // With allowedPrecision 2 and "1.25" typed, 2 is not below 2, so the base handler is
            // skipped and the key is dropped; with "1.2" the key still goes through.
            if (decimalPlaceCount < allowedPrecision)
                base.KeyPressedEventMethod(sender, e);
        }

        public override bool CheckMinMaxValue(object inputValue, KeyboardDataType dataType)
        {
            var obscuringMessage = string.Format(WPResources.WPNumNotValid);
            ErrorMessage = "";

            // The cast unboxes, so inputValue must be a boxed decimal.
            var retval = ((decimal)inputValue);


            switch (dataType)
            {
                case KeyboardDataType.Decimal:
                    decimal numericValue;

                    if (decimal.TryParse(inputValue.ToString(), NumberStyles.Number, Thread.CurrentThread.CurrentCulture, out numericValue))
                    {
                        // CheckDecimalPrecision runs only for in-range values because of
                        // short-circuiting; it clears ErrorMessage itself, and a false result then
                        // gets the range warning here.
                        if ((numericValue < (decimal)MinNumericValue) || (numericValue > (decimal)MaxNumericValue) || !CheckDecimalPrecision(retval, dataType, allowedPrecision))
                            ErrorMessage = string.Format(WPResources.WPValidationCorrectionFactorRangeWarning, MinNumericValue.ToSignedString(1), MaxNumericValue.ToSignedString(1));
                    }
                    else
                        ErrorMessage = obscuringMessage;
                    break;

                default:

                    break;
            }

            return ErrorMessage == "";
        }

        private bool CheckDecimalPrecision(decimal inputValue, KeyboardDataType dataType, int precision)
        {
            var obscuringMessage = string.Format(WPResources.WPNumNotValid);
            ErrorMessage = "";


            switch (dataType)
            {
                case KeyboardDataType.Decimal:
                    decimal numericValue;

                    if (decimal.TryParse(inputValue.ToString(), NumberStyles.Number, Thread.CurrentThread.CurrentCulture, out numericValue))
                    {
                        // The separator and numericValue.ToString both use the current culture, so
                        // the search looks for the character the string actually contains.
                        var separator = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;

                        var strNum = numericValue.ToString();

                        if (strNum.Contains(separator))
                        {
                            // At most precision characters may follow the separator.
                            // With precision 2, "1.25" and "1.5" pass, while "1.255" fails
                            // because the string has more decimals than the precision allows.
                            if (strNum.Length - strNum.IndexOf(separator) - separator.Length > precision)
                            {
                                ErrorMessage = string.Format(WPResources.WPValidationCorrectionFactorRangeWarning, MinNumericValue.ToSignedString(1), MaxNumericValue.ToSignedString(1));
                            }
                        }
                    }
                    else
                        ErrorMessage = obscuringMessage;
                    break;

                default:

                    break;
            }

            return ErrorMessage == "";
        }
    }
    }
