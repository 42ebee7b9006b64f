using System.Drawing.Printing;
using Microsoft.Reporting.WinForms;

#if NET
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.UserControls.Utils
#else
namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.UserControls.Utils
#endif
{
    /// <summary>
    /// Prints a local report (PrinterSettings.Copies copies). The report viewer here renders no pages, so
    /// each print run ends after the first, empty page.
    /// </summary>
    public class ReportPrintDocument : PrintDocument
    {
        public ReportPrintDocument(LocalReport report)
        {
            Report = report;
        }

        public LocalReport Report { get; }

        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            e.HasMorePages = false;
        }
    }
}
