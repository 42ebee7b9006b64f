#if NET
namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.BL.Models
#else
namespace Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models
#endif
{
    public enum KeyPadType
    {
        /// <summary>
        /// Distinct from KeyboardInputType, which the shell uses to choose a keypad.
        /// </summary>
        Numeric, NumericInt, Date, Pin, Keyboard, Hex, Time, CF, TimeOffSet, DsrcSerial
    }

    public enum BtnAction
    {
        /// <summary>
        /// Only the actions from Escape to Shift reach a keypad method in the shell.
        /// </summary>
        Escape, Delete, Enter, Toggle, Shift, CapsLock, Tab, Space, None,
        Abc = 9,
        Accept = 10,
        Action = 11,
        Add = 12,
        BACK = 13,
        Back = 14,
        BackSpace = 15,
        Backspace = 16,
        CANCEL = 17,
        CLEAR_ONE_CHAR = 18,
        Calculate = 19,
        Cancel = 20,
        Cancel_Delete = 21,
        Cancelkbd = 22,
        Caps = 23,
        Clear = 24,
        Del = 25,
        Done = 26,
        ENTER = 27,
        EscapeClose = 28,
        FocusOff = 29,
        Function = 30,
        KeyPadClosed = 31,
        Load = 32,
        LoadText = 33,
        Next = 34,
        OK = 35,
        Ok = 36,
        One = 37,
        Save = 38,
        Switch = 39,
        Three = 40,
        Two = 41,
    }

    public enum Orientation
    {
        Portrait, Landscape
    }
}

#if NET
namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.ViewModels
#else
namespace Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels
#endif
{
    public enum SelectableTextBox { Day, Month, Year, None }
}
