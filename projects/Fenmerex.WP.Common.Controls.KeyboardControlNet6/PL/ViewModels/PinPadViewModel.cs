/*
 * Drives a PIN keypad. Each accepted digit is appended to Parameter.ParamContent and mirrored into
 * OutputContent, while PinList holds one PinKey slot per allowed digit, filled with the digit's
 * value and shown as "*". _pinIndex counts the filled slots and is shared by key presses, Delete
 * and the Enter check. Enter reaches the base handler only when every slot is filled; otherwise an
 * error message gives the number of digits still missing. Letter presses other than ".", "/" or
 * empty content take the same path as digit keys.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using Caliburn.Micro;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.BL.Models;
using Fenmerex.WP.ThemesNet6;

namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.ViewModels
{
    public class PinPadViewModel : KeyboardViewModel
    {
        private string _panelVisibility;
        private int _maxCharCount;

        public string PanelVisibility
        {
            get => _panelVisibility;
            set
            {
                _panelVisibility = value;
                NotifyOfPropertyChange(() => PanelVisibility);
            }
        }

        /// <summary>
        /// The value is clamped to the range 4 to 8, for example 12 gives 8, 2 gives 4 and 6 stays
        /// 6. No change notification is raised.
        /// </summary>
        public override int MaxCharCount
        {
            get => _maxCharCount;
            set
            {
                if (value > 8)
                    _maxCharCount = 8;
                else if (value < 4)
                    _maxCharCount = 4;
                else
                    _maxCharCount = value;
            }
        }
        /// <summary>
        /// Index of the next free slot, which is also the number of digits entered so far.
        /// </summary>
        private int _pinIndex = 0;
        private ObservableCollection<PinKey> _pinList = new ObservableCollection<PinKey>();

        public ObservableCollection<PinKey> PinList
        {
            get => _pinList;
            set
            {
                _pinList = value;
                NotifyOfPropertyChange(() => PinList);
            }
        }
        public PinPadViewModel(Parameter defaultParam, string selectedLang)
            : base(defaultParam, selectedLang, KeyboardInputType.Pin)
        {
            // This must run before InitPinList, because the slot count is read from the clamped
            // MaxCharCount.
            MaxCharCount = defaultParam.MaxParamLength;
            InitPinList();
        }

        public override void InitKeys()
        {
            LeftButtonList = ButtonListGenerator.GetLeftActionButtons(KeyPadType.Pin);
            RightButtonList = ButtonListGenerator.GetRightActionButtons(KeyPadType.Pin);
            LetterSet = ButtonListGenerator.GetLetters(KeyPadType.Pin);
            KeyPressed += KeyPressedEventMethod;
            BindKeys();
            ColumnCount = 3;
            MaxVisibleBtnListWidth = (int)ScreenSize.ScaleWidth(200);
        }
        /// <summary>
        /// Acts only when some content exists. It steps the index back, cuts ParamContent to that
        /// many characters and clears that slot. For example, "123" with index 3 gives index 2,
        /// content "12" and slot 2 emptied.
        /// </summary>
        public override void Delete()
        {
            if (Parameter.ParamContent.Length > 0)
            {
                var tmpList = PinList;
                if (_pinIndex >= 1)
                    _pinIndex--;
                if (_pinIndex >= 0)
                {
                    string newParamContent = Parameter.ParamContent.Substring(0, _pinIndex);
                    Parameter.ParamContent = newParamContent;
                    OutputContent = Parameter.ParamContent;

                    tmpList[_pinIndex].Value = 0;
                    tmpList[_pinIndex].DisplayContent = "";
                    // Setting null and then the same collection raises two change notifications,
                    // so bindings read the collection again and show the changed slot values.
                    PinList = null;
                    PinList = tmpList;
                }
            }
        }

        public override void KeyPressedEventMethod(object sender, EventArgs e)
        {

            var pressedBtn = (KeypadBtnBase)sender;
            var tmpList = PinList;
            // Presses are ignored once every slot is filled.
            if (_pinIndex < tmpList.Count)
            {
                Parameter.ParamContent = Parameter.ParamContent + pressedBtn.CurrentContent;
                OutputContent = Parameter.ParamContent;
                // int.Parse throws on content that is not a number; LetterIsPressed filters ".",
                // "/" and empty content before reaching here.
                tmpList[_pinIndex].Value = int.Parse(pressedBtn.CurrentContent);
                tmpList[_pinIndex].DisplayContent = "*";

                if (_pinIndex < 8)
                    _pinIndex++;
                else
                {
                    _pinIndex = 0;
                }

                PinList = null;
                PinList = tmpList;
            }
        }

        public override void BtnIsPressed(object sender, EventArgs e)
        {
            var pressedBtn = (ActionButton)sender;
            if (pressedBtn.Action == BtnAction.Enter)
            {
                // A full PIN leaves _pinIndex equal to the slot count. Otherwise the message
                // counts the missing digits, for example maximum 6 with "1234" entered gives 2.
                if (_pinIndex == PinList.Count)
                {
                    base.BtnIsPressed(sender,e);
                }
                else if (_pinIndex < PinList.Count)
                {
                    ErrorMessage = string.Format(Resources.Properties.WPResources.WPEnterMorePinNumbers ,(MaxCharCount - Parameter.ParamContent.Length));
                }
            }
            else
            {
                base.BtnIsPressed(sender, e);
            }
        }

        public override void LetterIsPressed(object sender, EventArgs e)
        {
            var pressedBtn = (Letter)sender;
            if (!pressedBtn.CurrentContent.Equals(".") && !pressedBtn.CurrentContent.Equals("/") && !string.IsNullOrEmpty(pressedBtn.CurrentContent))
            {
                KeyPressedEventMethod(sender, e);
            }

        }

        private void InitPinList()
        {
            for (int i = 0; i < MaxCharCount; i++)
            {
                PinList.Add(new PinKey{ DisplayContent = ""} );
            }
        }
    }
}
