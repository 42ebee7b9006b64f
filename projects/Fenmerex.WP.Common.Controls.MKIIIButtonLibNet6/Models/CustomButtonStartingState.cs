/*
 * Picks the state image seeded from CurrentBackground; Idle equals Active.
 */
namespace Fenmerex.WP.Common.Controls.MKIIIButtonLibNet6.Models
{
    public enum CustomButtonStartingState
    {
        Pressed,
        Active,
        Disabled,
        Stored,
        Idle = Active,
    }
}
