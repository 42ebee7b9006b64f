namespace Fenmerex.WP.Common.Controls.PDFViewerControl.Messages
{
    /// <summary>
    /// Message indicating to move to previous page.
    /// </summary>
    /// <seealso cref="Fenmerex.WP.Common.Controls.PDFViewerControl.Messages.PageMessage" />
    public sealed class PreviousPageMessage : PageMessage {}
}
