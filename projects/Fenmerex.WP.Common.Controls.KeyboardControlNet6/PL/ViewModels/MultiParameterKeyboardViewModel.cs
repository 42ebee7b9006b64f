/*
 * Drives an on-screen keyboard that edits up to four labelled text fields through one shared base
 * KeyboardViewModel. The base holds a single editor text and one pair of length limits. Selecting
 * a field resets the editor, loads that field's stored text and copies the field's (min, max) pair
 * from ParameterMixMaxLengths into Parameter. After each key press the editor text is copied back
 * into the selected field. Moving to another field, by click or Tab, first checks the current
 * field's length and stays put if that fails, while Enter checks every enabled field and raises
 * EnterPressed only if all pass.
 */
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.BL.Models;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Resources.Properties;
using Caliburn.Micro;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.Interfaces;
using System;
using System.Globalization;

namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.ViewModels;

public class MultiParameterKeyboardViewModel : Screen, IKeypadViewModel
{
    /// <summary>
    /// Supplies the field labels in ParameterArray and, per field index, a tuple whose Item1 is the
    /// minimum and Item2 the maximum text length.
    /// </summary>
    private ParameterMultiEx _param;
    private string parameter1Text = string.Empty;
    private string parameter1Label;
    private string parameter2Label;
    private string parameter3Label;
    private string parameter4Label;
    private string parameter2Text = string.Empty;
    private string parameter3Text = string.Empty;
    private string parameter4Text = string.Empty;
    private bool parameter1Enable;
    private bool parameter2Enable;
    private bool parameter3Enable;
    private bool parameter4Enable;
    /// <summary>
    /// One editor shared by all four fields: its OutputContent and Parameter limits belong only to
    /// the field currently selected or being validated.
    /// </summary>
    private KeyboardViewModel baseKeyboardViewModel;
    /// <summary>
    /// Field that receives the editor's text; it starts at Parameter1, which is also the enum's
    /// default value.
    /// </summary>
    private EnumSelectedParameter selectedParameter;

    public event EventHandler? EnterPressed;

    public event EventHandler? EscapePressed;

    /// <summary>
    /// Sends the letter to the base editor with null event arguments, then copies the resulting
    /// editor text into the selected field so its bound Text property updates.
    /// </summary>
    public void ButtonLetterClicked(Letter args)
    {
        baseKeyboardViewModel.LetterIsPressed(args, null);
        DirectOutputToSelectedParameter(baseKeyboardViewModel.OutputContent);
    }

    public void ButtonActionClicked(ActionButton args)
    {
        // Passes the action to the base keyboard's button handling, then copies the editor text
        // into the selected field, as ButtonLetterClicked does.
        baseKeyboardViewModel.BtnIsPressed(args, null);
        DirectOutputToSelectedParameter(baseKeyboardViewModel.OutputContent);
    }


    /// <summary>
    /// Handles ButtonPressed from the base keyboard; a sender that is not an ActionButton makes the
    /// cast throw. Each action maps to the local method of the same name, so Enter here means
    /// checking all fields and Tab means switching fields; at most one branch runs because a button
    /// has one Action.
    /// </summary>
    private void MultiParameterKeyboardViewModel_ButtonPressed(object? sender, ButtonEventArgs e)
    {
        var btn = (ActionButton)sender;

        // Space is typed by the base keyboard itself before it reports the key here.
        if (btn.Action == BtnAction.CapsLock)
        {
            CapsLock();
        }
        if (btn.Action == BtnAction.Delete)
        {
            Delete();
        }
        if (btn.Action == BtnAction.Shift)
        {
            Shift();
        }
        if (btn.Action == BtnAction.Tab)
        {
            Tab();
        }
        if (btn.Action == BtnAction.Enter)
        {
            Enter();
        }
        if (btn.Action == BtnAction.Escape)
        {
            Escape();
        }
        if (btn.Action == BtnAction.Toggle)
        {
            Toggle();
        }
        // As ButtonActionClicked does: the selected field shows the editor's text after the action.
        DirectOutputToSelectedParameter(baseKeyboardViewModel.OutputContent);
    }

    public event EventHandler? KeyPressed;

    public event EventHandler<ButtonEventArgs>? ButtonPressed;

    /// <summary>
    /// The key collections and keyboard state below are read straight from the base keyboard, so
    /// this view model keeps no copy of them.
    /// </summary>
    public ObservableCollection<KeypadBtnBase> LetterSet
    {
        get { return baseKeyboardViewModel.LetterSet; }
    }


