namespace Fenmerex.WP.Common.Controls.PDFViewerControl.Messages
{
    /// <summary>
    /// The base message for page change types.
    /// </summary>
    public class PageMessage
    {
    }
}
