using System;
#if NET
using System.Windows.Forms;
#endif
using Microsoft.Reporting.WinForms;

#if NET
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.UserControls.Utils
#else
namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.UserControls.Utils
#endif
{
    /// <summary>
    /// The report viewer of the print-preview pages (012 named it SYLELIAReportControl, 041 SREReportControl);
    /// a click on it raises OnControlClick, on which the page opens the large preview.
    /// </summary>
    public class SREReportControl : ReportViewer
    {
        public event EventHandler OnControlClick;

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            OnControlClick?.Invoke(this, e);
        }
    }
}
