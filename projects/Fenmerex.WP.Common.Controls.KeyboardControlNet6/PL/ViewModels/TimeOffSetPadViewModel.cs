/*
 * Collects a signed time offset as separate Hours and Minutes strings, with a "+" or "-" held in
 * NumberState. _tabIndex chooses the field that receives digits: 0 for hours and 1 for minutes. A
 * second hour digit moves input to minutes automatically. Tab pads the current field and switches
 * field, and Delete rebuilds both fields from their joined digits minus the last one. On Enter,
 * CheckValidTime checks "Hours:Minutes". A valid time is written to ParamContent and
 * OutputContent, with a leading "-" only for a negative sign, before the base handler runs. A
 * preset in OutputContent is parsed at construction.
 */
using System;
using System.Diagnostics;
using Caliburn.Micro;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.BL.Models;
using Fenmerex.WP.ThemesNet6;

namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.ViewModels
{
    public class TimeOffSetPadViewModel : KeyboardViewModel
    {
        /// <summary>
        /// Starts as "+". Only "-" changes the text written on Enter.
        /// </summary>
        private string _numberState = "+";

        public string NumberState
        {
            get => _numberState;
            set
            {
                _numberState = value;
                NotifyOfPropertyChange(() => NumberState);
            }
        }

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


        public TimeOffSetPadViewModel(Parameter param, string selectedLang) : base(param, selectedLang, KeyboardInputType.TimeOffSet)
        {
            if (OutputContent.Length > 0) ParseDefaultContent(OutputContent);
        }

        public override void InitKeys()
        {
            LeftButtonList = ButtonListGenerator.GetLeftActionButtons(KeyPadType.TimeOffSet);
            RightButtonList = ButtonListGenerator.GetRightActionButtons(KeyPadType.TimeOffSet);
            LetterSet = ButtonListGenerator.GetLetters(KeyPadType.TimeOffSet);
            BindKeys();
            ColumnCount = 3;
            MaxVisibleBtnListWidth = (int)ScreenSize.ScaleWidth(200);
        }


        /// <summary>
        /// Joins Hours and Minutes, drops the last character and hands the first two characters
        /// back to Hours and the next two to Minutes. For example, "12" and "3" become "12" and ""
        /// with _tabIndex 1. ParamContent receives the digits without colon or sign. If nothing
        /// remains, _tabIndex keeps its previous value.
        /// </summary>
        public override void Delete()
        {
            var paramContent = Hours + Minutes;

            Hours = "";
            Minutes = "";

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
                            // After only one hour digit the index stays at 0, so the next key
                            // continues the hours.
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
        /// Pads the current field to two characters and toggles between fields. Hours "7" become
        /// "07", and empty hours become "00". Minutes get one "0" prefixed, so "5" becomes "05" but
        /// empty minutes become just "0".
        /// </summary>
        public override void Tab()
        {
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
                    _tabIndex = 0;
                    break;
            }
        }

        /// <summary>
        /// Digits are taken from State1Content. In the hours field, a key pressed while hours are
        /// already full only moves input to minutes and its digit is dropped. Minutes ignore keys
        /// once they hold two characters.
        /// </summary>
        public override void KeyPressedEventMethod(object sender, EventArgs e)
        {
            var pressedBtn = (KeypadBtnBase)sender;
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

            // The sign keys are checked before the length limit, so the sign can be changed at any
            // time.
            if (pressedBtn.State1Content == "+" || pressedBtn.State1Content == "-")
                NumberState = pressedBtn.State1Content;
            else if (!string.IsNullOrEmpty(pressedBtn.CurrentContent))
            {
                // Within this class ParamContent is written only by Delete and Enter, not by digit
                // presses.
                if (Parameter.ParamContent.Length < 4)
                {
                    KeyPressedEventMethod(sender, e);
                }
            }
        }

        public override void BtnIsPressed(object sender, EventArgs e)
        {
            var pressedKey = (ActionButton)sender;
            if (pressedKey.Action == BtnAction.Enter)
            {
                // The time passed here has no sign, so CheckValidTime's minus handling has nothing
                // to strip on this path.
                if (CheckValidTime(Hours + ":" + Minutes))
                {
                    if (NumberState == "-")
                        Parameter.ParamContent = NumberState + Hours + ":" + Minutes;
                    else
                        Parameter.ParamContent = Hours + ":" + Minutes;

                    OutputContent = Parameter.ParamContent;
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
        /// A leading "-" moves into NumberState. A one-digit hour is padded, and DateTime.Parse
        /// with a fixed date checks the time. For example, "-5:30" gives "-", Hours "05" and
        /// Minutes "30". Any exception from parsing or splitting is logged, and Hours and Minutes
        /// stay as they were.
        /// </summary>
        private void ParseDefaultContent(string defaultContent)
        {
            if (defaultContent.StartsWith("-"))
            {
                NumberState = "-";
                defaultContent = defaultContent.Substring(1);
            }
            else
            {
                NumberState = "+";
            }

            if (defaultContent.Length < 5 && defaultContent.Contains(":"))
                defaultContent = PadTime(defaultContent);

            try
            {
                var timeCheck = DateTime.Parse("01-01-2001 " + defaultContent);
                var splitTime = defaultContent.Split(':');
                Hours = splitTime[0].Substring(0, 2);
                Minutes = splitTime[1];
            }
            catch (Exception ex)
            {
                Debug.WriteLine("[TimePadViewModel] : CheckValidTime : " + ex.Message);
            }
        }

        /// <summary>
        /// Rejects text with no colon, with more than one "-", or with a "-" that is not first. It
        /// then strips the sign, pads a one-digit hour and requires exactly five characters. For
        /// example, "7:05" becomes "07:05" and is parsed, while "07:5" stays four characters and
        /// fails.
        /// </summary>
        public bool CheckValidTime(string enteredTime)
        {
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
                // The fixed date "01-01-2001" reads the same whichever of day or month comes
                // first. A parse failure is caught and reported as an invalid time.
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
        /// Indexing time[1] needs a colon, which every caller checks first. Only a one-digit hour
        /// is padded. Minutes are left as they are, and anything after a second colon is dropped,
        /// so "12:3:4" gives "12:3".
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
