// Net6 twin of part 040's (or the KeyboardControl project's) file of the same name, which 047 lacks.
namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.ViewModels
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
