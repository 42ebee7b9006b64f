using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
#if NET
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.BL.Models;
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.Interfaces;
using Fenmerex.WP.ThemesNet6;
#else
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.Interfaces;
using Fenmerex.WP.Themes;
#endif

#if NET
namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.ViewModels
#else
namespace Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels
#endif
{
    /// <summary>
    /// The on-screen keyboard and the base of every keypad (num, hex, date, time, PIN, security, DSRC serial,
    /// correction factor). It holds the text typed so far (OutputContent, with the cursor at CurrentIndex), builds
    /// and binds the key lists, shows each key's text for the shift / caps lock / toggle state, and raises
    /// KeyPressed after a character key and ButtonPressed for an action key (the shell or page then calls Delete,
    /// Shift, CapsLock, Toggle, Tab or reads the output on Enter). The keypads override InitKeys, the press
    /// handlers and the checks. Written from its callers (the pads of parts 040/047, KeyboardShellViewModel,
    /// MultiParameterKeyboardViewModel, KeyboardView, and the pages of parts 083, 145, 193, 020).
    /// </summary>
    public class KeyboardViewModel : Screen, IKeypadViewModel
    {
        #region fields
        private Parameter _parameter;
        private ObservableCollection<KeypadBtnBase> _letterSet = new ObservableCollection<KeypadBtnBase>();
        private ObservableCollection<KeypadBtnBase> _visibleKeyList = new ObservableCollection<KeypadBtnBase>();
        private ObservableCollection<KeypadBtnBase> _leftButtonList = new ObservableCollection<KeypadBtnBase>();
        private ObservableCollection<KeypadBtnBase> _rightButtonList = new ObservableCollection<KeypadBtnBase>();
        private BL.Models.Orientation _orientation;
        private string _relatedParameter = string.Empty;
        private string _errorMessage = string.Empty;
        private string _currentLanguage;
        private string _selectedLanguage;
        private int _toggleIndex;
        private bool _isShiftPressed;
        private bool _isCapsLockOn;
        private int _maxCharCount;
        private int _minCharCount;
        private string _outputVisible = "Visible";
        private string _outputContent = string.Empty;
        private int _currentIndex;
        private int _maxVisibleBtnListWidth;
        private int _maxActionBtnListWidth;
        private int _columnCount = 1;
        private Visibility _topPanelVisibility = Visibility.Visible;
        private TextBox _outputContentViewElement;
        private bool _movingCaret;
        #endregion

        public event EventHandler KeyPressed;
        public event EventHandler<ButtonEventArgs> ButtonPressed;

        /// <summary>
        /// The keyboard starts with the parameter's default content as its text, the cursor at its end, and the
        /// parameter's length limits as MinCharCount / MaxCharCount.
        /// </summary>
        public KeyboardViewModel(Parameter param, string selectedLang, KeyboardInputType inputType)
        {
            _parameter = param ?? new Parameter();
            _selectedLanguage = selectedLang;
            _currentLanguage = selectedLang;
            _maxCharCount = _parameter.MaxParamLength;
            _minCharCount = _parameter.MinParamLength;
            _outputContent = _parameter.DefaultContent ?? string.Empty;
            _currentIndex = _outputContent.Length;
            _orientation = ScreenSize.CurrentScreenHeight() > ScreenSize.CurrentScreenWidth()
                ? BL.Models.Orientation.Portrait
                : BL.Models.Orientation.Landscape;
        }

        #region properties
        public ObservableCollection<KeypadBtnBase> LetterSet
        {
            get { return _letterSet; }
            set { _letterSet = value; NotifyOfPropertyChange(() => LetterSet); }
        }

        public ObservableCollection<KeypadBtnBase> VisibleKeyList
        {
            get { return _visibleKeyList; }
            set { _visibleKeyList = value; NotifyOfPropertyChange(() => VisibleKeyList); }
        }

        public ObservableCollection<KeypadBtnBase> LeftButtonList
        {
            get { return _leftButtonList; }
            set { _leftButtonList = value; NotifyOfPropertyChange(() => LeftButtonList); }
        }

        public ObservableCollection<KeypadBtnBase> RightButtonList
        {
            get { return _rightButtonList; }
            set { _rightButtonList = value; NotifyOfPropertyChange(() => RightButtonList); }
        }

        public BL.Models.Orientation Orientation
        {
            get { return _orientation; }
        }

        public string RelatedParameter
        {
            get { return _relatedParameter; }
            set { _relatedParameter = value; NotifyOfPropertyChange(() => RelatedParameter); }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { _errorMessage = value; NotifyOfPropertyChange(() => ErrorMessage); }
        }

        public string CurrentLanguage
        {
            get { return _currentLanguage; }
            set { _currentLanguage = value; NotifyOfPropertyChange(() => CurrentLanguage); }
        }

        public string SelectedLanguage
        {
            get { return _selectedLanguage; }
            set { _selectedLanguage = value; NotifyOfPropertyChange(() => SelectedLanguage); }
        }

        /// <summary>0 shows the letters, 1 the second layer (numbers and symbols).</summary>
        public int ToggleIndex
        {
            get { return _toggleIndex; }
            private set { _toggleIndex = value; NotifyOfPropertyChange(() => ToggleIndex); }
        }

        /// <summary>Shift holds for one character key only.</summary>
        public bool IsShiftPressed
        {
            get { return _isShiftPressed; }
            private set { _isShiftPressed = value; NotifyOfPropertyChange(() => IsShiftPressed); }
        }

        public bool IsCapsLockOn
        {
            get { return _isCapsLockOn; }
            private set { _isCapsLockOn = value; NotifyOfPropertyChange(() => IsCapsLockOn); }
        }

        /// <summary>Longest text that can be typed; 0 puts no cap on typing.</summary>
        public virtual int MaxCharCount
        {
            get { return _maxCharCount; }
            set { _maxCharCount = value; NotifyOfPropertyChange(() => MaxCharCount); }
        }

        public int MinCharCount
        {
            get { return _minCharCount; }
            set { _minCharCount = value; NotifyOfPropertyChange(() => MinCharCount); }
        }

        /// <summary>"Visible" when the typed text is shown (the shell sets it).</summary>
        public string OutputVisible
        {
            get { return _outputVisible; }
            set { _outputVisible = value; NotifyOfPropertyChange(() => OutputVisible); }
        }

        /// <summary>The text typed so far. Setting it puts the cursor at its end.</summary>
        public string OutputContent
        {
            get { return _outputContent; }
            set
            {
                _outputContent = value ?? string.Empty;
                NotifyOfPropertyChange(() => OutputContent);
                CurrentIndex = _outputContent.Length;
            }
        }

        /// <summary>Cursor position in OutputContent: where the next character goes and before which Delete removes one.</summary>
        public int CurrentIndex
        {
            get { return _currentIndex; }
            set
            {
                _currentIndex = value;
                MoveCaret();
            }
        }

        /// <summary>The text box that shows OutputContent (KeyboardView hands it over); its caret follows CurrentIndex and a tap in it moves CurrentIndex.</summary>
        public TextBox OutputContentViewElement
        {
            get { return _outputContentViewElement; }
            set
            {
                if (_outputContentViewElement != null)
                    _outputContentViewElement.SelectionChanged -= OutputContentViewElementSelectionChanged;
                _outputContentViewElement = value;
                if (_outputContentViewElement != null)
                {
                    _outputContentViewElement.SelectionChanged += OutputContentViewElementSelectionChanged;
                    MoveCaret();
                }
            }
        }

        public int MaxVisibleBtnListWidth
        {
            get { return _maxVisibleBtnListWidth; }
            set { _maxVisibleBtnListWidth = value; NotifyOfPropertyChange(() => MaxVisibleBtnListWidth); }
        }

        public int MaxActionBtnListWidth
        {
            get { return _maxActionBtnListWidth; }
            set { _maxActionBtnListWidth = value; NotifyOfPropertyChange(() => MaxActionBtnListWidth); }
        }

        /// <summary>Number of key columns the view lays the letter keys out in.</summary>
        public int ColumnCount
        {
            get { return _columnCount; }
            set { _columnCount = value; NotifyOfPropertyChange(() => ColumnCount); }
        }

        /// <summary>Visibility of the panel above the keys (parameter name, typed text, message).</summary>
        public Visibility TopPanelVisibility
        {
            get { return _topPanelVisibility; }
            set { _topPanelVisibility = value; NotifyOfPropertyChange(() => TopPanelVisibility); }
        }

        public Parameter Parameter
        {
            get { return _parameter; }
            set { _parameter = value; NotifyOfPropertyChange(() => Parameter); }
        }
        #endregion

        #region keys
        /// <summary>
        /// The full keyboard: the letters of the selected language (KeySet, "&lt;culture&gt;.xml") in four rows,
        /// with every action key enabled.
        /// </summary>
        public virtual void InitKeys()
        {
            LeftButtonList = ButtonListGenerator.GetLeftActionButtons(KeyPadType.Keyboard);
            RightButtonList = ButtonListGenerator.GetRightActionButtons(KeyPadType.Keyboard);
            string language = string.IsNullOrEmpty(SelectedLanguage) ? CultureInfo.CurrentCulture.Name : SelectedLanguage;
            LetterSet = new KeySet().GetCharacters(language);

            BindKeys();

            ColumnCount = Math.Max(1, (LetterSet.Count + 3) / 4);
        }

        /// <summary>
        /// Wires the keys to the press handlers (character keys to LetterIsPressed, action keys to BtnIsPressed)
        /// and shows their texts.
        /// </summary>
        public void BindKeys()
        {
            foreach (var key in LetterSet)
            {
                key.Click -= LetterClicked;
                key.Click += LetterClicked;
                key.CurrentLanguage = CurrentLanguage;
            }

            foreach (var button in LeftButtonList.Concat(RightButtonList))
            {
                button.Click -= ActionClicked;
                button.Click += ActionClicked;
                button.CurrentContent = button.State1Content;
                button.CurrentLanguage = CurrentLanguage;
            }

            RefreshDisplay(LetterSet);
        }

        /// <summary>Shows each key's text for the present shift / caps lock / toggle state and makes the set the visible one.</summary>
        public void RefreshDisplay(ObservableCollection<KeypadBtnBase> newLetterSet)
        {
            if (newLetterSet == null)
                return;
            foreach (var key in newLetterSet)
                key.CurrentContent = KeyContent(key);
            VisibleKeyList = newLetterSet;
        }

        /// <summary>
        /// The text a key shows and types: State1 (lower case), State2 when shift or caps lock (not both) is on;
        /// on the toggled layer State3, or State4 with shift where the language has one. A key without that state
        /// keeps its State1 text.
        /// </summary>
        protected virtual string KeyContent(KeypadBtnBase key)
        {
            bool upper = IsShiftPressed ^ IsCapsLockOn;
            string content = ToggleIndex == 0
                ? (upper ? key.State2Content : key.State1Content)
                : (upper && !string.IsNullOrEmpty(key.State4Content) ? key.State4Content : key.State3Content);
            return string.IsNullOrEmpty(content) ? key.State1Content ?? string.Empty : content;
        }

        private void LetterClicked(object sender, RoutedEventArgs e)
        {
            LetterIsPressed(sender, e);
        }

        private void ActionClicked(object sender, RoutedEventArgs e)
        {
            BtnIsPressed(sender, e);
        }
        #endregion

        #region press handlers
        /// <summary>
        /// A character key: types it, tells the listeners (KeyPressed), and lets go of a one-key shift.
        /// </summary>
        public virtual void LetterIsPressed(object sender, EventArgs e)
        {
            KeyPressedEventMethod(sender, e);

            var handler = KeyPressed;
            if (handler != null) handler(sender, e);

            if (IsShiftPressed)
                Shift();
        }

        /// <summary>Types the key's current text at the cursor.</summary>
        public virtual void KeyPressedEventMethod(object sender, EventArgs e)
        {
            var key = sender as KeypadBtnBase;
            if (key == null || string.IsNullOrEmpty(key.CurrentContent))
                return;
            InsertText(key.CurrentContent);
        }

        /// <summary>
        /// An action key: Space is typed here; every action then goes to the ButtonPressed listeners, which do
        /// the rest (the shell: Enter, Escape, Delete, Shift, CapsLock, Toggle, Tab). Enter goes on only with an
        /// entry the parameter's limits accept (EntryAccepted).
        /// </summary>
        public virtual void BtnIsPressed(object sender, EventArgs e)
        {
            var btn = (ActionButton)sender;
            if (btn.Action == BtnAction.Space)
                Space();
            if (btn.Action == BtnAction.Enter && !EntryAccepted())
                return;
            OnBtnIsPressed(sender, new ButtonEventArgs(btn.CurrentContent, btn.Action));
        }

        /// <summary>Raises ButtonPressed.</summary>
        protected void OnBtnIsPressed(object sender, ButtonEventArgs e)
        {
            var handler = ButtonPressed;
            if (handler != null) handler(sender, e);
        }
        #endregion

        #region actions
        public string RetrieveInput()
        {
            return OutputContent;
        }

        /// <summary>Removes the character before the cursor.</summary>
        public virtual void Delete()
        {
            ErrorMessage = string.Empty;
            int index = Math.Min(Math.Max(CurrentIndex, 0), OutputContent.Length);
            if (index == 0)
                return;
            OutputContent = OutputContent.Remove(index - 1, 1);
            CurrentIndex = index - 1;
            Parameter.ParamContent = OutputContent;
        }

        /// <summary>Presses the Enter key of the pad (its checks run as for a touch).</summary>
        public void Enter()
        {
            PressActionButton(RightButtonList, BtnAction.Enter, "Enter");
        }

        public void Space()
        {
            InsertText(" ");
        }

        /// <summary>Presses the Escape key of the pad.</summary>
        public void Escape()
        {
            PressActionButton(LeftButtonList, BtnAction.Escape, "Escape");
        }

        /// <summary>The full keyboard has a single field, so Tab moves nowhere; the date and time pads move between their fields.</summary>
        public virtual void Tab()
        {
        }

        public void Toggle()
        {
            ToggleIndex = ToggleIndex == 0 ? 1 : 0;
            RefreshDisplay(LetterSet);
        }

        public void Shift()
        {
            IsShiftPressed = !IsShiftPressed;
            RefreshDisplay(LetterSet);
        }

        public void CapsLock()
        {
            IsCapsLockOn = !IsCapsLockOn;
            RefreshDisplay(LetterSet);
        }

        /// <summary>Clears the typed text and the parameter's content; a refusal's message stays.</summary>
        public virtual void ResetFields()
        {
            Parameter.ParamContent = string.Empty;
            OutputContent = string.Empty;
        }
        #endregion

        #region checks
        /// <summary>
        /// Checks a number against the parameter's MinParamValue / MaxParamValue; a refused value sets ErrorMessage.
        /// </summary>
        public virtual bool CheckMinMaxValue(object inputValue, KeyboardDataType dataType)
        {
            return Report(ParameterRules.CheckValue(Parameter, Convert.ToDouble(inputValue, CultureInfo.CurrentCulture)));
        }

        /// <summary>The same range check for limits that share one message resource (it names both limits).</summary>
        public bool CheckResourceSharedMinMaxValue(int inputValue, KeyboardDataType dataType)
        {
            return Report(ParameterRules.CheckValueSharedResource(Parameter, inputValue));
        }

        /// <summary>Checks the typed text against the parameter's MinParamLength / MaxParamLength.</summary>
        public bool CheckMinMaxLength()
        {
            return Report(ParameterRules.CheckLength(Parameter, OutputContent));
        }

        /// <summary>
        /// The keyboard's check of its entry on Enter, made as the number pad makes it: by the parameter's data
        /// type a whole number (even where IsEven asks it) or a decimal number within MinParamValue..MaxParamValue,
        /// a text within MinParamLength..MaxParamLength; other data types pass, and so does a parameter that needs
        /// no validation (ValidationRequired). A refusal shows its message. The keypads derived from the keyboard
        /// check their own entry before they hand Enter to this class, so this runs for the keyboard itself only.
        /// Its keys can type a sign, so the numbers may carry one.
        /// </summary>
        private bool EntryAccepted()
        {
            if (GetType() != typeof(KeyboardViewModel) || !Parameter.ValidationRequired)
                return true;
            int whole;
            double number;
            switch (Parameter.DataType)
            {
                case KeyboardDataType.String:
                    return CheckMinMaxLength();
                case KeyboardDataType.Integer:
                    if (!int.TryParse(OutputContent, out whole) || (Parameter.IsEven && whole % 2 == 1))
                        return Report(NotANumber());
                    return Parameter.IsMinMaxShareResource
                        ? CheckResourceSharedMinMaxValue(whole, Parameter.DataType)
                        : CheckMinMaxValue(whole, Parameter.DataType);
                case KeyboardDataType.Double:
                case KeyboardDataType.Decimal:
                    if (!double.TryParse(OutputContent, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.CurrentCulture, out number))
                        return Report(NotANumber());
                    return CheckMinMaxValue(number, Parameter.DataType);
                default:
                    return true;
            }
        }

        /// <summary>The number pad's refusal of a number it cannot read: too short when nothing is typed, else invalid.</summary>
        private string NotANumber()
        {
            return OutputContent.Length == 0
                ? ParameterRules.Message("WPInputCannotBeLessThanParam", Parameter.MinParamLength)
                : ParameterRules.Message("WPInvalid");
        }

        /// <summary>Shows a message to the user (the time pads report an invalid time with it; pages call it too).</summary>
        public void DisplayError(string message)
        {
            ErrorMessage = message;
        }

        private bool Report(string refusal)
        {
            ErrorMessage = refusal ?? string.Empty;
            return refusal == null;
        }
        #endregion

        #region helpers
        /// <summary>Types text at the cursor unless that would pass MaxCharCount.</summary>
        private void InsertText(string text)
        {
            ErrorMessage = string.Empty;
            if (MaxCharCount > 0 && OutputContent.Length + text.Length > MaxCharCount)
            {
                ErrorMessage = ParameterRules.Message("WPInputCannotBeMoreThanParam", MaxCharCount);
                return;
            }

            int index = Math.Min(Math.Max(CurrentIndex, 0), OutputContent.Length);
            OutputContent = OutputContent.Insert(index, text);
            CurrentIndex = index + text.Length;
            Parameter.ParamContent = OutputContent;
        }

        private void PressActionButton(ObservableCollection<KeypadBtnBase> buttons, BtnAction action, string content)
        {
            var button = buttons == null ? null : buttons.OfType<ActionButton>().FirstOrDefault(b => b.Action == action);
            if (button != null)
                BtnIsPressed(button, EventArgs.Empty);
            else
                OnBtnIsPressed(this, new ButtonEventArgs(content, action));
        }

        private void MoveCaret()
        {
            if (_outputContentViewElement == null || _movingCaret)
                return;
            _movingCaret = true;
            _outputContentViewElement.CaretIndex = Math.Min(Math.Max(_currentIndex, 0), _outputContentViewElement.Text.Length);
            _movingCaret = false;
        }

        private void OutputContentViewElementSelectionChanged(object sender, RoutedEventArgs e)
        {
            if (!_movingCaret)
                _currentIndex = _outputContentViewElement.CaretIndex;
        }
        #endregion
    }
}
