/*
 * Date entry keypad view model that keeps the input in separate Day, Month and Year strings and
 * rebuilds OutputContent as dd.MM.yyyy after each edit. _selectedTextBox names the field being
 * edited and _currentIndex the caret inside it; key presses, Delete, Tab and touch or mouse
 * selection all update these two together, and a full field passes focus to the next one. Content
 * present at construction is parsed in en-GB order and, while _useDefault stays true, Enter
 * forwards it without checks. Otherwise Enter needs a real calendar date that is not before
 * Parameter.MinDate or, when no minimum is set, has a year of at least 1970.
 */
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.BL.Models;
using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.ThemesNet6;
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Globalization;
using System.Threading;

namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.ViewModels
{
    public class DatePadViewModel : KeyboardViewModel
    {
        /// <summary>
        /// Digits typed for the day, at most two; the setter raises change notification so the
        /// bound box updates.
        /// </summary>
        public string Day
        {
            get
            {
                return _day;
            }

            set
            {
                _day = value;
                NotifyOfPropertyChange(() => Day);
            }
        }

        public string Month
        {
            get
            {
                return _month;
            }

            set
            {
                _month = value;
                NotifyOfPropertyChange(() => Month);
            }
        }

        public string Year
        {
            get
            {
                return _year;
            }

            set
            {
                _year = value;
                NotifyOfPropertyChange(() => Year);
            }
        }

        private string _day = "";
        private DateTimeConversion dc = new DateTimeConversion();
        /// <summary>
        /// Each mask property asks dc on every read, so nothing is cached here.
        /// </summary>
        public string DayDateMask
        {
            get
            {
                return dc.GetValueForCulture("D");
            }
        }

        private string _month = "";

        public string MonthDateMask
        {
            get
            {
                return dc.GetValueForCulture("M");
            }
        }

        private string _year = "";

        public string YearDateMask
        {
            get
            {
                return dc.GetValueForCulture("Y");
            }
        }

        public string Separator
        {
            get
            {
                return dc.GetValueForCulture("S");
            }
        }

        /// <summary>
        /// True until a key press or Delete; while true, Enter skips all date checks and goes
        /// straight to the base handler.
        /// </summary>
        private bool _useDefault = true;
        /// <summary>
        /// Culture captured when the view model is built; ValidateDefaultContent renders the day,
        /// month and year digits with it.
        /// </summary>
        private CultureInfo ci = Thread.CurrentThread.CurrentCulture;
        /// <summary>
        /// Field that receives the next digit; None means the year is full, and further digits are
        /// dropped.
        /// </summary>
        private SelectableTextBox _selectedTextBox = SelectableTextBox.None;
        private int _maxCharCount;
        /// <summary>
        /// Caret position inside the selected field; -1 means no position has been chosen, and
        /// AddCharacter then appends.
        /// </summary>
        private int _currentIndex = -1;

        public override int MaxCharCount
        {
            get { return _maxCharCount; }
            set { _maxCharCount = 10; }
        }

        /// <summary>
        /// Non-empty initial content is split into the three fields; otherwise typing starts in the
        /// day field.
        /// </summary>
        public DatePadViewModel(Parameter param, string selectedLang) : base(param, selectedLang, KeyboardInputType.Date)
        {
            if (OutputContent.Length > 0)
            {
                ValidateDefaultContent();
            }
            else
            {
                _selectedTextBox = SelectableTextBox.Day;
            }
        }

        /// <summary>
        /// Parsing with the en-GB culture reads the day before the month. Each part is re-rendered
        /// in the captured culture and day and month are padded to two digits. Selection moves to
        /// the end of the year field and _useDefault is set, so an untouched Enter forwards the
        /// value. Any parse failure clears all three fields and restarts at the day box.
        /// </summary>
        private void ValidateDefaultContent()
        {
            DateTime dt;
            try
            {
                dt = DateTime.Parse(OutputContent, new CultureInfo("en-GB"));
                Day = PadSingleDateValues(dt.Day.ToString(CultureInfo.GetCultureInfo(ci.IetfLanguageTag)));
                Month = PadSingleDateValues(dt.Month.ToString(CultureInfo.GetCultureInfo(ci.IetfLanguageTag)));
                Year = dt.Year.ToString(CultureInfo.GetCultureInfo(ci.IetfLanguageTag));
                _selectedTextBox = SelectableTextBox.Year;
                _currentIndex = Year.Length;
                _useDefault = true;
                OutputContent = Day + "." + Month + "." + Year;
            }
            catch (Exception e)
            {
                Trace.WriteLine("[DatePadViewModel] : ValidateDefaultContent : " + e.Message);
                Day = string.Empty;
                Month = string.Empty;
                Year = string.Empty;
                _currentIndex = 0;
                _selectedTextBox = SelectableTextBox.Day;
            }
        }

        public override void InitKeys()
        {
            LeftButtonList = ButtonListGenerator.GetLeftActionButtons(KeyPadType.Date);
            RightButtonList = ButtonListGenerator.GetRightActionButtons(KeyPadType.Date);
            LetterSet = ButtonListGenerator.GetLetters(KeyPadType.Date);
            // Override default key pressed handler
            KeyPressed += KeyPressedEventMethod;

            BindKeys();
            ColumnCount = 3;
            MaxVisibleBtnListWidth = (int)ScreenSize.ScaleWidth(200);
        }

        /// <summary>
        /// Tab moves on only from a partly filled field: a one-digit day such as 7 becomes 07 and
        /// focus goes to the month, and a one- or two-digit month is padded and focus goes to the
        /// year. An empty day, an empty month, a two-digit day and the year field keep focus.
        /// </summary>
        public override void Tab()
        {

            switch (_selectedTextBox)
            {

                case SelectableTextBox.Day:
                    if (Day.Length == 1)
                    {
                        Day = Day.PadLeft(2, '0');
                        _currentIndex = 0;
                        _selectedTextBox = SelectableTextBox.Month;
                    }
                    break;
                case SelectableTextBox.Month:
                    if (Month.Length == 1 || Month.Length == 2)
                    {
                        Month = Month.PadLeft(2, '0');
                        _currentIndex = 0;
                        _selectedTextBox = SelectableTextBox.Year;
                    }
                    break;
                case SelectableTextBox.Year:
                    break;
                case SelectableTextBox.None:
                    break;
                default:
                    break;
            }
        }

        public override void Delete()
        {
            _useDefault = false;
            ErrorMessage = string.Empty;

            // The first Delete after a preset value wipes everything instead of editing it, and
            // empties DefaultContent so later presses remove single characters.
            if (Parameter.DefaultContent.Length > 0)
            {
                Parameter.DefaultContent = "";
                OutputContent = "";
                Day = "";
                Month = "";
                Year = "";
                // Typing starts again where a fresh pad starts: the day field, no cursor set.
                _selectedTextBox = SelectableTextBox.Day;
                _currentIndex = -1;
            }
            else
            {
                switch (_selectedTextBox)
                {

                    case SelectableTextBox.Day:
                        if (Day.Length != 0)
                        {
                            Day = RemoveCharacter(Day);

                            if (Day.Length == 0)
                            {
                                _selectedTextBox = SelectableTextBox.Day;
                                _currentIndex = 0;
                            }
                        }
                        break;
                    case SelectableTextBox.Month:
                        // Delete in an empty month moves the caret to the end of the day and
                        // recurses, so the same press removes the day's last character, turning
                        // "12" into "1".
                        if (Month.Length == 0)
                        {
                            _selectedTextBox = SelectableTextBox.Day;
                            _currentIndex = Day.Length;
                            Delete();
                        }
                        else
                        {
                            Month = RemoveCharacter(Month);

                            if (Month.Length == 0)
                            {
                                _selectedTextBox = SelectableTextBox.Day;
                                _currentIndex = Day.Length;
                            }
                        }
                        break;
                    case SelectableTextBox.Year:
                        // The same step back applies from an empty year to the end of the month.
                        if (Year.Length == 0)
                        {
                            _selectedTextBox = SelectableTextBox.Month;
                            _currentIndex = Month.Length;
                            Delete();
                        }
                        else
                        {
                            Year = RemoveCharacter(Year);
                            if (Year.Length == 0)
                            {
                                _selectedTextBox = SelectableTextBox.Month;
                                _currentIndex = Month.Length;
                            }
                        }
                        break;
                    case SelectableTextBox.None:
                        // None is reached once the year has four digits; Delete re-selects the
                        // year and recurses so the year loses a character.
                        if (Year.Length == 4)
                        {
                            _selectedTextBox = SelectableTextBox.Year;
                            Delete();
                        }
                        break;
                    default:
                        break;
                }
            }

            // Empty fields show as zeros, so day "7" with empty month and year gives 07.00.0000.
            OutputContent = Day.PadLeft(2, '0') + "." + Month.PadLeft(2, '0') + "." + Year.PadLeft(4, '0');
        }

        /// <summary>
        /// Removes one character from the selected field at the caret and moves the caret left to
        /// match.
        /// </summary>
        private string RemoveCharacter(string currentText)
        {
            //We have more than one character and we have a definitive position for removal between the characters
            if (currentText.Length > 1 && _currentIndex >= 0)
            {
                var erasedText = string.Empty;
                int removalIndex = -1;

                // Caret at the end or on the last character removes the last character, caret 0
                // removes the first, any other caret removes the character before it: for "123",
                // caret 2 gives "12" and caret 1 gives "23".
                if (_currentIndex == currentText.Length)
                    removalIndex = currentText.Length - 1;
                else if (_currentIndex + 1 == currentText.Length)
                    removalIndex = _currentIndex;
                else if (_currentIndex == 0)
                    removalIndex = 0;
                else
                    removalIndex = _currentIndex - 1;

                erasedText = currentText.Remove(removalIndex, 1);
                currentText = erasedText;

                // The caret follows the removed character left but never goes below 0.
                if (_currentIndex > 0)
                    _currentIndex--;
            }
            else if (OutputContent.Length == 1)
            {
                currentText = string.Empty;
                _currentIndex = 0;
            }
            else if (_currentIndex == -1)
            {
                var redactedText = Day.Remove(OutputContent.Length - 1);
                currentText = redactedText;
            }
            else
            {
                // A one-character field with a known caret ends up here and is emptied.
                currentText = string.Empty;
            }
            return currentText;
        }

        public override void BtnIsPressed(object sender, EventArgs e)
        {
            var caller = (ActionButton)sender;

            if (caller.Action == BtnAction.Enter)
            {
                if (!_useDefault)
                {
                    bool isValid = true;

                    isValid = VerifyContent();

                    if (!isValid)
                    {
                        ErrorMessage = WPResources.WPInvalidDateEntered;
                    }

                    if (isValid)
                    {
                        // A MinDate later than DateTime.MinValue counts as set and is then the
                        // only lower bound; the 1970 year rule applies only when no minimum is
                        // set.
                        if (Parameter.MinDate > DateTime.MinValue)
                        {
                            isValid = CheckDate(Parameter.MinDate);
                            if (!isValid)
                            {
                                ErrorMessage = string.Format(WPResources.WPDateCannotBeLessThan, string.Format("{0}.{1}.{2}",Parameter.MinDate.Day, Parameter.MinDate.Month, Parameter.MinDate.Year));
                            }
                        }

                        else
                        {
                            isValid = CheckYear();
                            if (!isValid)
                            {
                                ErrorMessage = WPResources.WPYearGreaterThan1970;
                            }
                        }
                    }

                    if (isValid)
                    {
                        // The fields are joined as typed, without the zero padding used for
                        // display, and OutputContent is overwritten with this before the base
                        // handler runs.
                        Parameter.ParamContent = Day + "." + Month + "." + Year;
                        OutputContent = Parameter.ParamContent;
                        base.BtnIsPressed(sender, e);
                    }
                }
                else
                {
                    base.BtnIsPressed(sender, e);
                }
            }
            else if (caller.Action == BtnAction.Tab)
            {
                // Tab is handled here and not passed to the base handler.
                Tab();
            }
            else
            {
                base.BtnIsPressed(sender, e);
            }
        }

        /// <summary>
        /// Puts the pressed digit into the selected field at the caret. When that field is already
        /// full, focus moves to the next field and the method calls itself, so the same digit lands
        /// there.
        /// </summary>
        public override void KeyPressedEventMethod(object sender, EventArgs e)
        {
            var clicked = ((KeypadBtnBase)sender).CurrentContent;

            // If the length of input from user is < 1, we leave the focus in the current text box
            // by returning before making any changes
            if (clicked.Length < 1)
                return;

            _useDefault = false;
            ErrorMessage = string.Empty;

            KeypadBtnBase keypadBtn = (KeypadBtnBase)sender;

            switch (_selectedTextBox)
            {
                case SelectableTextBox.Day:
                    if (Day.Length == 2)
                    {
                        _selectedTextBox = SelectableTextBox.Month;
                        _currentIndex = 0;
                        KeyPressedEventMethod(sender, e);
                    }
                    else
                    {
                        Day = AddCharacter(Day, keypadBtn.CurrentContent);
                        // The second day digit moves focus to the month with the caret at the
                        // month's end.
                        if (Day.Length == 2)
                        {
                            _selectedTextBox = SelectableTextBox.Month;
                            _currentIndex = Month.Length;
                        }
                    }
                    break;
                case SelectableTextBox.Month:
                    if (Month.Length == 2)
                    {
                        _selectedTextBox = SelectableTextBox.Year;
                        _currentIndex = 0;
                        KeyPressedEventMethod(sender, e);
                    }
                    else
                    {
                        Month = AddCharacter(Month, keypadBtn.CurrentContent);
                        if (Month.Length == 2)
                        {
                            _selectedTextBox = SelectableTextBox.Year;
                            _currentIndex = Year.Length;
                        }
                    }
                    break;
                case SelectableTextBox.Year:
                    if (Year.Length == 4)
                    {
                        // A full year selects None and recurses; the None case does nothing, so
                        // the extra digit is dropped.
                        _selectedTextBox = SelectableTextBox.None;
                        _currentIndex = 0;
                        KeyPressedEventMethod(sender, e);
                    }
                    else
                    {
                        Year = AddCharacter(Year, keypadBtn.CurrentContent);
                        if (Year.Length == 4)
                        {
                            _selectedTextBox = SelectableTextBox.None;
                        }
                    }
                    break;
                case SelectableTextBox.None:
                    break;
                default:
                    break;
            }

            OutputContent = Day.PadLeft(2, '0') + "." + Month.PadLeft(2, '0') + "." + Year.PadLeft(4, '0');
        }

        /// <summary>
        /// Caret -1 or on the last character appends; any other caret inserts there, so "123" with
        /// caret 1 and "4" gives "1423" with caret 2.
        /// </summary>
        private string AddCharacter(string currentText, string newCharacter)
        {
            if (_currentIndex == -1)
            {
                currentText += newCharacter;
                _currentIndex = currentText.Length - 1;
            }
            else if (_currentIndex + 1 == currentText.Length)
            {
                currentText += newCharacter;
                _currentIndex++;
            }
            else
            {
                string insertedCharacters = currentText.Insert(_currentIndex, newCharacter);
                currentText = insertedCharacters;
                _currentIndex++;
            }
            return currentText;
        }

        public override void LetterIsPressed(object sender, EventArgs e)
        {
            // Letter keys go into the digit handler while any field is still short, and are
            // ignored once all three are complete.
            if (Day.Length != 2 || Month.Length != 2 || Year.Length != 4)
            {
                KeyPressedEventMethod(sender, e);
            }
        }

        public override void ResetFields()
        {
            // Selection and caret are left unchanged, so typing resumes in whichever field was
            // selected.
            Parameter.ParamContent = "";
            Day = "";
            Month = "";
            Year = "";
            OutputContent = "";
        }

        /// <summary>
        /// The day field is selected even without event data; with a TextBox source, touch capture
        /// is released and the caret is placed from the touch point.
        /// </summary>
        public void TouchDayTBSelected(object sender, TouchEventArgs e)
        {
            _selectedTextBox = SelectableTextBox.Day;

            if (e != null)
            {
                e.Handled = true;
                TextBox txtBox = e.Source as TextBox;
                if (txtBox != null)
                {
                    txtBox.ReleaseTouchCapture(e.TouchDevice);
                    Point mousePoint = e.GetTouchPoint(txtBox).Position;
                    _currentIndex = GetIndex(txtBox, mousePoint);
                }
            }
        }

        /// <summary>
        /// Same as the day handler, for the month field.
        /// </summary>
        public void TouchMonthTBSelected(object sender, TouchEventArgs e)
        {
            _selectedTextBox = SelectableTextBox.Month;

            if (e != null)
            {
                e.Handled = true;
                TextBox txtBox = e.Source as TextBox;
                if (txtBox != null)
                {
                    txtBox.ReleaseTouchCapture(e.TouchDevice);
                    Point mousePoint = e.GetTouchPoint(txtBox).Position;
                    _currentIndex = GetIndex(txtBox, mousePoint);
                }
            }
        }

        public void TouchYearTBSelected(object sender, TouchEventArgs e)
        {
            _selectedTextBox = SelectableTextBox.Year;

            if (e != null)
            {
                e.Handled = true;
                TextBox txtBox = e.Source as TextBox;
                if (txtBox != null)
                {
                    txtBox.ReleaseTouchCapture(e.TouchDevice);
                    Point mousePoint = e.GetTouchPoint(txtBox).Position;
                    _currentIndex = GetIndex(txtBox, mousePoint);
                }
            }
        }

        /// <summary>
        /// Selects text box triggered by mouse click and sets selected text box accordingly.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void DayTBSelected(object sender, MouseButtonEventArgs e)
        {
            // Unlike the touch handlers, the field changes only when the click came from a
            // TextBox.
            if (e != null)
            {
                e.Handled = true;
                TextBox txtBox = e.Source as TextBox;
                if (txtBox != null)
                {
                    _selectedTextBox = SelectableTextBox.Day;
                    _currentIndex = GetIndex(txtBox, e.GetPosition(txtBox));
                }
            }
        }

        public void MonthTBSelected(object sender, MouseButtonEventArgs e)
        {
            if (e != null)
            {
                e.Handled = true;
                TextBox txtBox = e.Source as TextBox;
                if (txtBox != null)
                {
                    _selectedTextBox = SelectableTextBox.Month;
                    _currentIndex = GetIndex(txtBox, e.GetPosition(txtBox));
                }
            }
        }

        public void YearTBSelected(object sender, MouseButtonEventArgs e)
        {
            if (e != null)
            {
                e.Handled = true;
                TextBox txtBox = e.Source as TextBox;
                if (txtBox != null)
                {
                    _selectedTextBox = SelectableTextBox.Year;
                    _currentIndex = GetIndex(txtBox, e.GetPosition(txtBox));
                }
            }
        }

        /// <summary>
        /// With snapToText false, GetCharacterIndexFromPoint returns -1 when the point is not over
        /// a character; the caret then goes to the end of the selected field, or 0 for None.
        /// Callers set _selectedTextBox first because this fallback reads it.
        /// </summary>
        private int GetIndex(TextBox tb, Point mousePoint)
        {
            int idx = tb.GetCharacterIndexFromPoint(mousePoint, false);

            switch (_selectedTextBox)
            {
                case SelectableTextBox.Day:
                    if (idx == -1)
                        idx = Day.Length;
                    break;
                case SelectableTextBox.Month:
                    if (idx == -1)
                        idx = Month.Length;
                    break;
                case SelectableTextBox.Year:
                    if (idx == -1)
                        idx = Year.Length;
                    break;
                case SelectableTextBox.None:
                    if (idx == -1)
                        idx = 0;
                    break;
                default:
                    break;
            }

            return idx;
        }

        /// <summary>
        /// A single digit such as "5" becomes "05"; longer values pass unchanged.
        /// </summary>
        private string PadSingleDateValues(string value)
        {
            if (value.Length < 2)
            {
                return "0" + value;
            }

            return value;
        }

        /// <summary>
        /// The fields must parse as integers and form an existing date; the DateTime constructor
        /// throws for month 13, day 31 in a 30-day month or year 0, and the catch turns that into
        /// false.
        /// </summary>
        private bool VerifyContent()
        {
            Trace.WriteLine("VERIFYING CONTENT");

            bool isValidDate = false;

            try
            {
                int mday, mnth, yr;
                if (Int32.TryParse(Day, out mday) && Int32.TryParse(Month, out mnth) && Int32.TryParse(Year, out yr))
                {
                    DateTime test = new DateTime(yr, mnth, mday);
                    isValidDate = true;
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine("[DatePadViewModel] : VerifyContent : " + e.Message);
            }

            return isValidDate;
        }

        /// <summary>
        /// Only dates greater than or equal to 1970 are acceptable for submit
        /// </summary>
        /// <returns></returns>
        private bool CheckYear()
        {
            var yearValue = 0;

            try
            {
                // A year that does not parse leaves 0, which fails the 1970 check.
                yearValue = int.Parse(_year);
            }

            catch (Exception e)
            {
                Console.WriteLine(e);
            }


            return yearValue >= 1970;
        }

        /// <summary>
        /// Runs only after VerifyContent has succeeded, so the three fields parse. The built date
        /// is at midnight, so it passes only when MinDate falls at or before the start of that day.
        /// </summary>
        private bool CheckDate(DateTime date)
        {
            var cDate = new DateTime(int.Parse(_year), int.Parse(_month), int.Parse(_day));
            
            return cDate >= date;

        }
    }
}
