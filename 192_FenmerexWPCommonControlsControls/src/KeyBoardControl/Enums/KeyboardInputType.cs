namespace Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums
{
  /// <summary>
  /// These modes shape what the on-screen keyboard offers; KeyboardDataType handles the value
  /// checks.
  /// </summary>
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
    /// NotSet is the last member, so adding a mode before it shifts its numeric value.
    /// </summary>
    NotSet
  }
}
