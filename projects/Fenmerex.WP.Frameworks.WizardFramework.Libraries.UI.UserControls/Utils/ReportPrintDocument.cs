using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using Microsoft.Reporting.WinForms;

#if NET
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.UserControls.Utils
#else
namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.UserControls.Utils
#endif
{
    /// <summary>
    /// Prints a local report (PrinterSettings.Copies copies): the report is rendered to one EMF image a page when
    /// printing begins, and each printed page draws the next image. A report with no pages prints nothing.
    /// </summary>
    public class ReportPrintDocument : PrintDocument
    {
        private readonly List<Stream> pages = new List<Stream>();
        private int currentPage;

        public ReportPrintDocument(LocalReport report)
        {
            Report = report;
        }

        public LocalReport Report { get; }

        protected override void OnBeginPrint(PrintEventArgs e)
        {
            base.OnBeginPrint(e);
            pages.Clear();
            currentPage = 0;
            Report.Render("Image", "<DeviceInfo><OutputFormat>EMF</OutputFormat></DeviceInfo>", (name, extension, encoding, mimeType, willSeek) =>
            {
                var page = new MemoryStream();
                pages.Add(page);
                return page;
            }, out _);
            e.Cancel = pages.Count == 0;
        }

        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            var page = pages[currentPage++];
            page.Position = 0;
            using (var image = new Metafile(page))
            {
                e.Graphics.DrawImage(image, e.PageBounds);
            }

            e.HasMorePages = currentPage < pages.Count;
        }
    }
}
