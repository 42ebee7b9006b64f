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
        /// Only the actions from Escape to Shift reach a keypad method in the shell. The keypads send
        /// Escape, Delete, Enter, Toggle, CapsLock, Shift, Tab and Space; the names pages test for
        /// those keys are aliases of them. The numbered ones are page buttons of their own.
        /// </summary>
        Escape, Delete, Enter, Toggle, Shift, CapsLock, Tab, Space, None,
        Abc = Toggle,
        Accept = Enter,
        Action = Enter,
        Add = 12,
        BACK = Escape,
        Back = Escape,
        BackSpace = Delete,
        Backspace = Delete,
        CANCEL = Escape,
        CLEAR_ONE_CHAR = Delete,
        Calculate = 19,
        Cancel = Escape,
        Cancel_Delete = Delete,
        Cancelkbd = Escape,
        Caps = CapsLock,
        Clear = Delete,
        Del = Delete,
        Done = Escape,
        ENTER = Enter,
        EscapeClose = Escape,
        FocusOff = 29,
        Function = 30,
        KeyPadClosed = 31,
        Load = 32,
        LoadText = 33,
        Next = Enter,
        OK = Enter,
        Ok = Enter,
        One = 37,
        Save = Enter,
        Switch = Toggle,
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
