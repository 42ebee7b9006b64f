using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Concurrent;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Themes;
using resources = Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels
{
    /// <summary>
    /// Pin pad view model
    /// </summary>
    public class PinPadViewModel : KeyboardViewModel
    {
        #region Constructors

        /// <summary>
        /// PinPadViewModel constructor
        /// </summary>
        /// <param name="defaultParam"></param>
        /// <param name="selectedLang"></param>
        public PinPadViewModel(Parameter defaultParam, string selectedLang)
            : base(defaultParam, selectedLang, KeyboardInputType.Int)
        {
            // Sets the length first so that InitPinList creates one slot per digit; the setter
            // keeps it between 4 and 8.
            MaxCharCount = defaultParam.MaxParamLength;
            InitPinList();
        }
        #endregion

        #region Properties

        /// <summary>
        /// The current vilibility state of the pin pad panel
        /// </summary>
        public string PanelVisibility
        {
            get { return this._panelVisibility; }
            set
            {
                this._panelVisibility = value;
                NotifyOfPropertyChange(() => this.PanelVisibility);
            }
        }

        /// <summary>
        /// Max char count for the pin pad
        /// </summary>
        public override int MaxCharCount
        {
            get { return this._maxCharCount; }
            set
            {
                // The requested length is limited to 4..8, e.g. 12 becomes 8 and 2 becomes 4.
                if (value > 8) this._maxCharCount = 8;
                else if (value < 4) this._maxCharCount = 4;
                else this._maxCharCount = value;
            }
        }

        /// <summary>
        /// Collection of pin keys
        /// </summary>
        public ObservableCollection<PinKey> PinList
        {
            get { return _pinList; }
            set
            {
                _pinList = value;
                NotifyOfPropertyChange(() => this.PinList);
            }
        }

        #endregion

        #region Fields
        private int _pinIndex = 0;
        private string _panelVisibility;
        private int _maxCharCount;
        private ObservableCollection<PinKey> _pinList = new ObservableCollection<PinKey>();
        #endregion

        #region Methods

        /// <summary>
        /// initialise the keyboard
        /// </summary>
        public override void InitKeys()
        {
            this.LeftButtonList = ButtonListGenerator.GetLeftActionButtons(KeyPadType.Pin);
            this.RightButtonList = ButtonListGenerator.GetRightActionButtons(KeyPadType.Pin);
            this.LetterSet = ButtonListGenerator.GetLetters(KeyPadType.Pin);

            this.KeyPressed += this.KeyPressedEventMethod;

            this.BindKeys();

            this.ColumnCount = 3;
            this.MaxVisibleBtnListWidth = (int)ScreenSize.ScaleWidth(200);
        }

        /// <summary>
        /// handle for when the delete button is pressed
        /// </summary>
        public override void Delete()
        {
            if (this.Parameter.ParamContent.Length > 0)
            {
                ObservableCollection<PinKey> newPinList = this.PinList;

                // The index points to the next free slot, so it is moved back one place to the
                // last filled slot before that slot is cleared.
                if (!(this._pinIndex < 1)) this._pinIndex--;

                if (!(this._pinIndex < 0))
                {
                    string newString = this.Parameter.ParamContent.Substring(0, this._pinIndex);
                    this.Parameter.ParamContent = newString;
                    this.OutputContent = this.Parameter.ParamContent;

                    newPinList[_pinIndex].Value = 0;
                    newPinList[_pinIndex].DisplayContent = "";

                    // Setting null first forces a change notification, so the view redraws the
                    // same collection after its items changed.
                    this.PinList = null;
                    this.PinList = newPinList;
                }
            }
        }

        /// <summary>
        /// Method for when the pin pad keys are pressed, either within the view or on the keyboard
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void KeyPressedEventMethod(object sender, EventArgs e)
        {
            KeypadBtnBase btn = (KeypadBtnBase)sender;

            ObservableCollection<PinKey> newPinList = this.PinList;

            // Digits past the last slot are ignored, so the PIN can never be longer than
            // MaxCharCount.
            if (this._pinIndex < newPinList.Count)
            {
                this.Parameter.ParamContent = this.Parameter.ParamContent + btn.CurrentContent;
                this.OutputContent = this.Parameter.ParamContent;

                // The content is expected to be a single digit; int.Parse throws for anything
                // else.
                newPinList[_pinIndex].Value = int.Parse(btn.CurrentContent);
                newPinList[_pinIndex].DisplayContent = "*";

                if (this._pinIndex < 8) this._pinIndex++;
                else
                {
                    this._pinIndex = 0;
                }

                this.PinList = null;
                this.PinList = newPinList;
            }
        }

        /// <summary>
        /// Method to handle if an action button is pressed, either within the view or on the keyboard
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void BtnIsPressed(object sender, EventArgs e)
        {
            ActionButton btn = (ActionButton)sender;

            if (btn.Action == BtnAction.Enter)
            {
                // Enter only submits when every slot is filled; otherwise it shows how many digits
                // are still missing.
                if (_pinIndex == PinList.Count)
                {
                    base.BtnIsPressed(sender, e);
                }
                else if (_pinIndex < PinList.Count)
                {
                    ErrorMessage = string.Format(resources.WPResources.WPEnterMorePinNumbers, (this.MaxCharCount - this.Parameter.ParamContent.Length));
                }
            }
            else
            {
                base.BtnIsPressed(sender, e);
            }
        }

        /// <summary>
        /// Method to handle a letterbutton being pressed either within the view or on the keyboard
        /// ignore touching of letters. Used to be done through the radio button setting in the view
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void LetterIsPressed(object sender, EventArgs e)
        {
            Letter btn = (Letter)sender;
            // The shared letter set contains "." and "/", which are not PIN digits, so they and
            // empty keys are ignored.
            if (!btn.CurrentContent.Equals(".") && !btn.CurrentContent.Equals("/") && !String.IsNullOrEmpty(btn.CurrentContent))
            {
                this.KeyPressedEventMethod(sender, e);
            }
        }

        /// <summary>
        /// initialises the pin pad entry area
        /// </summary>
        private void InitPinList()
        {
            for (int i = 0; i < MaxCharCount; i++)
            {
                PinList.Add(new PinKey()
                {
                    DisplayContent = ""
                });
            }
        }
        #endregion
    }
}
