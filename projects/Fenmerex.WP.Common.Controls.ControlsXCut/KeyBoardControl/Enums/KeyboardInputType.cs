/*
 * Defines named integer values for keyboard input types. The first thirteen members take implicit
 * values 0 to 12, and the rest are numbered explicitly from 13 up to 105. Several later names
 * instead reuse the value of Numeric (1) or Date (4), so the values 29, 59, 65, 67, 69, 73 and 89
 * belong to no member.
 */
namespace Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums
{
  public enum KeyboardInputType //Handles UI based validations
  {
    AlphaNumeric,                //Undefined (Full Keyboard)
    Numeric,                     //Numbers Only
    CorrectionFactor,            //Calibration
    Pin,                         //SSL Pin: Chars and numbers Only
    Date,                        //Date (HH:mm DD:MM:YY)
    Hex,                         //Numbers or alphabets
    Time,                        //Time (input only HH:mm)
    TimeOffSet,                  //Time (input only tt)
    MultiParameter,              //MFR Multiple Parameters
    AlphaNumericWithButtonInputs,//Title Entry Screen
    DsrcSerialQUARIREX,               //Dsrc Serial Number (e.g. 0200A00001) 
    DsrcSerialSRE,                //Dsrc Serial SRE(e.g. 2620B00001)
    /// <summary>
    /// NotSet takes the implicit value 12, so the explicit numbering that follows starts right
    /// after it at 13.
    /// </summary>
    NotSet,
    ALP = 13,
    ALPHANUMERIC = 14,
    Alpha = 15,
    AlphaOnly = 16,
    Alphabetic = 17,
    Alphanumeric = 18,
    AlphanumericInput = 19,
    AlphanumericUpperCase = 20,
    ArbitraryInput = 21,
    Backspace = 22,
    BufferNumeric = 23,
    BufferText = 24,
    Byte = 25,
    CalibDateTime = 26,
    DashDotSlash = 27,
    DateTime = 28,
    /// <summary>
    /// Refers to Number, which is itself Numeric, so DateTimeNumpad equals 1 and compares equal to
    /// Numeric at runtime.
    /// </summary>
    DateTimeNumpad = Number,
    DayMonthYear = 30,
    Decimal = 31,
    DecimalNumeric = 32,
    Default = 33,
    Direct = 34,
    DsrcSerial = 35,
    EventScrollList = 36,
    FreeInput = 37,
    Full = 38,
    FullKeyboard = 39,
    GENERIC = 40,
    HEX = 41,
    HexInput = 42,
    HexKeyboard = 43,
    HexOnly = 44,
    Hexadecimal = 45,
    Initialised = 46,
    Int = 47,
    KBD_DATA_INPUT = 48,
    KeyboardDate = 49,
    KeyboardNumeric = 50,
    KeyboardNumericSigned = 51,
    NOVALUE = 52,
    NO_CONTROL_DISPLAY_ONLY = 53,
    NO_LIMIT = 54,
    NUMERIC = 55,
    NUMERICAL = 56,
    None = 57,
    NumPad = 58,
    /// <summary>
    /// Number equals Numeric (1); any code that switches on these values cannot tell the two names
    /// apart, and converting 1 back to a name may yield either.
    /// </summary>
    Number = Numeric,
    NumberOnly = 60,
    NumberType = 61,
    Numbers = 62,
    NumbersAndPointer = 63,
    NumericB = 64,
    /// <summary>
    /// NumericDate equals Date, which is 4.
    /// </summary>
    NumericDate = Date,
    NumericInput = 66,
    NumericInteger = Numeric,
    NumericKeypad = 68,
    NumericPlusOperators = Numeric,
    NumericUpDownLimited = 70,
    Numerical = 71,
    NumericalSigned = 72,
    Numpad = Numeric,
    Onscreen = 74,
    ProductKey = 75,
    QWERTY = 76,
    QWERTZ = 77,
    Qwerty = 78,
    Range = 79,
    Required = 80,
    ScanPageParameter = 81,
    Seal10DigitsNumeric = 82,
    ShowAllDigitsAndDecimalPoint = 83,
    ShowOnlyNumbers = 84,
    Signed = 85,
    Simple = 86,
    Slider = 87,
    Standard = 88,
    /// <summary>
    /// StandardNumpad resolves through Number to Numeric, so it also equals 1.
    /// </summary>
    StandardNumpad = Number,
    TEXT = 90,
    TYPE_NUMERIC = 91,
    Text = 92,
    TimeOffset = 93,
    TimePad = 94,
    TimeZone = 95,
    Undefined = 96,
    UpdateEntry = 97,
    VinVrn = 98,
    WholeNum = 99,
    Alphanumeric_and_other_characters_multiInput = 100,
    Keypad = 101,
    ALPHA = 102,
    COMBOREALBOXWITHVALUELIST = 103,
    DATE_TIME_GROUP = 104,
    Num = 105,
  }
}
