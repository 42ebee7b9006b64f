namespace Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models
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
        Escape, Delete, Enter, Toggle, Shift, CapsLock, Tab, Space, None
    }

    public enum Orientation
    {
        Portrait, Landscape
    }
}

namespace Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels
{
    public enum SelectableTextBox { Day, Month, Year, None }
}