    public ObservableCollection<KeypadBtnBase> VisibleKeyList
    {
        get { return baseKeyboardViewModel.VisibleKeyList; }
    }


    public ObservableCollection<KeypadBtnBase> LeftButtonList
    {
        get { return baseKeyboardViewModel.LeftButtonList; }
    }


    public ObservableCollection<KeypadBtnBase> RightButtonList
    {
        get { return baseKeyboardViewModel.RightButtonList; }
    }


    public Orientation Orientation
    {
        get { return baseKeyboardViewModel.Orientation; }
    }


    public string RelatedParameter
    {
        get { return baseKeyboardViewModel.RelatedParameter; }
        set
        {
            baseKeyboardViewModel.RelatedParameter = value; ;
        }
    }



    /// <summary>
    /// The getter reads the base keyboard's message and the setter does not use its value:
    /// assigning anything only raises change notification so bindings re-read the base message,
    /// which ValidateCurrentField and DirectOutputToSelectedParameter rely on.
    /// </summary>
    public string ErrorMessage
    {
        get { return baseKeyboardViewModel.ErrorMessage; }
        set { NotifyOfPropertyChange(() => ErrorMessage); }
    }


    public string CurrentLanguage
    {
        get
        {
            return baseKeyboardViewModel.CurrentLanguage;
        }
        set
        {
            baseKeyboardViewModel.CurrentLanguage = value;
        }
    }


    public int ToggleIndex
    {
        get { return baseKeyboardViewModel.ToggleIndex; }
    }


    public bool IsShiftPressed
    {
        get { return baseKeyboardViewModel.IsShiftPressed; }
    }


    public bool IsCapsLockOn
    {
        get { return baseKeyboardViewModel.IsCapsLockOn; }
    }

    public int MaxCharCount
    {
        get { return baseKeyboardViewModel.MaxCharCount; }
        set { baseKeyboardViewModel.MaxCharCount = value; }
    }


    public int MinCharCount
    {
        get { return baseKeyboardViewModel.MinCharCount; }
        set { baseKeyboardViewModel.MinCharCount = value; }
    }

    public string SelectedLanguage
    {
        get { return baseKeyboardViewModel.SelectedLanguage; }
        set { baseKeyboardViewModel.SelectedLanguage = value; }
    }
    public string OutputVisible
    {
        get { return baseKeyboardViewModel.OutputVisible; }
        set { baseKeyboardViewModel.OutputVisible = value; }
    }
    public string OutputContent
    {
        get { return baseKeyboardViewModel.OutputContent; }
    }

    public int MaxVisibleBtnListWidth
    {
        get { return baseKeyboardViewModel.MaxVisibleBtnListWidth; }
        set { baseKeyboardViewModel.MaxVisibleBtnListWidth = value; }
    }

    /// <summary>
    /// Unlike the other forwarded setters, this one also raises change notification on this view
    /// model, so views bound here see the new count.
    /// </summary>
    public virtual int ColumnCount
    {
        get { return baseKeyboardViewModel.ColumnCount; }

        set
        {
            baseKeyboardViewModel.ColumnCount = value;
            NotifyOfPropertyChange(() => ColumnCount);
        }
    }



    public int MaxActionBtnListWidth
    {
        get
        {
            return baseKeyboardViewModel.MaxVisibleBtnListWidth;
        }
        set
        {
            baseKeyboardViewModel.MaxVisibleBtnListWidth = value;
        }
    }

    /// <summary>
    /// The base keyboard's parameter. Field selection and validation overwrite its MinParamLength
    /// and MaxParamLength, so it holds the limits of whichever field was last loaded into the
    /// editor.
    /// </summary>
    public Parameter Parameter
    {
        get
        {
            return baseKeyboardViewModel.Parameter;
        }
        set
        {
            baseKeyboardViewModel.Parameter = value;
        }
    }

    /// <summary>
    /// Labels are set once by PopulateParameters; a label with no matching ParameterArray entry
    /// stays null.
    /// </summary>
    public string Parameter1Label
    {
        get { return parameter1Label; }
        set
        {
            parameter1Label = value;
            NotifyOfPropertyChange(() => Parameter1Label);
        }
    }


