#if NET
namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.ViewModels
#else
namespace Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels
#endif
{
    /// <summary>
    /// Order matters: SRE must stay the last member.
    /// </summary>
    public enum DsrcSerialKeyPadEnum
    {
        /// <summary>
        /// Explicit zero anchors numbering; SRE follows as 1.
        /// </summary>
        QUARIREX = 0,

        /// <summary>
        /// SRE index should always be last
        /// </summary>
        SRE
    }
}
