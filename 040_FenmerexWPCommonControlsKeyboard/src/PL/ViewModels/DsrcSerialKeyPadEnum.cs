namespace Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels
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
