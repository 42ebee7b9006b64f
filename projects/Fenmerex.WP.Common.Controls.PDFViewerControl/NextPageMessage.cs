namespace Fenmerex.WP.Common.Controls.PDFViewerControl.Messages
{
    /// <summary>
    /// A message indicating to move to next page.
    /// </summary>
    /// <seealso cref="Fenmerex.WP.Common.Controls.PDFViewerControl.Messages.PageMessage" />
    public sealed class NextPageMessage : PageMessage {}
}
