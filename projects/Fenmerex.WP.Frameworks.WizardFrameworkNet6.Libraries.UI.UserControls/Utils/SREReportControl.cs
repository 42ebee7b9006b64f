using System;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.UserControls.Utils
{
    /// <summary>
    /// The report viewer of the print-preview pages; a click on it raises OnControlClick, on which the page
    /// opens the large preview.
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
