/*
 * Keeps a date as three text fields (day, month, year), a selected field and a cursor index, and
 * rebuilds OutputContent as zero-padded "dd.MM.yyyy" after each digit or delete. At construction,
 * existing output content is parsed into the three fields; otherwise typing starts in the day
 * field. Digit keys go through KeyPressedEventMethod and AddCharacter, which insert at the cursor
 * and move on to the next field once day or month reach two digits or year reaches four. Delete
 * and RemoveCharacter step backwards across fields in the same way. Touch and mouse handlers pick
 * a field and set the cursor through GetIndex. Enter checks for a real date, then a minimum date
 * or a year of 1970 or later, before writing ParamContent and passing on to the base handler.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;
using Fenmerex.WP.Themes;
using resources = Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels
{
    /// <summary>
    /// Representation of the date pad component.
    /// </summary>
    public class DatePadViewModel : KeyboardViewModel
    {
        /// <summary>
        /// Only the MaxCharCount setter writes this field, and it stores 10 whatever value is
        /// passed; until that setter runs the field stays 0.
        /// </summary>
        private int _maxCharCount;
        /// <summary>
        /// Set only in ValidateDefaultContent from the parsed default content; the three text
        /// fields are filled from it there.
        /// </summary>
        private DateTime dt;

        /// <summary>
        /// Representation of the day
        /// </summary>
        public string Day
        {
            get
            {
                return this._day;
            }
            set
            {
                this._day = value;
                // The notification refreshes the bound day box; Delete, Tab and
                // KeyPressedEventMethod all change the date through this setter, so they depend on
                // it.
                NotifyOfPropertyChange(() => this.Day);
            }
        }

        /// <summary>
        /// Representation of the month
        /// </summary>
        public string Month
        {
            get
            {
                return this._month;
            }
            set
            {
                this._month = value;
                NotifyOfPropertyChange(() => this.Month);
            }
        }

        /// <summary>
        /// Representation of the year
        /// </summary>
        public string Year
        {
            get
            {
                return this._year;
            }
            set
            {
                this._year = value;
                NotifyOfPropertyChange(() => this.Year);
            }
        }

        /// <summary>
        /// Returns the date mask based on the current culture
        /// </summary>
        public string DayDateMask
        {
            get
            {
                // Computed on each read from the shared DateTimeConversion instance, not cached,
                // so each read returns whatever that call gives at the time.
                return this.dc.GetValueForCulture("D");
            }
        }

        /// <summary>
        /// Returns the date mask based on the current culture
        /// </summary>
        public string MonthDateMask
        {
            get
            {
                return this.dc.GetValueForCulture("M");
            }
        }

        /// <summary>
        /// Returns the date mask based on the current culture
        /// </summary>
        public string YearDateMask
        {
            get
            {
                return this.dc.GetValueForCulture("Y");
            }
        }

        /// <summary>
        /// Returns the current culture date separator
        /// </summary>
        public string Separator
        {
            get
            {
                return this.dc.GetValueForCulture("S");
            }
        }

        /// <summary>
        /// Max char count for the date pad
        /// </summary>
        public override int MaxCharCount
        {
            get
            {
                return this._maxCharCount;
            }
            set
            {
                // The incoming value is ignored, so after any assignment the pad reports a limit
                // of 10, the width of "dd.MM.yyyy".
                this._maxCharCount = 10;
            }
        }

        #region Fields
        /// <summary>
        /// The day, month and year fields hold only the digits typed so far, for example "7" before
        /// a second day digit; zero padding is added when OutputContent is built, not stored here.
        /// </summary>
        private string _day = "";
        private DateTimeConversion dc = new DateTimeConversion();
        private string _month = "";
        private string _year = "";
        /// <summary>
        /// Stays true while the shown content is the untouched default; any digit or delete sets it
        /// to false. While it is true, Enter skips all date checks, which also covers a fresh empty
        /// pad before any key is pressed.
        /// </summary>
        private bool _useDefault = true;
        /// <summary>
        /// Taken from the constructing thread's culture when the instance is created; used only to
        /// format the parsed day, month and year numbers.
        /// </summary>
        private CultureInfo ci = Thread.CurrentThread.CurrentCulture;
        /// <summary>
        /// The field that receives the next digit; None is reached once four year digits are in,
        /// and digits are then dropped.
        /// </summary>
        private SelectableTextBox _selectedTextBox = SelectableTextBox.None;

        //Default value of -1 is the text box is blank. This will be the index position in teh textbox where the cursor will appear.
        //A value of 0 means the cursor will appear at the front of the text and a value of 1 will be at the end of the text.
        private int _currentIndex = -1;
        #endregion

        #region Constructors

        /// <summary>
        /// NumericKeyPadViewModel
        /// </summary>
        /// <param name="param"></param>
        /// <param name="selectedLang"></param>
        public DatePadViewModel(Parameter param, string selectedLang) : base(param, selectedLang, KeyboardInputType.Int)
        {
            // When OutputContent already holds text it is parsed into the three fields. An empty
            // pad instead selects the day field and keeps the cursor at -1, so the first digit is
            // appended.
            if (this.OutputContent.Length > 0)
            {
                this.ValidateDefaultContent();
            }
            else
            {
                this._selectedTextBox = SelectableTextBox.Day;
            }
        }

        /// <summary>
        /// Verifies the value of the default content opon loading
        /// </summary>
        private void ValidateDefaultContent()
        {
            try
            {
                // Parsed as en-GB, so the text is read day first: "5/3/2021" gives day "05", month
                // "03", year "2021". Year is then selected with the cursor at 4, its end.
                dt = DateTime.Parse(this.OutputContent, new CultureInfo("en-GB"));
                Day = PadSingleDateValues(dt.Day.ToString(CultureInfo.GetCultureInfo(ci.IetfLanguageTag)));
                Month = PadSingleDateValues(dt.Month.ToString(CultureInfo.GetCultureInfo(ci.IetfLanguageTag)));
                Year = dt.Year.ToString(CultureInfo.GetCultureInfo(ci.IetfLanguageTag));
                this._selectedTextBox = SelectableTextBox.Year;
                this._currentIndex = Year.Length;
                this._useDefault = true;

                // Rebuilt with "." whatever the culture separator is, so "5/3/2021" becomes
                // "05.03.2021".
                this.OutputContent = Day + "." + Month + "." + Year;
            }
            catch (Exception ex)
            {
                // On a parse failure the fields are emptied and the day field selected with cursor
                // 0. OutputContent keeps the unparsed text until the next key or delete rebuilds
                // it.
                Trace.WriteLine("[DatePadViewModel] : ValidateDefaultContent : " + ex.Message);
                Day = string.Empty;
                Month = string.Empty;
                Year = string.Empty;
                this._currentIndex = 0;
                this._selectedTextBox = SelectableTextBox.Day;
            }
        }
        #endregion

        #region  Methods

        #region Overrides of KeyboardViewModel

        /// <summary>
        /// initialised the keyboard view model
        /// </summary>
        public override void InitKeys()
        {
            this.LeftButtonList = ButtonListGenerator.GetLeftActionButtons(KeyPadType.Date);
            this.RightButtonList = ButtonListGenerator.GetRightActionButtons(KeyPadType.Date);
            this.LetterSet = ButtonListGenerator.GetLetters(KeyPadType.Date);

            // Routes digit keys to KeyPressedEventMethod; a second InitKeys call would subscribe
            // it again and each digit would then be handled twice.
            this.KeyPressed += this.KeyPressedEventMethod;

            this.BindKeys();


            // Three columns, and a button list width scaled from 200 for the current screen.
            this.ColumnCount = 3;
            this.MaxVisibleBtnListWidth = (int)ScreenSize.ScaleWidth(200);
        }

        /// <summary>
        /// Tabs from one date field to the next and padds the chracters to maxmise usability
        /// </summary>
        public override void Tab()
        {
            // Tab moves on only from a partly filled field. A one-digit day such as "7" is padded
            // to "07" and the month field selected with cursor 0; an empty or two-digit day stays
            // where it is.
            switch (this._selectedTextBox)
            {
                case SelectableTextBox.Day:
                    if (this.Day.Length == 1)
                    {
                        this.Day = this.Day.PadLeft(2, '0');
                        this._currentIndex = 0;
                        this._selectedTextBox = SelectableTextBox.Month;
                    }
                    break;

                case SelectableTextBox.Month:
                    // Month moves on with one or two digits, so Tab from "12" keeps "12" and
                    // selects year; an empty month does nothing.
                    if (this.Month.Length == 1 || this.Month.Length == 2)
                    {
                        this.Month = this.Month.PadLeft(2, '0');
                        this._currentIndex = 0;
                        this._selectedTextBox = SelectableTextBox.Year;
                    }
                    break;
                // The year and None fields have no next field, so Tab does nothing there.
                case SelectableTextBox.Year:
                    break;
                case SelectableTextBox.None:
                    break;

            }
        }

        /// <summary>
        /// Handles the action if the delete button is pressed in the keyboard.
        /// </summary>
        public override void Delete()
        {
            // Any delete means the content is no longer the untouched default, so Enter will
            // validate from now on.
            this._useDefault = false;
            this.ErrorMessage = string.Empty;

            // While the parameter still carries a default, the first Delete clears the whole date
            // instead of one digit. Emptying DefaultContent makes later presses take the per-digit
            // path below.
            if (this.Parameter.DefaultContent.Length > 0)
            {
                this.Parameter.DefaultContent = "";
                this.OutputContent = "";
                this.Day = "";
                this.Month = "";
                this.Year = "";
                // Typing starts again where a fresh pad starts: the day field, no cursor set.
                this._selectedTextBox = SelectableTextBox.Day;
                this._currentIndex = -1;
            }
            else
            {
                switch (this._selectedTextBox)
                {
                    case SelectableTextBox.Day:
                        if (this.Day.Length != 0)
                        {
                            this.Day = this.RemoveCharacter(this.Day);

                            if (this.Day.Length == 0)
                            {
                                this._selectedTextBox = SelectableTextBox.Day;
                                this._currentIndex = 0;
                            }
                        }
                        break;
                    case SelectableTextBox.Month:
                        // An already empty month hands the press to the day field: the cursor goes
                        // to the end of the day and the recursive call removes one day digit, so
                        // one press always removes a digit.
                        if (this.Month.Length == 0)
                        {
                            this._selectedTextBox = SelectableTextBox.Day;
                            this._currentIndex = this.Day.Length;
                            this.Delete();
                        }
                        else
                        {
                            this.Month = this.RemoveCharacter(this.Month);

                            // Emptying the month by this press moves the selection back to the end
                            // of the day, ready for the next Delete.
                            if (this.Month.Length == 0)
                            {
                                this._selectedTextBox = SelectableTextBox.Day;
                                this._currentIndex = this.Day.Length;
                            }
                        }
                        break;
                    case SelectableTextBox.Year:
                        // Same hand-back as for month: an empty year selects the month at its end
                        // and deletes from it, and that call can in turn fall through to the day.
                        if (this.Year.Length == 0)
                        {
                            this._selectedTextBox = SelectableTextBox.Month;
                            this._currentIndex = this.Month.Length;
                            this.Delete();
                        }
                        else
                        {
                            this.Year = this.RemoveCharacter(this.Year);

                            if (this.Year.Length == 0)
                            {
                                this._selectedTextBox = SelectableTextBox.Month;
                                this._currentIndex = this.Month.Length;
                            }
                        }
                        break;

                    case SelectableTextBox.None:
                        // With all four year digits in, None is selected; Delete reselects year
                        // and removes a digit relative to the current cursor. With fewer digits
                        // nothing changes.
                        if (Year.Length == 4)
                        {
                            this._selectedTextBox = SelectableTextBox.Year;
                            this.Delete();
                        }
                        break;
                }
            }
            // Each field is padded for display, so day "1", month "" and year "20" show as
            // "01.00.0020".
            this.OutputContent = this.Day.PadLeft(2, '0') + "." + this.Month.PadLeft(2, '0') + "." + this.Year.PadLeft(4, '0');
        }

        /// <summary>
        /// Removes a character relative to the cursor position rather than deleting the end character every time.
        /// </summary>
        /// <param name="currentText"></param>
        /// <returns></returns>
        private string RemoveCharacter(string currentText)
        {
            // The main path needs at least two characters and a set cursor. The cursor is treated
            // as sitting after a character: with "2021", cursor 4 or 3 removes the last "1" to
            // give "202"; cursor 2 removes index 1 to give "221"; cursor 0 removes the first "2"
            // to give "021".
            if (currentText.Length > 1 && this._currentIndex >= 0)
            {
                string newText = string.Empty;
                int valToRemove = -1;

                if (this._currentIndex == currentText.Length)
                    valToRemove = currentText.Length - 1;
                else if (this._currentIndex + 1 == currentText.Length)
                    valToRemove = this._currentIndex;
                else if (this._currentIndex == 0)
                    valToRemove = 0;
                else
                    valToRemove = this._currentIndex - 1;

                newText = currentText.Remove(valToRemove, 1);

                currentText = newText;

                // The cursor moves back one with the removed character but never below 0, so
                // repeated deletes at cursor 0 keep taking the first character.
                if (this._currentIndex > 0)
                    this._currentIndex = this._currentIndex - 1;
            }
            else if (OutputContent.Length == 1)
            {
                currentText = string.Empty;
                this._currentIndex = 0;
            }
            else if (this._currentIndex == -1)
            {
                string newVal = this.Day.Remove(this.OutputContent.Length - 1);
                currentText = newVal;
            }
            else
            {
                // Reached for a one-character field with a set cursor, for example "5" with cursor
                // 0, which becomes empty; the cursor is left unchanged.
                currentText = string.Empty;
            }

            return currentText;
        }

        /// <summary>
        /// When button is pressed, either on keyboard or touched on screen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param> 
        public override void BtnIsPressed(object sender, EventArgs e)
        {
            ActionButton btn = (ActionButton)sender;
            if (btn.Action == BtnAction.Enter)
            {
                // An untouched default skips all checks and goes straight to the base Enter
                // handling.
                if (!this._useDefault)
                {
                    bool verify = true;
                    // The first check only asks whether the three fields form a real calendar
                    // date; its failure sets the invalid-date message and blocks the later checks.
                    verify = this.VerifyContent();

                    if (!verify)
                    {
                        this.ErrorMessage = resources.WPResources.WPInvalidDateEntered;
                    }
                   
                    if (verify)
                    {
                        
                        // A MinDate above DateTime.MinValue counts as set and replaces the 1970
                        // year check; otherwise only the year is tested.
                        if (this.Parameter.MinDate > DateTime.MinValue)
                        {
                            verify = this.CheckDate(this.Parameter.MinDate);
                            if (!verify)
                            {
                                // The limit is shown without zero padding, for example "5.3.2021".
                                this.ErrorMessage = string.Format(resources.WPResources.WPDateCannotBeLessThan, string.Format("{0}.{1}.{2}", this.Parameter.MinDate.Day, this.Parameter.MinDate.Month, this.Parameter.MinDate.Year));
                            }
                        }
                        else
                        {
                            verify = this.CheckYear();
                            if (!verify)
                            {
                                this.ErrorMessage = resources.WPResources.WPYearGreaterThan1970;
                            }
                        }
                    }
                    if (verify)
                    {
                        // The fields are joined as typed without padding, so day "5", month "3",
                        // year "2021" is stored as "5.3.2021", while the display had shown
                        // "05.03.2021".
                        this.Parameter.ParamContent = this.Day + "." + this.Month + "." + this.Year;
                        this.OutputContent = this.Parameter.ParamContent;
                        // The base handler runs only after every check has passed, so a failed
                        // Enter leaves just the error message.
                        base.BtnIsPressed(sender, e);
                    }

                }
                else
                {
                    base.BtnIsPressed(sender, e);
                }
            }
            else if (btn.Action == BtnAction.Tab)
            {
                // Tab is handled here and never reaches the base handler.
                this.Tab();
            }
            else
            {
                base.BtnIsPressed(sender, e);
            }
        }

        /// <summary>
        /// When a keypad button is pressed, either on keyboard or touched on screen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void KeyPressedEventMethod(object sender, EventArgs e)
        {
            // get value of key pressed
            string value = ((KeypadBtnBase)sender).CurrentContent;

            // do nothing further if nothing pressed
            if (value.Length < 1) return;

            // A digit means the content is no longer the untouched default, and any earlier error
            // is cleared.
            this._useDefault = false;
            this.ErrorMessage = string.Empty;

            KeypadBtnBase kpb = (KeypadBtnBase)sender;
            switch (this._selectedTextBox)
            {
                case SelectableTextBox.Day:
                    // A full day sends the digit on: the month is selected with cursor 0 and the
                    // method runs again, so typing a third digit after "12" starts the month. The
                    // recursion ends because the selected field has changed.
                    if (this.Day.Length == 2)
                    {
                        // if next not selected automatically toggle to that
                        this._selectedTextBox = SelectableTextBox.Month;
                        this._currentIndex = 0;
                        this.KeyPressedEventMethod(sender, e);
                    }
                    else
                    {
                        this.Day = this.AddCharacter(this.Day, kpb.CurrentContent);
                        // After the second day digit the month is selected with the cursor at its
                        // end, so the next digit is appended there.
                        if (this.Day.Length == 2)
                        {
                            // if next not selected automatically toggle to that
                            this._selectedTextBox = SelectableTextBox.Month;
                            this._currentIndex = this.Month.Length;
                        }
                    }
                    break;

                case SelectableTextBox.Month:
                    if (this.Month.Length == 2)
                    {
                        // if next not selected automatically toggle to that
                        this._selectedTextBox = SelectableTextBox.Year;
                        this._currentIndex = 0;
                        this.KeyPressedEventMethod(sender, e);
                    }
                    else
                    {
                        this.Month = this.AddCharacter(this.Month, kpb.CurrentContent);
                        if (this.Month.Length == 2)
                        {
                            // if next not selected automatically toggle to that
                            this._selectedTextBox = SelectableTextBox.Year;
                            this._currentIndex = this.Year.Length;
                        }
                    }
                    break;

                case SelectableTextBox.Year:
                    // A full year selects None and reruns the method; the None case does nothing,
                    // so the extra digit is dropped but OutputContent is still rebuilt.
                    if (this.Year.Length == 4)
                    {
                        this._selectedTextBox = SelectableTextBox.None;
                        this._currentIndex = 0;
                        this.KeyPressedEventMethod(sender, e);
                    }
                    else
                    {
                        Year = this.AddCharacter(this.Year, kpb.CurrentContent);

                        // Reaching four year digits selects None without moving the cursor; a
                        // later Delete uses that cursor when it reselects the year.
                        if (this.Year.Length == 4)
                        {
                            this._selectedTextBox = SelectableTextBox.None;
                        }
                    }
                    break;

                case SelectableTextBox.None:
                    break;
            }

            // Rebuilt after every digit, even a dropped one, so OutputContent always has the
            // padded "dd.MM.yyyy" form.
            this.OutputContent = this.Day.PadLeft(2, '0') + "." + this.Month.PadLeft(2, '0') + "." + this.Year.PadLeft(4, '0');
        }

        /// <summary>
        /// Adds the incoming character to the correct date position depending on the cursor position
        /// </summary>
        /// <param name="currentText"></param>
        /// <param name="newCharacter"></param>
        /// <returns></returns>
        private string AddCharacter(string currentText, string newCharacter)
        {
            // At -1 the digit is appended and the cursor set to the index of the last character,
            // which the next call reads as the end: "" plus "3" gives "3" with cursor 0, and the
            // next "4" gives "34" with cursor 1.
            if (this._currentIndex == -1)
            {
                currentText = currentText + newCharacter;
                this._currentIndex = currentText.Length - 1;
            }
            else
            {
                if (this._currentIndex + 1 == currentText.Length)
                {
                    currentText = currentText + newCharacter;
                    this._currentIndex = this._currentIndex + 1;
                }
                else
                {
                    // Any other cursor inserts before that index and then moves past the new
                    // digit: "202" with cursor 1 plus "9" gives "2902" with cursor 2. A cursor
                    // equal to the length also appends, because Insert at the length adds at the
                    // end.
                    string newText = currentText.Insert(this._currentIndex, newCharacter);
                    currentText = newText;
                    this._currentIndex = this._currentIndex + 1;
                }
            }
            return currentText;
        }

        /// <summary>
        /// When a character key is pressed, either on keyboard or touched on screen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void LetterIsPressed(object sender, EventArgs e)
        {
            // Letter keys count as digits only while some field is not full; once day, month and
            // year hold 2, 2 and 4 characters they are ignored.
            if (this.Day.Length != 2 || this.Month.Length != 2 || this.Year.Length != 4)
            {
                this.KeyPressedEventMethod(sender, e);
            }
        }

        /// <summary>
        /// clears the text and resets params
        /// </summary>
        public override void ResetFields()
        {
            // Clears the stored and displayed text only; the selected field, cursor and default
            // flag stay as they were, so the next digit goes to whichever field was last selected.
            this.Parameter.ParamContent = "";
            this.Day = "";
            this.Month = "";
            this.Year = "";
            this.OutputContent = "";
        }

        /// <summary>
        /// Touch handle for the day text box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void TouchDayTBSelected(object sender, TouchEventArgs e)
        {
            // The field is selected before the null check, so a touch with no event arguments
            // still changes the field but keeps the old cursor.
            this._selectedTextBox = SelectableTextBox.Day;
            if (e != null)
            {
                e.Handled = true;
                var textBox = e.Source as TextBox;
                if (textBox != null)
                {
                    textBox.ReleaseTouchCapture(e.TouchDevice);
                    Point pos = e.GetTouchPoint(textBox).Position;
                    // GetIndex reads the selected field for its fallback, so the selection has to
                    // be set before this call.
                    this._currentIndex = this.GetIndex(textBox, pos);
                }
            }
        }

        /// <summary>
        /// Touch handle for the month text box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void TouchMonthTBSelected(object sender, TouchEventArgs e)
        {
            this._selectedTextBox = SelectableTextBox.Month;
            if (e != null)
            {
                e.Handled = true;
                var textBox = e.Source as TextBox;
                if (textBox != null)
                {
                    textBox.ReleaseTouchCapture(e.TouchDevice);
                    Point pos = e.GetTouchPoint(textBox).Position;
                    this._currentIndex = this.GetIndex(textBox, pos);
                }
            }
        }

        /// <summary>
        /// Touch handle for the year text box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void TouchYearTBSelected(object sender, TouchEventArgs e)
        {
            this._selectedTextBox = SelectableTextBox.Year;
            if (e != null)
            {
                e.Handled = true;
                var textBox = e.Source as TextBox;
                if (textBox != null)
                {
                    textBox.ReleaseTouchCapture(e.TouchDevice);
                    Point pos = e.GetTouchPoint(textBox).Position;
                    this._currentIndex = this.GetIndex(textBox, pos);
                }
            }
        }

        #endregion

        /// <summary>
        /// Keypad day textbox selection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void DayTBSelected(object sender, MouseButtonEventArgs e)
        {
            if (e != null)
            {
                e.Handled = true;
                TextBox textBox = e.Source as TextBox;

                if (textBox != null)
                {
                    // Unlike the touch handlers, a mouse press selects this field only when the
                    // event comes from a TextBox.
                    this._selectedTextBox = SelectableTextBox.Day;

                    this._currentIndex = GetIndex(textBox, e.GetPosition(textBox));
                }
            }
        }

        /// <summary>
        /// Keypad month textbox selection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void MonthTBSelected(object sender, MouseButtonEventArgs e)
        {
            if (e != null)
            {
                e.Handled = true;
                TextBox textBox = e.Source as TextBox;
                if (textBox != null)
                {
                    this._selectedTextBox = SelectableTextBox.Month;

                    this._currentIndex = GetIndex(textBox, e.GetPosition(textBox));
                }
            }
        }

        /// <summary>
        /// Keypad year textbox selection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void YearTBSelected(object sender, MouseButtonEventArgs e)
        {
            if (e != null)
            {
                e.Handled = true;
                TextBox textBox = e.Source as TextBox;
                if (textBox != null)
                {
                    this._selectedTextBox = SelectableTextBox.Year;
                    this._currentIndex = GetIndex(textBox, e.GetPosition(textBox));
                }
            }
        }
        #endregion

        /// <summary>
        /// Gets the indes value relative to the textbox the cursor is located in
        /// </summary>
        /// <param name="tb"></param>
        /// <param name="mousePoint"></param>
        /// <returns></returns>
        private int GetIndex(TextBox tb, Point mousePoint)
        {
            // With snapToText false, a point that is not over a character gives -1, which is
            // replaced by the selected field's length: clicking to the right of "12" puts the
            // cursor at 2, the end.
            int value = tb.GetCharacterIndexFromPoint(mousePoint, false);

            switch (this._selectedTextBox)
            {
                case SelectableTextBox.Day:
                    if (value == -1) value = this.Day.Length;
                    break;
                case SelectableTextBox.Month:
                    if (value == -1) value = this.Month.Length;
                    break;
                case SelectableTextBox.Year:
                    if (value == -1) value = this.Year.Length;
                    break;
                case SelectableTextBox.None:
                    if (value == -1) value = 0;
                    break;
            }

            return value;
        }

        /// <summary>
        /// Handles pading of single day and month values, e.g. 1-1-2012 would be pad the day and month with a '0' to make this 01-01-2012
        /// </summary>
        /// <param name="value">value to verify</param>
        /// <returns>Return padded string value</returns>
        private string PadSingleDateValues(string value)
        {
            // Only strings shorter than two characters are padded: "7" becomes "07", "12" stays as
            // it is, and an empty string becomes "0".
            if (value.Length < 2)
            {
                return "0" + value;
            }
            return value;
        }

        /// <summary>
        /// Verifies that the input date is legitimate
        /// </summary>
        /// <returns></returns>
        private bool VerifyContent()
        {
            Trace.WriteLine("VERIFYING CONTENT");
            bool validDate = false;

            try
            {
                int day, month, year;
                // An empty or non-numeric field fails TryParse and returns false with no
                // exception. Out-of-range values such as 31.02.2021 or year 0 make the DateTime
                // constructor throw, which the catch turns into false.
                if (int.TryParse(Day, out day) && int.TryParse(Month, out month) &&
                    int.TryParse(Year, out year))
                {
                    DateTime testDate = new DateTime(year, month, day);
                    validDate = true;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine("[DatePadViewModel] : VerifyContent : " + ex.Message);
            }

            return validDate;
        }

        /// <summary>
        /// Verifies that the year value selected is greater than or equal ti 1970
        /// </summary>
        /// <returns></returns>
        private bool CheckYear()
        {
            int yr = 0;
            try
            {
                // An empty or non-numeric year throws here and is caught, leaving yr at 0 and so
                // returning false. "1969" gives false and "1970" gives true.
                yr = int.Parse(this._year);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

            if (yr >= 1970)
            {
                return true;
            }

            return false;
        }

        private bool CheckDate(DateTime date)
        {
            // Parses the fields without checks, so it relies on being called only after
            // VerifyContent succeeded. The comparison is inclusive, so a date equal to the minimum
            // passes.
            var current = new DateTime(int.Parse(_year),int.Parse(_month), int.Parse(_day));
            return (current >= date);
        }
    }
}
