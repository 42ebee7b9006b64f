namespace Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models
{
    /// <summary>
    /// The state whose image a dynamically loading button holds at start-up. Stored means the copy is done.
    /// </summary>
    public enum CustomButtonStartingState
    {
        Pressed,
        Active,
        Disabled,
        Stored,
        Idle = Active,
    }
}
