/*
 * Drives an unsigned hours-and-minutes keypad with two string fields. Digits fill Hours until it
 * has two characters, then Tab moves input to Minutes, and _tabIndex tracks the active field. The
 * constructor copies any existing OutputContent into the fields without validating it. Delete
 * trims the last digit and shares out the rest, while Enter checks "Hours:Minutes" with
 * CheckValidTime and only then writes it to Parameter.ParamContent and OutputContent before the
 * base class handles the press. Tab also has a third state, 2, reached after minutes, in which
 * digit presses are dropped.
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
    public class TimePadViewModel : KeyboardViewModel
    {
        private string _minutes= "";
        private string _hours = "";
        /// <summary>
        /// 0 means hours, 1 means minutes and 2 means past minutes; Tab moves 0 to 1, 1 to 2, and 2
        /// back to 0.
        /// </summary>
        private int _tabIndex;
        private int _maxCharCount;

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
        /// The setter ignores the assigned value and stores 5; until something sets the property,
        /// the getter returns 0.
        /// </summary>
        public override int MaxCharCount
        {
            get { return _maxCharCount; }
            set {_maxCharCount= 5 ; }
        }

        public TimePadViewModel(Parameter param,string selectedLang)
            : base(param, selectedLang, KeyboardInputType.TimePad)
        {
            // Runs after the base constructor has set OutputContent; empty content leaves both
            // fields blank.
            if(OutputContent.Length > 0) ParseDefaultContent(OutputContent);
            
        }
        public override void InitKeys()
        {
            // Same layout steps as the offset pad, but using the KeyPadType.Time key sets.
            LeftButtonList = ButtonListGenerator.GetLeftActionButtons(KeyPadType.Time);
            RightButtonList = ButtonListGenerator.GetRightActionButtons(KeyPadType.Time);
            LetterSet = ButtonListGenerator.GetLetters(KeyPadType.Time);
            BindKeys();
            ColumnCount = 3;
            MaxVisibleBtnListWidth = (int)ScreenSize.ScaleWidth(200);
        }
        public override void Tab()
        {
            Debug.WriteLine("Tab()" + _tabIndex);
            switch (_tabIndex  )
            {
                // Pads hours to two characters with zeros before moving to minutes, so "3" becomes
                // "03".
                case 0:
                    if (Hours.Length < 2)
                    {
                        Hours = Hours.PadLeft(2, '0');
                    }
                    _tabIndex = ++_tabIndex;
                    break;
                // Prepends one zero to a short minutes value, then moves to state 2; the next Tab
                // goes back to hours.
                case 1:
                    if (Minutes.Length < 2)
                    {
                        Minutes = "0" + Minutes;
                    }
                    _tabIndex =++_tabIndex;
                    break;
                case 2:
                    _tabIndex = 0;
                    break;
            }
        }
        public override void Delete()
        {

            // Drops the last digit and shares out the rest: "0930" becomes "093", giving Hours
            // "09", Minutes "3" and _tabIndex 1. If everything is removed, _tabIndex is not reset.
            string paramContent = Hours + Minutes;
            Hours = "";
            Minutes = "";
            Debug.WriteLine("paramContent:" + paramContent);
            if(paramContent.Length >0){
            paramContent = paramContent.Remove(paramContent.Length - 1, 1);
            int count = paramContent.Length;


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

            // Stores the digits without a colon; the four-character cap in LetterIsPressed reads
            // this length.
            Parameter.ParamContent = paramContent;
            }
            if (paramContent.Length == 0)
            {
                Parameter.ParamContent = "";
            }
        }
        public override void BtnIsPressed(object sender, EventArgs e)
        {
            Debug.WriteLine("BtnIsPressed"+ sender);
            var btn = (ActionButton)sender;
            if (btn.Action == BtnAction.Enter)
            {
                //Check if valid Time if valid raise event
                if (CheckValidTime(Hours + ":" + Minutes))
                {
                    // No sign is written, and Minutes is not padded first, so a single minute
                    // digit such as "09:3" already failed validation above.
                    Parameter.ParamContent = Hours + ":" + Minutes;
                    OutputContent =  Parameter.ParamContent;
                    Debug.WriteLine(Parameter.ParamContent +"Hours :" + Hours + "Mins :" + Minutes);  
                    base.BtnIsPressed(sender, e);
                }
                else
                {
                    DisplayError(WPResources.WPInvalidTimeEntered);
                }
               

            }
            else
            {
                base.BtnIsPressed(sender, e);
            }
        }
        
        
            public override void KeyPressedEventMethod(object sender, EventArgs e)
        {
            var btnPressed = (KeypadBtnBase)sender;
            Debug.WriteLine("KeyPressedEventMethod" + btnPressed);
            switch (_tabIndex)
            {
                case 0:
                    if (Hours.Length != 2)
                    {
                        // Once hours reaches two characters, Tab moves input to minutes; a press
                        // that arrives when hours is already full only tabs and is not stored.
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
                    // Minutes accepts up to two characters; in state 2 no case matches and the
                    // press is dropped.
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
            // Both conditions must hold: ParamContent is shorter than four characters and the key
            // has content.
            if (Parameter.ParamContent.Length < 4 && !String.IsNullOrEmpty(letter.CurrentContent) )
            {
                KeyPressedEventMethod(sender, e);
            }
        }

        #region UtilityMethods
       
        /// <summary>
        /// Parses the content and sets it to Hours and Mins properties
        /// </summary>
        private void ParseDefaultContent(string enteredTime)
        {
            Debug.WriteLine("In ParseDefaultContent(string enteredTime)"+enteredTime);
            // Text without a colon is ignored, leaving both fields empty.
            if (enteredTime.Contains(":") == false) return;
            var arrTime = enteredTime.Split(new[] { ':' });

            // Takes the first two hour characters; a one-digit hour such as "7:30" is first
            // padded with a leading zero.
            Hours = arrTime[0].PadLeft(2, '0').Substring(0,2);
            // Minutes is copied as it is, with no length or range check.
            Minutes = arrTime[1];
            
        }
        /// <summary>
        /// Checks if valid Time has been entered
        /// </summary>
        public bool CheckValidTime(string enteredTime)
        {
            Debug.WriteLine("In CheckValidTime" + enteredTime);
            var isValid = false;
            if (enteredTime.Contains(":") == false)
                return false;

            // Allows one '-' only at the start and strips it; Enter here never passes a sign,
            // since it builds the text from Hours and Minutes alone.
            var minCondition = enteredTime.Split(new[] { '-' }).Length - 1;
            if (minCondition > 1)
                return false;
            if (minCondition == 1 && enteredTime.StartsWith("-") == false)
                return false;
            if (enteredTime.StartsWith("-"))
                enteredTime = enteredTime.Substring(1);

            // "7:45" is padded to "07:45"; text that is still not five characters, such as
            // "123:45", fails.
            if (enteredTime.Length < 5)
                enteredTime = PadTime(enteredTime);
            if (enteredTime.Length != 5) 
                return false;
            try
            {
                // The fixed date only lets DateTime.Parse check the time part; any exception
                // counts as invalid.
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
            // Only a one-digit hour is padded and minutes are returned unchanged, so "7:5" gives
            // "07:5"; callers check for ':' first.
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