    public string Parameter2Label
    {
        get { return parameter2Label; }
        set
        {
            parameter2Label = value;
            NotifyOfPropertyChange(() => Parameter2Label);
        }
    }


    public string Parameter3Label
    {
        get { return parameter3Label; }
        set
        {
            parameter3Label = value;
            NotifyOfPropertyChange(() => Parameter3Label);
        }
    }


    public string Parameter4Label
    {
        get { return parameter4Label; }
        set
        {
            parameter4Label = value;
            NotifyOfPropertyChange(() => Parameter4Label);
        }
    }


    /// <summary>
    /// Stored text of the first field; DirectOutputToSelectedParameter writes it while this field
    /// is selected, and Parameter1Click loads it back into the editor.
    /// </summary>
    public string Parameter1Text
    {
        get { return parameter1Text; }
        set
        {
            parameter1Text = value;
            NotifyOfPropertyChange(() => Parameter1Text);
        }
    }


    public string Parameter2Text
    {
        get { return parameter2Text; }
        set
        {
            parameter2Text = value;
            NotifyOfPropertyChange(() => Parameter2Text);
        }
    }


    public string Parameter3Text
    {
        get { return parameter3Text; }
        set
        {
            parameter3Text = value;
            NotifyOfPropertyChange(() => Parameter3Text);
        }
    }


    public string Parameter4Text
    {
        get { return parameter4Text; }
        set
        {
            parameter4Text = value;
            NotifyOfPropertyChange(() => Parameter4Text);
        }
    }


    /// <summary>
    /// The enable flags decide which fields Tab can reach and which ones ValidateAllFields checks;
    /// a disabled field always counts as valid.
    /// </summary>
    public bool Parameter1Enable
    {
        get { return parameter1Enable; }
        set
        {
            parameter1Enable = value;
            NotifyOfPropertyChange(() => Parameter1Enable);
        }
    }


    public bool Parameter2Enable
    {
        get { return parameter2Enable; }
        set
        {
            parameter2Enable = value;
            NotifyOfPropertyChange(() => Parameter2Enable);
        }
    }


    public bool Parameter3Enable
    {
        get { return parameter3Enable; }
        set
        {
            parameter3Enable = value;
            NotifyOfPropertyChange(() => Parameter3Enable);
        }
    }


    public bool Parameter4Enable
    {
        get { return parameter4Enable; }
        set
        {
            parameter4Enable = value;
            NotifyOfPropertyChange(() => Parameter4Enable);
        }
    }


    /// <summary>
    /// Counts the length tuples, not the labels, so it can differ from the number of fields
    /// PopulateParameters enabled.
    /// </summary>
    public int NumberOfParameters
    {
        get { return _param.ParameterMixMaxLengths.Length; }
    }

    /// <summary>
    /// Switching is refused while the current field fails its length check; the error shows and the
    /// selection stays. On success the editor is reset and given this field's text, and the limits
    /// come from tuple 0; without a tuple 0 the previous limits stay in force. For example, with
    /// tuple (2, 8) and stored text "abc", the editor shows "abc" and later checks use 2 to 8.
    /// </summary>
    public void Parameter1Click()
    {
        if (ValidateCurrentField())
        {
            selectedParameter = EnumSelectedParameter.Parameter1;
            baseKeyboardViewModel.ResetFields();
            baseKeyboardViewModel.OutputContent = Parameter1Text;
            if (_param.ParameterMixMaxLengths.Length > 0)
            {
                Parameter.MinParamLength = _param.ParameterMixMaxLengths[0].Item1;
                Parameter.MaxParamLength = _param.ParameterMixMaxLengths[0].Item2;
            }
        }
    }

    /// <summary>
    /// Works as Parameter1Click does, for the second field and tuple index 1.
    /// </summary>
    public void Parameter2Click()
    {
        if (ValidateCurrentField())
        {
            selectedParameter = EnumSelectedParameter.Parameter2;
            baseKeyboardViewModel.ResetFields();
            baseKeyboardViewModel.OutputContent = Parameter2Text;
            if (_param.ParameterMixMaxLengths.Length > 1)
            {
                Parameter.MinParamLength = _param.ParameterMixMaxLengths[1].Item1;
                Parameter.MaxParamLength = _param.ParameterMixMaxLengths[1].Item2;
            }
        }
    }

