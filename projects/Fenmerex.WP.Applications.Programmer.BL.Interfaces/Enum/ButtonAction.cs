namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum
{
    /// <summary>
    /// Enum defining the button actions
    /// </summary>
    public enum ButtonAction
    {
        /// <summary>
        /// Zero means the setting's button performs no action, which is also the default value of
        /// an uninitialised field.
        /// </summary>
        None = 0,
        Edit,
        EditWithNumberPad,
        Pair
    }
}
