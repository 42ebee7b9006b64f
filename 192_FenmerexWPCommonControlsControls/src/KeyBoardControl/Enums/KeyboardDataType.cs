namespace Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums
{
  //Handles numeric and text validations
  public enum KeyboardDataType
  {
    /// <summary>
    /// String leaves the entry as free text, with no numeric check.
    /// </summary>
    String,    //Full String data
    Integer,
    Double,
    ALL = 3,
    ASCII = 4,
    Alfanumeric = 5,
    Alpha = 6,
    AlphaNumNoPunOrSym = 7,
    Alphanumeric = 8,
    Any = 9,
    Ascii = 10,
    Byte = 11,
    DECIMAL = 12,
    Date = 13,
    Dec = 14,
    Decimal = 15,
    DecimalOneDigit = 16,
    Float = 17,
    General = 18,
    Hexadecimal = 19,
    INT = 20,
    INTEGER = 21,
    Int = 22,
    Int32 = 23,
    IntegerNumber = 24,
    IntegerOnly = 25,
    NUMERIC = 26,
    None = 27,
    Normal = 28,
    Number = 29,
    NumberOnly = 30,
    Numeric = 31,
    NumericData = 32,
    NumericDataInRange = 33,
    NumericType = 34,
    Numpad = 35,
    STRING = 36,
    StringData = 37,
    TYPE_DECIMAL = 38,
    Text = 39,
    TypeDouble = 40,
    TypeFloat = 41,
    TypeInt = 42,
    TypeShort = 43,
    TypeString = 44,
    UINT16 = 45,
    UInt8 = 46,
    UnsignedInt = 47,
    UnsignedInteger = 48,
  }
}