    /// <summary>
    /// Works as Parameter1Click does, for the third field and tuple index 2.
    /// </summary>
    public void Parameter3Click()
    {
        if (ValidateCurrentField())
        {
            selectedParameter = EnumSelectedParameter.Parameter3;
            baseKeyboardViewModel.ResetFields();
            baseKeyboardViewModel.OutputContent = Parameter3Text;
            if (_param.ParameterMixMaxLengths.Length > 2)
            {
                Parameter.MinParamLength = _param.ParameterMixMaxLengths[2].Item1;
                Parameter.MaxParamLength = _param.ParameterMixMaxLengths[2].Item2;
            }
        }
    }

    /// <summary>
    /// Works as Parameter1Click does, for the fourth field and tuple index 3.
    /// </summary>
    public void Parameter4Click()
    {
        if (ValidateCurrentField())
        {
            selectedParameter = EnumSelectedParameter.Parameter4;
            baseKeyboardViewModel.ResetFields();
            baseKeyboardViewModel.OutputContent = Parameter4Text;
            if (_param.ParameterMixMaxLengths.Length > 3)
            {
                Parameter.MinParamLength = _param.ParameterMixMaxLengths[3].Item1;
                Parameter.MaxParamLength = _param.ParameterMixMaxLengths[3].Item2;
            }
        }
    }

    /// <summary>
    /// Checks the editor's current text against Parameter's limits through the base keyboard. On
    /// failure it chooses the message: with limits 2 to 8, "a" gives the less-than message with 2
    /// and a nine-character text the more-than message with 8. If neither length test holds, the
    /// base's existing message is left. Assigning ErrorMessage then makes bindings show it.
    /// </summary>
    public bool ValidateCurrentField()
    {
        bool isLengthValid = baseKeyboardViewModel.CheckMinMaxLength();

        if (!isLengthValid)
        {
            if (baseKeyboardViewModel.OutputContent.Length < Parameter.MinParamLength)
                baseKeyboardViewModel.ErrorMessage = string.Format(WPResources.WPInputCannotBeLessThanParam, Parameter.MinParamLength);
            else if (baseKeyboardViewModel.OutputContent.Length > Parameter.MaxParamLength)
                baseKeyboardViewModel.ErrorMessage = string.Format(WPResources.WPInputCannotBeMoreThanParam, Parameter.MaxParamLength);

            ErrorMessage = baseKeyboardViewModel.ErrorMessage;
        }

        return isLengthValid;
    }

    /// <summary>
    /// Checks every enabled field in order 1 to 4 and stops at the first failure, so later fields
    /// are not checked. Each check overwrites the shared editor text and limits, so the selected
    /// field's text and limits are saved first and restored after; without that the editor would
    /// keep the last checked field's text while selectedParameter points at another field.
    /// </summary>
    private bool ValidateAllFields()
    {
        bool allFieldsValid = false;
        string currentOutPut = baseKeyboardViewModel.OutputContent;
        int currentMinParamLength = Parameter.MinParamLength;
        int currentMaxParamLength = Parameter.MaxParamLength;

        if (ValidateParameter1())
        {
            if (ValidateParameter2())
            {
                if (ValidateParameter3())
                {
                    if (ValidateParameter4())
                    {
                        allFieldsValid = true;
                    }
                }
            }
        }

        baseKeyboardViewModel.ResetFields();
        baseKeyboardViewModel.OutputContent = currentOutPut;
        Parameter.MinParamLength = currentMinParamLength;
        Parameter.MaxParamLength = currentMaxParamLength;

        return allFieldsValid;
    }

    /// <summary>
    /// Loads field 1's text and limits into the shared editor, then applies ValidateCurrentField; a
    /// disabled field returns true without touching the editor.
    /// </summary>
    private bool ValidateParameter1()
    {
        bool isValid = true;

        if (parameter1Enable)
        {
            baseKeyboardViewModel.ResetFields();
            baseKeyboardViewModel.OutputContent = Parameter1Text;

            if (_param.ParameterMixMaxLengths.Length > 0)
            {
                Parameter.MinParamLength = _param.ParameterMixMaxLengths[0].Item1;
                Parameter.MaxParamLength = _param.ParameterMixMaxLengths[0].Item2;
            }

            isValid = ValidateCurrentField();
        }
        return isValid;
    }

