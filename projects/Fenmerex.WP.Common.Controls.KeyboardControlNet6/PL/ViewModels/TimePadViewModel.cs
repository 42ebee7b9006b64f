/*
 * Collects a time of day as separate Hours and Minutes strings, with _tabIndex choosing the field
 * that receives digits. Keys fill hours until two characters and then move input to minutes. Tab
 * pads the current field and cycles through three states, and Delete rebuilds both fields from
 * their joined digits minus the last one. Enter passes "Hours:Minutes" to CheckValidTime and, when
 * valid, writes it to ParamContent and OutputContent before the base handler runs. A preset in
 * OutputContent is split into the fields at construction without validation.
 */
using System;
using System.Diagnostics;
using Caliburn.Micro;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.BL.Models;
using Fenmerex.WP.ThemesNet6;

namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.ViewModels
{
    public class TimePadViewModel : KeyboardViewModel
    {
        private string _minutes = "";
        public string Hours
        {
            get => _hours;
            set
            {
                _hours = value;
                NotifyOfPropertyChange(() => Hours);
            }
        }

        public string Minutes
        {
            get => _minutes;
            set
            {
                _minutes = value;
                NotifyOfPropertyChange(() => Minutes);
            }
        }

        private string _hours = "";
        private int _tabIndex;
        private int _maxCharCount;

        /// <summary>
        /// The setter ignores the assigned value and always stores 5.
        /// </summary>
        public override int MaxCharCount
        {
            get => _maxCharCount;
            set =>_maxCharCount = 5;
        }


        public TimePadViewModel(Parameter param, string selectedLang) :base(param, selectedLang, KeyboardInputType.Time)
        {
            if (OutputContent.Length > 0) ParseDefaultContent(OutputContent);
        }

        public override void InitKeys()
        {
            LeftButtonList = ButtonListGenerator.GetLeftActionButtons(KeyPadType.Time);
            RightButtonList = ButtonListGenerator.GetRightActionButtons(KeyPadType.Time);
            LetterSet = ButtonListGenerator.GetLetters(KeyPadType.Time);
            BindKeys();
            ColumnCount = 3;
            MaxVisibleBtnListWidth = (int)ScreenSize.ScaleWidth(200);
        }

        /// <summary>
        /// State 2 is reached by tabbing out of minutes, and the next Tab returns to hours. While
        /// in state 2, KeyPressedEventMethod matches no case, so digits are ignored until another
        /// Tab or a Delete resets the index.
        /// </summary>
        public override void Tab()
        {
            Debug.WriteLine("Tab()" + _tabIndex);
            switch (_tabIndex)
            {
                case 0:
                    if (Hours.Length < 2)
                    {
                        Hours = Hours.PadLeft(2, '0');
                    }
                    _tabIndex++;
                    break;
                case 1:
                    if (Minutes.Length < 2)
                    {
                        Minutes = "0" + Minutes;
                    }
                    _tabIndex++;
                    break;
                case 2:
                    _tabIndex = 0;
                    break;
            }
        }

        /// <summary>
        /// Joins Hours and Minutes, drops the last character and reassigns the first two characters
        /// to Hours and the next two to Minutes. For example, "12" and "30" become "12" and "3"
        /// with _tabIndex 1. If nothing remains, _tabIndex keeps its value.
        /// </summary>
        public override void Delete()
        {
            var paramContent = Hours + Minutes;

            Hours = "";
            Minutes = "";

            Debug.WriteLine("paramContent:" + paramContent);
            if (paramContent.Length > 0)
            {
                paramContent = paramContent.Remove(paramContent.Length - 1, 1);
                var tmpCount = paramContent.Length;
                if (tmpCount > 0)
                {
                    for (int index = 0; index < tmpCount; index++)
                    {
                        if (index <= 1)
                        {
                            Hours += paramContent[index].ToString();
                            // A single remaining hour digit keeps input in the hours field.
                            _tabIndex = Hours.Length == 2 ? 1 : 0;
                        }
                        else if (index > 1 && index <= 3)
                        {
                            Minutes += paramContent[index].ToString();
                            _tabIndex = 1;
                        }
                    }

                }

                Parameter.ParamContent = paramContent;
            }

            if (paramContent.Length == 0)
            {
                Parameter.ParamContent = "";
            }

        }

        /// <summary>
        /// Only Enter is intercepted. An invalid time shows an error and the base handler is not
        /// called, so the pad stays open with its current fields.
        /// </summary>
        public override void BtnIsPressed(object sender, EventArgs e)
        {
            Debug.WriteLine("BtnIsPressed" + sender);
            var pressedKey = (ActionButton)sender;
            if (pressedKey.Action == BtnAction.Enter)
            {
                if (CheckValidTime(Hours + ":" + Minutes))

                {
                    Parameter.ParamContent = Hours + ":" + Minutes;
                    OutputContent = Parameter.ParamContent;
                    Debug.WriteLine(Parameter.ParamContent + "Hours :" + Hours + "Mins :" + Minutes);
                    base.BtnIsPressed(sender, e);
                }
                else
                {
                    DisplayError(Resources.Properties.WPResources.WPInvalidTimeEntered);
                }
            }
            else
            {
                base.BtnIsPressed(sender, e);
            }
        }

        /// <summary>
        /// Digits come from State1Content. A key pressed when hours are already full only tabs to
        /// minutes and its digit is lost. Minutes stop accepting keys at two characters.
        /// </summary>
        public override void KeyPressedEventMethod(object sender, EventArgs e)
        {
            var pressedBtn = (KeypadBtnBase)sender;
            Debug.WriteLine("KeyPressedEventMethod" + pressedBtn);
            switch (_tabIndex)
            {
                case 0:
                    if (Hours.Length != 2)
                    {
                        Hours = Hours + pressedBtn.State1Content;
                        if (Hours.Length == 2)
                        {
                            Tab();
                        }
                    }
                    else
                        Tab();
                    break;

                case 1:
                    if (Minutes.Length != 2)
                    {
                        Minutes = Minutes + pressedBtn.State1Content;
                    }
                    break;
            }

        }

        public override void LetterIsPressed(object sender, EventArgs e)
        {
            var pressedBtn = sender as Letter;

            // Within this class ParamContent changes only through Delete and Enter, so this limit
            // does not count digits typed since then.
            if (Parameter.ParamContent.Length < 4 && !string.IsNullOrEmpty(pressedBtn.CurrentContent))
            {
                KeyPressedEventMethod(sender, e);
            }
        }

        /// <summary>
        /// Presets without ":" are ignored; otherwise up to two hour characters, a one-digit hour
        /// padded with a leading zero, and the whole minute part are used.
        /// </summary>
        private void ParseDefaultContent(string enteredTime)
        {
            Debug.WriteLine("In ParseDefaultContent(string enteredTime)" + enteredTime);
            if (!enteredTime.Contains(":"))
                return;

            var splittedTime = enteredTime.Split(':');
            // Example: "7:30" gives Hours "07" and Minutes "30", and "123:45" gives Hours "12".
            Hours = splittedTime[0].PadLeft(2, '0').Substring(0, 2);
            // Minutes are taken unchanged and unchecked, so a preset such as "7:5" leaves "5"
            // until Tab pads it.
            Minutes = splittedTime[1];
        }

        /// <summary>
        /// Also accepts one leading "-", although Enter here never passes one. After stripping it
        /// and padding a one-digit hour, exactly five characters must remain for DateTime.Parse.
        /// For example, "7:05" passes and "07:5" fails.
        /// </summary>
        public bool CheckValidTime(string enteredTime)
        {
            Debug.WriteLine("In CheckValidTime" + enteredTime);
            var isValidTime = false;
            if (!enteredTime.Contains(":"))
                return false;

            // Checks if number state HH:++
            var countMinus = enteredTime.Split('-').Length - 1;
            if (countMinus > 1)
                return false;

            if (countMinus == 1)
            {
                if (!enteredTime.StartsWith("-"))
                    return false;
            }


            // Removes - sign to enable checking time 
            if (enteredTime.StartsWith("-"))
                enteredTime = enteredTime.Substring(1);

            if (enteredTime.Length < 5)
                enteredTime = PadTime(enteredTime);

            if (enteredTime.Length != 5)
                return false;

            try
            {
                var timeCheck = DateTime.Parse("01-01-2001 " + enteredTime);
                isValidTime = true;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("[TimePadViewModel] : CheckValidTime : " + ex.Message);
                isValidTime = false;
            }
            return isValidTime;
        }

        /// <summary>
        /// Needs a colon, which every caller checks first. Only a one-digit hour gains a leading
        /// zero, so "7:5" becomes "07:5" and minutes stay unpadded.
        /// </summary>
        private string PadTime(string enteredTime)
        {
            var time = enteredTime.Split(':');
            var hours = time[0];
            var minutes = time[1];
            if (hours.Length == 1)
            {
                hours = "0" + hours;
            }
            return hours + ":" + minutes;
        }
    }

}
