#if NET
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.BL.Models;
#else
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
#endif
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Resources.Properties;
#if NET
using Fenmerex.WP.ThemesNet6;
#else
using Fenmerex.WP.Themes;
#endif
using System.Windows;
using System;

#if NET
namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.ViewModels;
#else
namespace Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
#endif

/// <summary>
/// Numeric keypad that checks the typed value against the parameter's limits on Enter before
/// passing the key on.
/// </summary>
public class NumPadViewModel : KeyboardViewModel
{
    double _minNumericValue;
    double _maxNumericValue;
    bool _validateEven;
    VerticalAlignment _verticalAlignment;
    Thickness _margin;

    public double MinNumericValue
    {
        get { return _minNumericValue; }
        set
        {
            _minNumericValue = value;
            NotifyOfPropertyChange(() => MinNumericValue);
        }
    }

    public double MaxNumericValue
    {
        get { return _maxNumericValue; }
        set
        {
            _maxNumericValue = value;
            NotifyOfPropertyChange(() => MaxNumericValue);
        }
    }

    public bool ValidateEven
    {
        get { return _validateEven; }
        set
        {
            _validateEven = value;
            NotifyOfPropertyChange(() => ValidateEven);
        }
    }

    public VerticalAlignment VerticalAlignment
    {
        get { return _verticalAlignment; }
        set
        {
            _verticalAlignment = value;
            NotifyOfPropertyChange(() => VerticalAlignment);
        }
    }

    public Thickness Margin
    {
        get { return _margin; }
        set
        {
            _margin = value;
            NotifyOfPropertyChange(() => Margin);
        }
    }

    public NumPadViewModel(Parameter defaultParam, string selectedLang)
        : base(defaultParam, selectedLang, KeyboardInputType.Onscreen)
    {
        // Limits and evenness are copied once at construction; later changes to Parameter are not
        // picked up here.
        MinNumericValue = Parameter.MinParamValue;
        MaxNumericValue = Parameter.MaxParamValue;
        ValidateEven = Parameter.IsEven;
        TopPanelVisibility = Visibility.Visible;
        VerticalAlignment = VerticalAlignment.Stretch;

        Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
    }

    public override void InitKeys()
    {
        LeftButtonList = BL.Models.ButtonListGenerator.GetLeftActionButtons(KeyPadType.Numeric);
        RightButtonList = BL.Models.ButtonListGenerator.GetRightActionButtons(KeyPadType.Numeric);

        // Integer parameters get a letter set for whole numbers; all other types get the decimal
        // keypad.
        if (Parameter.DataType.Equals(KeyboardDataType.Integer))
            LetterSet = BL.Models.ButtonListGenerator.GetLetters(KeyPadType.NumericInt);
        else
            LetterSet = BL.Models.ButtonListGenerator.GetLetters(KeyPadType.Numeric);

        BindKeys();

        ColumnCount = 3;
        // Width is scaled from a 200-unit base so the keypad keeps its proportions across screen
        // sizes.
        MaxVisibleBtnListWidth = (int)ScreenSize.ScaleWidth(200.0);
    }

    /// <summary>
    /// Only Enter is checked; every other action is forwarded unchanged.
    /// </summary>
    public override void BtnIsPressed(object sender, EventArgs e)
    {
        System .Diagnostics .Trace.WriteLine("NumPadViewModel.BtnIsPressed(): Method Entered.");
        var btn = (ActionButton)sender;
        if (btn.Action == BtnAction.Enter)
        {
            // Empty input is reported as shorter than the minimum length, whatever the data type.
            if (OutputContent != string.Empty)
            {
                switch (Parameter.DataType)
                {
                    case KeyboardDataType.Integer:
                        int tempIntValue;
                        if (int.TryParse(OutputContent, out tempIntValue))
                        {
                            if (ValidateEven)
                            {
                                // A negative odd value gives a remainder of -1, so only positive
                                // odd values fail this check; for example, -3 % 2 is -1.
                                if (tempIntValue % 2 == 1)
                                {
                                    ErrorMessage = WPResources.WPInvalid;
                                    return;
                                }
                            }
                            // When the limits share a resource a separate range check is used; the
                            // even check has already run.
                            if (Parameter.IsMinMaxShareResource)
                            {
                                if (CheckResourceSharedMinMaxValue(tempIntValue, Parameter.DataType))
                                {
                                    OnBtnIsPressed(sender, new ButtonEventArgs(btn.CurrentContent, btn.Action));
                                }
                            }
                            else if (CheckMinMaxValue(tempIntValue, Parameter.DataType))
                            {
                                OnBtnIsPressed(sender, new ButtonEventArgs(btn.CurrentContent, btn.Action));
                            }
                        }
                        else
                            ErrorMessage = WPResources.WPInvalid;
                        break;
                    case KeyboardDataType.Double:
                        double tempDoubleValue;
                        // Only digits and the culture's decimal separator are accepted; a sign or
                        // group separators make parsing fail and show the invalid message.
                        if (double.TryParse(OutputContent, System.Globalization.NumberStyles.AllowDecimalPoint, System.Threading.Thread.CurrentThread.CurrentCulture, out tempDoubleValue))
                        {
                            if (CheckMinMaxValue(tempDoubleValue, Parameter.DataType))
                            {
                                OnBtnIsPressed(sender, new ButtonEventArgs(btn.CurrentContent, btn.Action));
                            }
                        }
                        else
                            ErrorMessage = WPResources.WPInvalid;
                        break;
                    case KeyboardDataType.String:
                        {
                            if (CheckMinMaxLength())
                            {
                                OnBtnIsPressed(sender, new ButtonEventArgs(btn.CurrentContent, btn.Action));
                            }
                            else
                            {
                                // When neither branch matches, the previous error message is left
                                // as it was.
                                if (OutputContent.Length < Parameter.MinParamLength)
                                    ErrorMessage = string.Format(WPResources.WPInputCannotBeLessThanParam, Parameter.MinParamLength);
                                else if (OutputContent.Length > Parameter.MaxParamLength)
                                    ErrorMessage = string.Format(WPResources.WPInputCannotBeMoreThanParam, Parameter.MaxParamLength);
                            }
                            break;
                        }
                    default:
                        // Unhandled data types are passed on without any validation.
                        OnBtnIsPressed(sender, new ButtonEventArgs(btn.CurrentContent, btn.Action));
                        break;
                }
            }
            else
            {
                ErrorMessage = string.Format(WPResources.WPInputCannotBeLessThanParam, Parameter.MinParamLength);
            }
        }
        else
        {
            OnBtnIsPressed(sender, new ButtonEventArgs(btn.CurrentContent, btn.Action));
        }
    }
}