    /// <summary>
    /// Works as ValidateParameter1 does, for field 2 and tuple index 1.
    /// </summary>
    private bool ValidateParameter2()
    {
        bool isValid = true;

        if (parameter2Enable)
        {
            baseKeyboardViewModel.ResetFields();
            baseKeyboardViewModel.OutputContent = Parameter2Text;

            if (_param.ParameterMixMaxLengths.Length > 1)
            {
                Parameter.MinParamLength = _param.ParameterMixMaxLengths[1].Item1;
                Parameter.MaxParamLength = _param.ParameterMixMaxLengths[1].Item2;
            }

            isValid = ValidateCurrentField();
        }
        return isValid;
    }

    /// <summary>
    /// Works as ValidateParameter1 does, for field 3 and tuple index 2.
    /// </summary>
    private bool ValidateParameter3()
    {
        bool isValid = true;

        if (parameter3Enable)
        {
            baseKeyboardViewModel.ResetFields();
            baseKeyboardViewModel.OutputContent = Parameter3Text;

            if (_param.ParameterMixMaxLengths.Length > 2)
            {
                Parameter.MinParamLength = _param.ParameterMixMaxLengths[2].Item1;
                Parameter.MaxParamLength = _param.ParameterMixMaxLengths[2].Item2;
            }

            isValid = ValidateCurrentField();
        }
        return isValid;
    }

    /// <summary>
    /// Works as ValidateParameter1 does, for field 4 and tuple index 3.
    /// </summary>
    private bool ValidateParameter4()
    {
        bool isValid = true;

        if (parameter4Enable)
        {
            baseKeyboardViewModel.ResetFields();
            baseKeyboardViewModel.OutputContent = Parameter4Text;

            if (_param.ParameterMixMaxLengths.Length > 3)
            {
                Parameter.MinParamLength = _param.ParameterMixMaxLengths[3].Item1;
                Parameter.MaxParamLength = _param.ParameterMixMaxLengths[3].Item2;
            }

            isValid = ValidateCurrentField();
        }
        return isValid;
    }
    /// <summary>
    /// Declaration order matches the order in which Tab moves through the fields.
    /// </summary>
    private enum EnumSelectedParameter
    {
        Parameter1,
        Parameter2,
        Parameter3,
        Parameter4
    }

    /// <summary>
    /// Copies the editor's text into the selected field's Text property, which raises its change
    /// notification, then reassigns ErrorMessage so any message the base set during the key press
    /// is shown. The default branch does nothing because every enum value has its own case.
    /// </summary>
    private void DirectOutputToSelectedParameter(string content)
    {
        switch (selectedParameter)
        {
            case EnumSelectedParameter.Parameter1:
                Parameter1Text = content;
                break;
            case EnumSelectedParameter.Parameter2:
                Parameter2Text = content;
                break;
            case EnumSelectedParameter.Parameter3:
                Parameter3Text = content;
                break;
            case EnumSelectedParameter.Parameter4:
                Parameter4Text = content;
                break;
            default:
                break;
        }

        ErrorMessage = baseKeyboardViewModel.ErrorMessage;
    }

    /// <summary>
    /// Order matters here. The first tuple's limits are written onto the parameter before it is
    /// handed to the base keyboard, so the editor starts with field 1's limits. PopulateParameters
    /// runs before baseKeyboardViewModel exists, which works because the label and enable setters
    /// only raise notifications. Both handlers are attached before InitKeys builds the keys.
    /// </summary>
    public MultiParameterKeyboardViewModel(ParameterMultiEx param)
    {
        _param = param;
        if (_param.ParameterMixMaxLengths.Length > 0)
        {
            _param.MinParamLength = _param.ParameterMixMaxLengths[0].Item1;
            _param.MaxParamLength = _param.ParameterMixMaxLengths[0].Item2;
        }
        PopulateParameters(_param);
        selectedParameter = EnumSelectedParameter.Parameter1;
        baseKeyboardViewModel = new KeyboardViewModel(param, CultureInfo.CurrentCulture.Name, KeyboardInputType.Onscreen);
        baseKeyboardViewModel.ButtonPressed += MultiParameterKeyboardViewModel_ButtonPressed;
        // The keys press through the base keyboard, so what a character key types is copied to the
        // selected field as ButtonLetterClicked does.
        baseKeyboardViewModel.KeyPressed += (sender, e) => DirectOutputToSelectedParameter(baseKeyboardViewModel.OutputContent);
        baseKeyboardViewModel.InitKeys();
    }

