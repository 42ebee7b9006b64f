/*
 * Drives a keypad for entering a signed hours-and-minutes offset, keeping the sign, a two-digit
 * hours field and a two-digit minutes field as separate bound strings. The constructor fills these
 * fields from any existing OutputContent. Digit presses then fill hours first and switch to
 * minutes once hours has two characters, with _tabIndex recording which field is active. Delete
 * rebuilds both fields from the combined digits minus the last one. Enter validates the result
 * before writing the sign-prefixed text to Parameter.ParamContent and OutputContent and passing
 * the press to the base class.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Collections.Generic;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Themes;
using System.Windows.Media.Animation;


namespace Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels
{
    public class TimeOffSetPadViewModel : KeyboardViewModel
    {
        /// <summary>
        /// Current sign; this class only ever assigns "+" or "-" to it, and "+" is the starting
        /// value.
        /// </summary>
        private string _numberState = "+";
        /// <summary>
        /// Active field: 0 sends digits to Hours and 1 sends them to Minutes; Tab switches between
        /// the two.
        /// </summary>
        private int _tabIndex;
        /// <summary>
        /// Displays + or - state.
        /// </summary>
        public string NumberState
        {
            get { return _numberState; }
            set
            {
                _numberState = value;
                NotifyOfPropertyChange(() => NumberState);
            }
        }
        private string _minutes = "";
        private string _hours = "";
        /// <summary>
        /// Displays Hours.
        /// </summary>
        public string Hours
        {
            get { return _hours; }
            set
            {
                _hours = value;
                NotifyOfPropertyChange(() => Hours);
            }
        }
        /// <summary>
        /// Displays Minutes.
        /// </summary>
        public string Minutes
        {
            get { return _minutes; }
            set
            {
                _minutes = value;
                NotifyOfPropertyChange(() => Minutes);
            }
        }
        /// <summary>
        /// The base constructor runs first, so OutputContent already holds any earlier value; if it
        /// is empty, Hours and Minutes stay blank and the sign stays "+".
        /// </summary>
        public TimeOffSetPadViewModel(Parameter param, string selectedLang)
            : base(param, selectedLang, KeyboardInputType.TimePad)
        {
            if (OutputContent.Length > 0) ParseDefaultContent(OutputContent);

        }
        /// <summary>
        /// Assigns the time-offset button and letter sets before BindKeys, so binding works on
        /// these lists, then lays the keys out in three columns.
        /// </summary>
        public override void InitKeys()
        {
            LeftButtonList = ButtonListGenerator.GetLeftActionButtons(KeyPadType.TimeOffSet);
            RightButtonList = ButtonListGenerator.GetRightActionButtons(KeyPadType.TimeOffSet);
            LetterSet = ButtonListGenerator.GetLetters(KeyPadType.TimeOffSet);
            BindKeys();
            ColumnCount = 3;
            MaxVisibleBtnListWidth = (int)ScreenSize.ScaleWidth(200);
        }
        public override void Delete()
        {

            // Removes the last digit by joining both fields, trimming one character and sharing
            // the rest out again: indexes 0-1 go back to Hours and 2-3 to Minutes. Example: Hours
            // "12" and Minutes "3" give "123", then "12", so Hours is "12", Minutes is empty and
            // _tabIndex is 1.
            string paramContent = Hours + Minutes;
            Hours = "";
            Minutes = "";
            if (paramContent.Length > 0)
            {
                paramContent = paramContent.Remove(paramContent.Length - 1, 1);
                int count = paramContent.Length;


                // When nothing remains, the loop is skipped and _tabIndex keeps its previous
                // value.
                if (count > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        if (i <= 1)
                        {
                            Hours = Hours + paramContent[i];
                            _tabIndex = Hours.Length == 2 ? 1 : 0;

                        }
                        else if (i > 1 && i <= 3)
                        {
                            Minutes = Minutes + paramContent[i];
                            _tabIndex = 1;
                        }
                    }
                }
                // ParamContent receives the bare digits with no colon or sign, and LetterIsPressed
                // caps input by its length.
                Parameter.ParamContent = paramContent;
            }
            if (paramContent.Length == 0)
            {
                Parameter.ParamContent = "";
            }
        }
        public override void Tab()
        {
            switch (_tabIndex)
            {
                // Leaving hours pads it with zeros to two characters, so "7" becomes "07" and an
                // empty field becomes "00", then moves to minutes.
                case 0:
                    if (Hours.Length < 2)
                    {
                        Hours = Hours.PadLeft(2, '0');
                    }
                    _tabIndex = ++_tabIndex;
                    break;
                // Leaving minutes prepends one zero when it is shorter than two, so "5" becomes
                // "05", then returns to hours.
                case 1:
                    if (Minutes.Length < 2)
                    {
                        Minutes = "0" + Minutes;
                    }
                    _tabIndex = 0;
                    break;
            }
        }

        public override void KeyPressedEventMethod(object sender, EventArgs e)
        {
            var btnPressed = (KeypadBtnBase)sender;
            switch (_tabIndex)
            {
                case 0:
                    // While hours has fewer than two characters the key's State1Content is
                    // appended, and reaching two calls Tab. If hours is already full, the press
                    // only tabs and its digit is not stored.
                    if (Hours.Length != 2)
                    {
                        Hours = Hours + btnPressed.State1Content;
                        if (Hours.Length == 2)
                        {
                            Tab();
                        }
                    }
                    else
                        Tab();
                    break;
                case 1:
                    // In minutes, presses after the second character are ignored.
                    if (Minutes.Length != 2)
                    {
                        Minutes = Minutes + btnPressed.State1Content;
                    }
                    break;
            }
        }
        public override void LetterIsPressed(object sender, EventArgs e)
        {
            var letter = sender as Letter;
            // Sign keys only change NumberState and never count toward the digit limit.
            if (letter.State1Content == "+" || letter.State1Content == "-")
                NumberState = letter.State1Content;
            else if (!String.IsNullOrEmpty(letter.CurrentContent) )
            {
                // Other keys with content are passed on only while ParamContent is shorter than
                // four characters.
                if (Parameter.ParamContent.Length < 4)
                {
                    KeyPressedEventMethod(sender, e);
                }
            }
        }

        public override void BtnIsPressed(object sender, EventArgs e)
        {
            var btn = (ActionButton)sender;
            if (btn.Action == BtnAction.Enter)
            {
                //Check if valid Time if valid raise event
                if (CheckValidTime(Hours + ":" + Minutes))
                {
                     // The sign is stored only when it is negative, so a positive offset is
                     // written as plain "01:30" and a negative one as "-01:30".
                     if (NumberState == "-") 
                         Parameter.ParamContent = NumberState  + Hours + ":" + Minutes;
                    else
                         Parameter.ParamContent = Hours + ":" + Minutes;

                    OutputContent = Parameter.ParamContent;
                    base.BtnIsPressed(sender, e);
                }
                else
                {
                    // base.BtnIsPressed is not called here, so nothing is written to Parameter or
                    // OutputContent.
                    DisplayError(WPResources.WPInvalidTimeEntered);
                }
            }
            else
            {
                base.BtnIsPressed(sender, e);
            }
        }

        #region UtilityMethods

        private void ParseDefaultContent(string defaultContent)
        {

            // A leading "-" is moved into NumberState; any other text sets the sign to "+" and is
            // parsed unchanged.
            if (defaultContent.StartsWith("-"))
            {
                NumberState = "-";
                defaultContent = defaultContent.Substring(1);
            }
            else
            {
                NumberState = "+";
            }

            // A one-digit hour is padded first, so "-7:30" becomes "07:30".
            if (defaultContent.Length < 5 && defaultContent.Contains(":"))
                defaultContent = PadTime(defaultContent);

            try
            {
                // DateTime.Parse on a fixed date acts only as a range check; if it throws, the
                // fields are not set and the error is only logged.
                var parsedTime= DateTime.Parse("01-01-2001" + " " + defaultContent);
                var arrTime = defaultContent.Split(new[] { ':' });
                // Hours takes the first two characters before the colon and Minutes the part after
                // it, so "07:30" gives "07" and "30".
                Hours = arrTime[0].Substring(0,2);
                Minutes = arrTime[1];
            }
            catch (Exception ex)
            {
                Debug.WriteLine("[TimePadViewModel] : CheckValidTime : " + ex.Message);
            }
        }
       
        public bool CheckValidTime(string enteredTime)
        {
            var isValid = false;

            if (enteredTime.Contains(":") == false)
                return false;

            // Counts '-' characters as split pieces minus one. At most one is allowed, and only as
            // a leading sign, so "-12:30" passes this check and "12:-30" fails.
            var minCondition = enteredTime.Split(new[] {'-'}).Length - 1;
            if (minCondition > 1)
                return false;
            if (minCondition == 1 && enteredTime.StartsWith("-") == false)
                return false;
            if (enteredTime.StartsWith("-"))
                enteredTime = enteredTime.Substring(1);

            // Padding only fixes a one-digit hour, and the text must then be exactly five
            // characters: "9:30" becomes "09:30" and passes, while Hours "09" with Minutes "3"
            // stays "09:3" and fails.
            if (enteredTime.Length < 5)
                enteredTime = PadTime(enteredTime);
            if (enteredTime.Length != 5) 
                return false;
            try
            {
                // Parsing against a fixed date rejects out-of-range times such as "25:00" or
                // "12:60".
                DateTime parsedTime = DateTime.Parse("01-01-2001" + " " + enteredTime);
                isValid = true;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("[TimePadViewModel] : CheckValidTime : " + ex.Message);
                isValid = false;
            }
            return isValid;
        }
        private string PadTime(string enteredTime)
        {
            // Callers check for ':' first because the split needs two parts; any text after a
            // second colon is dropped.
            var arrTime = enteredTime.Split(new[] { ':' });
            var hours = arrTime[0];
            var mins = arrTime[1];
            if (hours.Length == 1)
            {
                hours = "0" + hours;
            }

            return hours + ":" + mins;
        }
        #endregion  
    }
}
