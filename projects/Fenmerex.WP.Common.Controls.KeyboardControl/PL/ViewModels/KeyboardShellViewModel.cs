using System;
using System.Diagnostics;
using Caliburn.Micro;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
#if NET
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.BL.Interfaces;
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.BL.Models;
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.Interfaces;
using Themes = Fenmerex.WP.ThemesNet6;
#else
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Interfaces;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.Interfaces;
#endif

#if NET
namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.ViewModels
#else
namespace Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels
#endif
{
    /// <summary>
    /// Conductor that hosts one keypad view model as its active item and relays the keypad's Enter,
    /// Escape and key presses to the host.
    /// </summary>
    public class KeyboardShellViewModel : Conductor<IScreen> 
    {
        /// <summary>
        /// Raised only with non-empty keypad output; an empty entry is never passed on.
        /// </summary>
        public event Action<string> EnterPressed;
        public event EventHandler EscapePressed;
        public event EventHandler KeyPressed;
        private string _content;

        private Parameter _defaultParam;

        private KeyboardInputType _keypadType;
        private string _relatedParameter;
        private string _relatedFunction;
        private int _pinCount;
        private string _selectedLanguage;
        private int _width;
        private int _height;
        private IKeypadViewModel _kVM;

        public string Content
        {
            get
            {
                return _content;
            }
            set
            {
                _content = value;
                NotifyOfPropertyChange(() => Content);
            }
        }

        public string RelatedParameter
        {
            get
            {
                return _relatedParameter;
            }
            set
            {
                _relatedParameter = value;
                // Writes straight through to the keypad, so setting this when the keypad is null
                // throws.
                _kVM.RelatedParameter = value;
                NotifyOfPropertyChange(() => RelatedParameter);
            }
        }

        public string RelatedFunction
        {
            get
            {
                return _relatedFunction;
            }
            set
            {
                _relatedFunction = value;
                NotifyOfPropertyChange(() => RelatedFunction);
            }
        }

        public int PinCount
        {
            get
            {
                return _pinCount;
            }
            set
            {
                // Stored only; no change notification is raised and nothing shown reads it.
                _pinCount = value;
            }
        }

        public int Width
        {
            get { return _width; }
            set
            {
                _width = value;
                NotifyOfPropertyChange(() => Width);
            }
        }

        public int Height
        {
            get { return _height; }
            set
            {
                _height = value;
                NotifyOfPropertyChange(() => Height);
            }
        }


        /// <summary>
        /// Uses a caller-built keypad; the parameter argument is not stored, so no caps lock is
        /// applied and the size stays zero.
        /// </summary>
        public KeyboardShellViewModel(IKeypadViewModel kvm, Parameter defaultParam)
        {
            _relatedParameter = string.Empty;
            _relatedFunction = string.Empty;
            _pinCount = 0;
            _selectedLanguage = string.Empty;
            
            _kVM = kvm;

            if (_kVM != null)
            {
                ActiveItem = _kVM;
                _kVM.ButtonPressed += _KVMButtonPressed;
                _kVM.KeyPressed += _KVMKeyPressed;
            }
        }

        /// <summary>
        /// Re-raised with the keypad, not the shell, as sender.
        /// </summary>
        void _KVMKeyPressed(object sender, EventArgs e)
        {
            var handler = KeyPressed;
            if (handler != null) handler(_kVM, e);
        }

        

        
        /// <summary>
        /// Size is set before SelectKeypad because the keypad's button list widths are derived from
        /// Width.
        /// </summary>
        public KeyboardShellViewModel(KeyboardInputType keypadType, Parameter defaultParam, string selectedLang)
        {
            _relatedParameter = string.Empty;
            _relatedFunction = string.Empty;
            _pinCount = 0;
            _selectedLanguage = string.Empty;

            _selectedLanguage = selectedLang;
            Height = (int)Themes.ScreenSize.ScaleHeight(350);
            Width = (int)Themes.ScreenSize.ScaleWidth(800);

            _keypadType = keypadType;
            _defaultParam = defaultParam;
            _kVM = SelectKeypad();
            if(_kVM != null)
            {
                ActiveItem = _kVM;
                _kVM.ButtonPressed += _KVMButtonPressed;
                _kVM.KeyPressed += _KVMKeyPressed;
            }
            // Caps lock is applied after InitKeys so it acts on keys that already exist; a null
            // parameter throws here.
            if (_defaultParam.IsCaps)
                if (_kVM != null) _kVM.CapsLock();
        }

        /// <summary>
        /// Same as the previous constructor, but the title is set only when a keypad was created.
        /// </summary>
        public KeyboardShellViewModel(KeyboardInputType keypadType, Parameter defaultParam, string selectedLang, string windowTitle)
        {
            _relatedParameter = string.Empty;
            _relatedFunction = string.Empty;
            _pinCount = 0;
            _selectedLanguage = string.Empty;

            
            _selectedLanguage = selectedLang;
            Height = (int)Themes.ScreenSize.ScaleHeight(350);
            Width = (int)Themes.ScreenSize.ScaleWidth(800);
            _keypadType = keypadType;
            _defaultParam = defaultParam;
            _kVM = SelectKeypad();
            if (_kVM != null)
            {
                DisplayName = windowTitle;
                ActiveItem = _kVM;
                _kVM.ButtonPressed += _KVMButtonPressed;
                _kVM.KeyPressed += _KVMKeyPressed;
            }
        }

        /// <summary>
        /// Enter and Escape go out to the host, and Delete tells it as a key press does; the other
        /// actions stay inside the keypad. Space and None fall through and do nothing here.
        /// </summary>
        void _KVMButtonPressed(object sender, ButtonEventArgs action)
        {
            Trace.WriteLine("_KVMButtonPressed");
            switch (action.Action)
            {
                case BtnAction.Enter:
                    Enter();
                    break;
                case BtnAction.Escape:
                    Escape();
                    break;
                case BtnAction.Toggle:
                    _kVM.Toggle();
                    break;
                case BtnAction.Delete:
                    _kVM.Delete();
                    _KVMKeyPressed(sender, action);
                    break;
                case BtnAction.CapsLock:
                    _kVM.CapsLock();
                    break;
                case BtnAction.Tab:
                    _kVM.Tab();
                    break;
                case BtnAction.Shift:
                    _kVM.Shift();
                    break;
            }
        }

        public void Enter()
        {
            // Only string.Empty is filtered here; a null output would still be passed on.
            if (_kVM.OutputContent != string.Empty)
            {
                if (EnterPressed != null) EnterPressed(_kVM.OutputContent);
            }
             
        }

        public void Escape()
        {
            // Escape passes null event args rather than EventArgs.Empty.
            if (EscapePressed != null) EscapePressed(this, null);
        }

        /// <summary>
        /// Returns null when no parameter is given or for Signed input, which leaves the shell
        /// without an active item.
        /// </summary>
        private IKeypadViewModel SelectKeypad()
        {
            IKeypadViewModel processedKeyPad = null;
            if (_defaultParam != null)
            {
                switch (_keypadType)
                {
                    case KeyboardInputType.QWERTY:
                        // QWERTY builds the same AlphaNumeric layout as the default case.
                        processedKeyPad = new KeyboardViewModel(_defaultParam, _selectedLanguage, KeyboardInputType.AlphaNumeric);
                        break;
                    case KeyboardInputType.QWERTZ:
                        processedKeyPad = new KeyboardViewModel(_defaultParam, _selectedLanguage, KeyboardInputType.QWERTZ);
                        break;
                    case KeyboardInputType.Date:
                        processedKeyPad = new DatePadViewModel(_defaultParam, _selectedLanguage);
                        break;
                    case KeyboardInputType.Hex:
                        processedKeyPad = new HexPadViewModel(_defaultParam, _selectedLanguage);
                        break;
                    case KeyboardInputType.Number:
                        processedKeyPad = new NumPadViewModel(_defaultParam, _selectedLanguage);
                        break;
                    case KeyboardInputType.Pin:
                        processedKeyPad = new PinPadViewModel(_defaultParam, _selectedLanguage);
                        break;
                    case KeyboardInputType.Time:
                        processedKeyPad = new TimePadViewModel(_defaultParam, _selectedLanguage);
                        break;
                    case KeyboardInputType.CorrectionFactor:
                        // These two keypads need a ParameterEx; any other Parameter throws
                        // InvalidCastException here.
                        processedKeyPad = new CorrectionFactorKeyPadViewModel((ParameterEx)_defaultParam, _selectedLanguage);
                        break;
                    case KeyboardInputType.TimeOffset:
                        processedKeyPad = new TimeOffSetPadViewModel(_defaultParam, _selectedLanguage);
                        break;
                    case KeyboardInputType.Signed:
                        break;
                    case KeyboardInputType.DsrcSerial:
                        processedKeyPad = new DsrcSerialKeyPadViewModel((ParameterEx)_defaultParam, _selectedLanguage);
                        break;
                    case KeyboardInputType.AlphaNumeric:
                    default:
                        processedKeyPad = new KeyboardViewModel(_defaultParam, _selectedLanguage, KeyboardInputType.AlphaNumeric);
                        break;

                        
                }
            }
            if (processedKeyPad != null)
            {
                processedKeyPad.SelectedLanguage = _selectedLanguage;
                processedKeyPad.OutputVisible = "Visible";
                // Integer division truncates in steps: for Width 800 the letter keys get 600 and
                // the action keys 100.
                processedKeyPad.MaxVisibleBtnListWidth = Width / 4 * 3;
                processedKeyPad.MaxActionBtnListWidth = Width / 4 / 2;
                // InitKeys runs last so the keys are built with the language and widths set above.
                processedKeyPad.InitKeys();
            }

            return processedKeyPad;
        }

        
    }
}
