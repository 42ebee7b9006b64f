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
    Double
  }
}