    /// <summary>
    /// Delegates to the base keyboard, whose editor holds only the selected field's text; the four
    /// values themselves are in Parameter1Text to Parameter4Text.
    /// </summary>
    public string RetrieveInput()
    {
        return baseKeyboardViewModel.RetrieveInput();
    }

    public void RefreshDisplay(ObservableCollection<KeypadBtnBase> newLetterSet)
    {
        baseKeyboardViewModel.RefreshDisplay(newLetterSet);
    }

    public void InitKeys()
    {
        baseKeyboardViewModel.InitKeys();
    }



    /// <summary>
    /// Delete and the other forwarding actions below change only the base editor. When they run
    /// from the ButtonPressed handler, it copies the text to the selected field afterwards, but a
    /// direct call leaves the field's stored text as it was until the next key press.
    /// </summary>
    public void Delete()
    {
        baseKeyboardViewModel.Delete();
    }

    /// <summary>
    /// EnterPressed is raised only when every enabled field passes its length check; otherwise
    /// nothing is raised.
    /// </summary>
    public void Enter()
    {
        if (ValidateAllFields())
        {
            EnterPressed?.Invoke(this, new EventArgs());
        }
    }

    public void Space()
    {
        baseKeyboardViewModel.Space();
    }

    /// <summary>
    /// Raised without any validation, so the fields may still hold text outside their limits.
    /// </summary>
    public void Escape()
    {
        EscapePressed?.Invoke(this, new EventArgs());
    }

    /// <summary>
    /// Moves the selection from field 1 to 2, 3, 4 and back to 1, jumping to field 1 when the next
    /// field is disabled; from field 1 with field 2 disabled, the selection stays put. Every move
    /// goes through a ParameterNClick method, so an invalid current field blocks it. Example: with
    /// three fields enabled and field 3 selected, Tab finds field 4 disabled and calls
    /// Parameter1Click.
    /// </summary>
    public void Tab()
    {
        switch (selectedParameter)
        {
            case EnumSelectedParameter.Parameter1:
                if (parameter2Enable)
                {
                    Parameter2Click();
                }
                break;
            case EnumSelectedParameter.Parameter2:
                if (parameter3Enable)
                {
                    Parameter3Click();
                }
                else
                {
                    Parameter1Click();
                }
                break;
            case EnumSelectedParameter.Parameter3:
                if (parameter4Enable)
                {
                    Parameter4Click();
                }
                else
                {
                    Parameter1Click();
                }
                break;
            case EnumSelectedParameter.Parameter4:
                Parameter1Click();
                break;
            default:
                break;
        }

    }

    public void Toggle()
    {
        baseKeyboardViewModel.Toggle();
    }


    public void Shift()
    {
        baseKeyboardViewModel.Shift();
    }


    public void CapsLock()
    {
        baseKeyboardViewModel.CapsLock();
    }



    /// <summary>
    /// Enables the first N fields for N labels, four at most, and takes their labels in order;
    /// entries beyond the fourth are ignored. With a null or empty array nothing is set, so all
    /// four fields stay disabled.
    /// </summary>
    private void PopulateParameters(ParameterMultiEx param)
    {
        if (param.ParameterArray != null)
        {
            if (param.ParameterArray.Length >= 4)
            {
                Parameter1Label = param.ParameterArray[0];
                Parameter2Label = param.ParameterArray[1];
                Parameter3Label = param.ParameterArray[2];
                Parameter4Label = param.ParameterArray[3];
                Parameter1Enable = true;
                Parameter2Enable = true;
                Parameter3Enable = true;
                Parameter4Enable = true;
            }
            else if (param.ParameterArray.Length == 3)
            {
                Parameter1Label = param.ParameterArray[0];
                Parameter2Label = param.ParameterArray[1];
                Parameter3Label = param.ParameterArray[2];
                Parameter1Enable = true;
                Parameter2Enable = true;
                Parameter3Enable = true;
                Parameter4Enable = false;
            }
            else if (param.ParameterArray.Length == 2)
            {
                Parameter1Label = param.ParameterArray[0];
                Parameter2Label = param.ParameterArray[1];
                Parameter1Enable = true;
                Parameter2Enable = true;
                Parameter3Enable = false;
                Parameter4Enable = false;
            }
            if (param.ParameterArray.Length == 1)
            {
                Parameter1Label = param.ParameterArray[0];
                Parameter1Enable = true;
                Parameter2Enable = false;
                Parameter3Enable = false;
                Parameter4Enable = false;
            }
        }
    }
}
