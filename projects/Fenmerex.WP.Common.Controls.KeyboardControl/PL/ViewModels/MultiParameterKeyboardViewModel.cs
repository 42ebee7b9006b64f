/*
 * Drives an on-screen keyboard that fills up to four text fields, one at a time, by sending every
 * key through one wrapped KeyboardViewModel whose OutputContent serves as the edit buffer for
 * whichever field is selected. After each letter, key or action button, that buffer is copied into
 * the selected field's ParameterNText property. Selecting another field, by click or Tab, first
 * checks the current buffer against its min/max length. It then resets the wrapped keyboard, loads
 * the new field's text and applies that field's length pair from ParameterMixMaxLengths. Enter
 * checks each enabled field the same way, restores the current one and raises EnterPressed only if
 * all pass.
 */
namespace Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using BL.Models;
    using Caliburn.Micro;
    using ControlsXCut.KeyBoardControl.Enums;
    using PL.Interfaces;
    using Fenmerex.WP.Resources.Properties;

    /// <summary>
    /// Implements the keypad contract mostly by forwarding to the wrapped keyboard, adding only
    /// field selection, per-field length limits and the copy of the buffer into the four field
    /// properties.
    /// </summary>
    public class MultiParameterKeyboardViewModel : Screen, IKeypadViewModel
    {
        /// <summary>
        /// Multi-field descriptor: ParameterArray supplies the labels and, by its length, which
        /// fields are enabled; ParameterMixMaxLengths holds one (min, max) pair per field, read at
        /// indexes 0 to 3.
        /// </summary>
        ParameterMultiEx _param;
        private string parameter1Label;
        private string parameter2Label;
        private string parameter3Label;
        private string parameter4Label;
        private bool parameter1Enable;
        private bool parameter2Enable;
        private bool parameter3Enable;
        private bool parameter4Enable;
        /// <summary>
        /// The texts start empty rather than null, so a field never typed into is loaded into the
        /// wrapped keyboard as empty text.
        /// </summary>
        private string parameter1Text = string.Empty;
        private string parameter2Text = string.Empty;
        private string parameter3Text = string.Empty;
        private string parameter4Text = string.Empty;

        /// <summary>
        /// The one keyboard doing all key handling; its OutputContent holds only the selected
        /// field's text, so it is reset and reloaded whenever the selection changes.
        /// </summary>
        KeyboardViewModel baseKeyboardViewModel;
        /// <summary>
        /// Starts at Parameter1 and changes only inside a ParameterNClick whose check of the
        /// current field passed.
        /// </summary>
        private EnumSelectedParameter selectedParameter;

        private enum EnumSelectedParameter
        {
            Parameter1,
            Parameter2,
            Parameter3,
            Parameter4,
        }

        public MultiParameterKeyboardViewModel(ParameterMultiEx param)
        {
            _param = param;
            // The first field is selected first, so its limits are applied up front; with no
            // length pairs the limits already in param stay.
            if (_param.ParameterMixMaxLengths.Length > 0)
            {
                _param.MinParamLength = _param.ParameterMixMaxLengths[0].Item1;
                _param.MaxParamLength = _param.ParameterMixMaxLengths[0].Item2;
            }
            // The label and enable setters touch only this model's own fields, so they need
            // nothing from the wrapped keyboard, which does not exist yet.
            PopulateParameters(_param);
            selectedParameter = EnumSelectedParameter.Parameter1;
            // The wrapped keyboard gets param after the first field's limits are written into it,
            // together with the current culture name and the ScanPageParameter input type.
            baseKeyboardViewModel = new KeyboardViewModel(param, CultureInfo.CurrentCulture.Name, KeyboardInputType.ScanPageParameter);
            // Action keys pressed on the wrapped keyboard come back through this handler, which
            // dispatches them to this model's own methods.
            baseKeyboardViewModel.ButtonPressed += MultiParameterKeyboardViewModel_ButtonPressed;
            // The keys press through the base keyboard, so what a character key types is copied to the
            // selected field as ButtonLetterClicked does.
            baseKeyboardViewModel.KeyPressed += (sender, e) => DirectOutputToSelectedParameter(baseKeyboardViewModel.OutputContent);
            // Keys are built only after both handlers are attached.
            baseKeyboardViewModel.InitKeys();
        }

        public event EventHandler EnterPressed;

        public event EventHandler EscapePressed;

        public event EventHandler KeyPressed;

        public event EventHandler<ButtonEventArgs> ButtonPressed;

        public string Parameter1Label
        {
            get
            {
                return parameter1Label;
            }
            set
            {
                parameter1Label = value;
                NotifyOfPropertyChange(() => Parameter1Label);   
            }
        }

        public string Parameter2Label
        {
            get
            {
                return parameter2Label;
            }
            set
            {
                parameter2Label = value;
                NotifyOfPropertyChange(() => Parameter2Label);   
            }
        }

        public string Parameter3Label
        {
            get
            {
                return parameter3Label;
            }
            set
            {
                parameter3Label = value;
                NotifyOfPropertyChange(() => Parameter3Label);   
            }
        }

        public string Parameter4Label
        {
            get
            {
                return parameter4Label;
            }
            set
            {
                parameter4Label = value;
                NotifyOfPropertyChange(() => Parameter4Label);
            }
        }

        public string Parameter1Text
        {
            get
            {
                return parameter1Text;
            }
            set
            {
                parameter1Text = value;
                NotifyOfPropertyChange(()=> Parameter1Text);
            }
        }

        public string Parameter2Text
        {
            get
            {
                return parameter2Text;
            }
            set
            {
                parameter2Text = value;
                NotifyOfPropertyChange(() => Parameter2Text);
            }
        }

        public string Parameter3Text
        {
            get
            {
                return parameter3Text;
            }
            set
            {
                parameter3Text = value;
                NotifyOfPropertyChange(() => Parameter3Text);
            }
        }

        public string Parameter4Text
        {
            get
            {
                return parameter4Text;
            }
            set
            {
                parameter4Text = value;
                NotifyOfPropertyChange(() => Parameter4Text);
            }
        }
        public bool Parameter1Enable
        {
            get
            {
                return parameter1Enable;
            }
            set
            {
                parameter1Enable = value;
                NotifyOfPropertyChange(() => Parameter1Enable);
            }
        }
        public bool Parameter2Enable
        {
            get
            {
                return parameter2Enable;
            }
            set
            {
                parameter2Enable = value;
                NotifyOfPropertyChange(() => Parameter2Enable);
            }
        }
        public bool Parameter3Enable
        {
            get
            {
                return parameter3Enable;
            }
            set
            {
                parameter3Enable = value;
                NotifyOfPropertyChange(() => Parameter3Enable);
            }
        }
        public bool Parameter4Enable
        {
            get
            {
                return parameter4Enable;
            }
            set
            {
                parameter4Enable = value;
                NotifyOfPropertyChange(() => Parameter4Enable);
            }
        }

        /// <summary>
        /// The key lists and layout values come straight from the wrapped keyboard, so the view
        /// binds to the same collections that keyboard updates.
        /// </summary>
        public ObservableCollection<KeypadBtnBase> LetterSet
        {
            get
            {
                return baseKeyboardViewModel.LetterSet;
            }
        }

        public ObservableCollection<KeypadBtnBase> VisibleKeyList
        {
            get
            {
                return baseKeyboardViewModel.VisibleKeyList;
            }
        }

        public ObservableCollection<KeypadBtnBase> LeftButtonList
        {
            get
            {
                return baseKeyboardViewModel.LeftButtonList;
            }
        }

        public ObservableCollection<KeypadBtnBase> RightButtonList
        {
            get
            {
                return baseKeyboardViewModel.RightButtonList;
            }
        }

        public Orientation Orientation
        {
            get
            {
                return baseKeyboardViewModel.Orientation;
            }
        }

        public string RelatedParameter
        {
            get
            {
                return baseKeyboardViewModel.RelatedParameter;
            }
            set
            {
                baseKeyboardViewModel.RelatedParameter = value;
            }
        }

        /// <summary>
        /// Reads the wrapped keyboard's message; the setter ignores the assigned value and only
        /// raises a change notification, so assigning ErrorMessage is how this class makes the view
        /// re-read that message.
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
            get
            {
                return baseKeyboardViewModel.ToggleIndex;
            }
        }

        public bool IsShiftPressed
        {
            get
            {
                return baseKeyboardViewModel.IsShiftPressed;
            }
        }

        public bool IsCapsLockOn
        {
            get
            {
                return baseKeyboardViewModel.IsCapsLockOn;
            }
        }

        public int MaxCharCount
        {
            get
            {
                return baseKeyboardViewModel.MaxCharCount;
            }
            set
            {
                baseKeyboardViewModel.MaxCharCount = value;
            }
        }

        public int MinCharCount
        {
            get
            {
                return baseKeyboardViewModel.MinCharCount;
            }
            set
            {
                baseKeyboardViewModel.MinCharCount = value;
            }
        }

        public string SelectedLanguage
        {
            get
            {
                return baseKeyboardViewModel.SelectedLanguage;
            }
            set
            {
                baseKeyboardViewModel.SelectedLanguage = value;
            }
        }

        public string OutputVisible
        {
            get
            {
                return baseKeyboardViewModel.OutputVisible;
            }
            set
            {
                baseKeyboardViewModel.OutputVisible = value;
            }
        }

        public string OutputContent
        {
            get
            {
                return baseKeyboardViewModel.OutputContent;
            }
        }

        public int MaxVisibleBtnListWidth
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
        /// Besides forwarding, the setter notifies the view of this model's own ColumnCount.
        /// </summary>
        public virtual int ColumnCount
        {
            get
            {
                return baseKeyboardViewModel.ColumnCount;
            }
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
        /// The ParameterNClick and ValidateParameterN methods write the active field's min and max
        /// lengths into this wrapped Parameter before each check.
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
        /// Counts configured length pairs, not labels; ParameterArray can have a different length.
        /// </summary>
        public int NumberOfParameters
        {
            get
            {
                return _param.ParameterMixMaxLengths.Length;
            }
        }

        /// <summary>
        /// The letter is applied to the wrapped keyboard first, then the resulting buffer is copied
        /// into the selected field.
        /// </summary>
        public void ButtonLetterClicked(Letter args)
        {
            baseKeyboardViewModel.LetterIsPressed(args, null);
            DirectOutputToSelectedParameter(baseKeyboardViewModel.OutputContent);
        }

        /// <summary>
        /// Same flow as ButtonLetterClicked, for action buttons; the sender passed to the wrapped
        /// keyboard is null.
        /// </summary>
        public void ButtonActionClicked(ActionButton args)
        {
            baseKeyboardViewModel.BtnIsPressed(args, null);
            DirectOutputToSelectedParameter(baseKeyboardViewModel.OutputContent);
        }

        /// <summary>
        /// If the current buffer fails its length check, the selection stays and the error is
        /// shown. Otherwise ResetFields clears the wrapped keyboard, the buffer is loaded with
        /// Parameter1Text and the first length pair is applied. Clicking the field already selected
        /// still rechecks and reloads it.
        /// </summary>
        public void Parameter1Click()
        {
            if (ValidateCurrentField())
            {
                selectedParameter = EnumSelectedParameter.Parameter1;
                baseKeyboardViewModel.ResetFields();
                // Loaded after ResetFields, so this field's saved text replaces the cleared
                // buffer.
                baseKeyboardViewModel.OutputContent = Parameter1Text;
                if (_param.ParameterMixMaxLengths.Length > 0)
                {
                    Parameter.MinParamLength = _param.ParameterMixMaxLengths[0].Item1;
                    Parameter.MaxParamLength = _param.ParameterMixMaxLengths[0].Item2;
                }
            }
        }

        /// <summary>
        /// As Parameter1Click, for the second field and pair index 1; with fewer than two pairs,
        /// the limits of the field being left stay in force.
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
        /// As Parameter1Click, for the third field and pair index 2; with fewer than three pairs,
        /// the previous limits stay.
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
        /// As Parameter1Click, for the fourth field and pair index 3; with fewer than four pairs,
        /// the previous limits stay.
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
        /// The verdict comes from the wrapped keyboard's CheckMinMaxLength; this method only picks
        /// the message. Example: with min 3, max 8 and the buffer "ab" (length 2), the less-than
        /// message is formatted with 3; with a ten-character buffer, the more-than message is
        /// formatted with 8. If neither comparison holds, the message the wrapped keyboard already
        /// had is kept.
        /// </summary>
        public bool ValidateCurrentField()
        {
            bool IsValid = baseKeyboardViewModel.CheckMinMaxLength();
            if (!IsValid)
            {
                if (baseKeyboardViewModel.OutputContent.Length < Parameter.MinParamLength)
                    baseKeyboardViewModel.ErrorMessage = string.Format(WPResources.WPInputCannotBeLessThanParam, Parameter.MinParamLength);
                else if (baseKeyboardViewModel.OutputContent.Length > Parameter.MaxParamLength)
                    baseKeyboardViewModel.ErrorMessage = string.Format(WPResources.WPInputCannotBeMoreThanParam, Parameter.MaxParamLength);                
                // Raises the change notification so the view shows the message just set on the
                // wrapped keyboard.
                ErrorMessage = baseKeyboardViewModel.ErrorMessage;
            }

            return IsValid;
        }
        
        /// <summary>
        /// Enter's check runs the fields in order 1 to 4 and stops at the first enabled one that
        /// fails, so the error shown belongs to that field; disabled fields count as valid. Each
        /// step overwrites the buffer and limits, hence the save before and the restore after.
        /// </summary>
        private bool ValidateAllFields()
        {
            bool valid = false;

            //store the current field values            
            string currentFieldValue = baseKeyboardViewModel.OutputContent;
            // The selected field's limits are saved because each ValidateParameterN writes its own
            // into Parameter.
            int minLength = Parameter.MinParamLength;
            int maxLength = Parameter.MaxParamLength;

            //check all the fields
            if (ValidateParameter1())
            {
                if (ValidateParameter2())
                {
                    if (ValidateParameter3())
                    {
                        if (ValidateParameter4())
                        {
                            valid = true;
                        }
                    }
                }
            }

            //restore the current field value and length
            baseKeyboardViewModel.ResetFields();
            // Restored whether or not a field failed, and selectedParameter is never changed here,
            // so editing continues in the same field with its own text and limits.
            baseKeyboardViewModel.OutputContent = currentFieldValue;
            Parameter.MinParamLength = minLength;
            Parameter.MaxParamLength = maxLength;

            return valid;
        }

        /// <summary>
        /// Loads the first field's stored text and limits into the wrapped keyboard and checks them
        /// there; a disabled field is not loaded and returns true.
        /// </summary>
        private bool ValidateParameter1()
        {
            bool Valid = true;
            if (parameter1Enable)
            {
                baseKeyboardViewModel.ResetFields();
                baseKeyboardViewModel.OutputContent = Parameter1Text;
                if (_param.ParameterMixMaxLengths.Length > 0)
                {
                    Parameter.MinParamLength = _param.ParameterMixMaxLengths[0].Item1;
                    Parameter.MaxParamLength = _param.ParameterMixMaxLengths[0].Item2;
                }
                Valid = ValidateCurrentField();
            }

            return Valid;
        }

        /// <summary>
        /// Same steps as ValidateParameter1 with pair index 1; with fewer than two pairs, the
        /// limits left in Parameter by the previous step apply.
        /// </summary>
        private bool ValidateParameter2()
        {
            bool Valid = true;
            if (parameter2Enable)
            {
                baseKeyboardViewModel.ResetFields();
                baseKeyboardViewModel.OutputContent = Parameter2Text;
                if (_param.ParameterMixMaxLengths.Length > 1)
                {
                    Parameter.MinParamLength = _param.ParameterMixMaxLengths[1].Item1;
                    Parameter.MaxParamLength = _param.ParameterMixMaxLengths[1].Item2;
                }
                Valid = ValidateCurrentField();
            }

            return Valid;
        }

        /// <summary>
        /// Same steps as ValidateParameter1 with pair index 2; with fewer than three pairs, the
        /// limits left in Parameter by the previous step apply.
        /// </summary>
        private bool ValidateParameter3()
        {
            bool Valid = true;
            if (parameter3Enable)
            {
                baseKeyboardViewModel.ResetFields();
                baseKeyboardViewModel.OutputContent = Parameter3Text;
                if (_param.ParameterMixMaxLengths.Length > 2)
                {
                    Parameter.MinParamLength = _param.ParameterMixMaxLengths[2].Item1;
                    Parameter.MaxParamLength = _param.ParameterMixMaxLengths[2].Item2;
                }
                Valid = ValidateCurrentField();
            }

            return Valid;
        }

        /// <summary>
        /// Same steps as ValidateParameter1 with pair index 3; with fewer than four pairs, the
        /// limits left in Parameter by the previous step apply.
        /// </summary>
        private bool ValidateParameter4()
        {
            bool Valid = true;
            if (parameter4Enable)
            {
                baseKeyboardViewModel.ResetFields();
                baseKeyboardViewModel.OutputContent = Parameter4Text;
                if (_param.ParameterMixMaxLengths.Length > 3)
                {
                    Parameter.MinParamLength = _param.ParameterMixMaxLengths[3].Item1;
                    Parameter.MaxParamLength = _param.ParameterMixMaxLengths[3].Item2;
                }
                Valid = ValidateCurrentField();
            }

            return Valid;
        }

        /// <summary>
        /// Writes the buffer into the selected field only, whose setter notifies the view. Then it
        /// notifies ErrorMessage so any message set while handling the key is shown.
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
            }
            ErrorMessage = baseKeyboardViewModel.ErrorMessage;
        }

        /// <summary>
        /// Enables the first N fields, where N is the length of ParameterArray capped at four, and
        /// labels them from the array; entries past the fourth are ignored. Example: three labels
        /// enable fields 1 to 3 and disable field 4, whose label is left unset. With a null or
        /// empty array nothing is set, so all four enable flags keep their default false.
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

                // A separate if rather than else if; with length 1 none of the branches above ran,
                // so the result is the same.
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

        /// <summary>
        /// Delegates to the wrapped keyboard; the four field values themselves are read through
        /// Parameter1Text to Parameter4Text.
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
        /// Delete, Space, Toggle, Shift and CapsLock act on the wrapped keyboard only; the selected
        /// field changes when OutputContent is copied afterwards, as the button handler below does.
        /// </summary>
        public void Delete()
        {
            baseKeyboardViewModel.Delete();
        }

        /// <summary>
        /// ValidateAllFields leaves the selected field's buffer and limits as they were, so a
        /// failed Enter leaves editing where it was.
        /// </summary>
        public void Enter()
        {
            if (ValidateAllFields())
            {
                // The event is raised only after every enabled field passes; with no subscriber
                // nothing is raised.
                EnterPressed?.Invoke(this, new EventArgs());
            }
        }

        public void Space()
        {
            baseKeyboardViewModel.Space();
        }

        public void Escape()
        {
            // This is raised without validation, so cancelling always works.
            EscapePressed?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Moves to the next enabled field, wrapping to the first. With three enabled fields the
        /// order is 1, 2, 3, 1. From field 1 it moves only if field 2 is enabled, so with one field
        /// Tab does nothing. Each move goes through a ParameterNClick, so an invalid current field
        /// blocks it.
        /// </summary>
        public void Tab()
        {
            switch(selectedParameter)
            {
                case EnumSelectedParameter.Parameter1:
                    if(parameter2Enable)
                        Parameter2Click();
                    break;

                case EnumSelectedParameter.Parameter2:
                    if(parameter3Enable)
                        Parameter3Click();
                    else
                        Parameter1Click();
                    break;

                case EnumSelectedParameter.Parameter3:
                    if (parameter4Enable)
                        Parameter4Click();
                    else
                        Parameter1Click();
                    break;

                case EnumSelectedParameter.Parameter4:
                    Parameter1Click();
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
        /// The sender is cast to ActionButton, so any other sender makes the cast throw. Only the
        /// branch matching the button's Action runs. Enter and Escape raise this model's events,
        /// and Tab may change the selected field before the final copy.
        /// </summary>
        private void MultiParameterKeyboardViewModel_ButtonPressed(object sender, ButtonEventArgs e)
        {
            ActionButton currentButton = ((ActionButton) sender);
            // Space is typed by the base keyboard itself before it reports the key here.
            if (currentButton.Action == BtnAction.CapsLock)
            {
                CapsLock();
            }
            if (currentButton.Action == BtnAction.Delete)
            {
                Delete();
            }
            if (currentButton.Action == BtnAction.Shift)
            {
                Shift();
            }
            if (currentButton.Action == BtnAction.Tab)
            {
                // After a successful Tab, the copy below writes the buffer just loaded from the
                // new field back into that same field.
                Tab();
            }
            if (currentButton.Action == BtnAction.Enter)
            {
                Enter();
            }
            if (currentButton.Action == BtnAction.Escape)
            {
                Escape();
            }
            if (currentButton.Action == BtnAction.Toggle)
            {
                Toggle();
            }
            // As ButtonActionClicked does: the selected field shows the editor's text after the action.
            DirectOutputToSelectedParameter(baseKeyboardViewModel.OutputContent);
        }

    }
}
