using System;
using System.Windows.Controls;

#if NET
namespace Fenmerex.WP.Framework.WizardFrameworkNet6.Libraries.UI.CustomControls
#else
namespace Fenmerex.WP.Framework.WizardFramework.Libraries.UI.CustomControls
#endif
{
    /// <summary>
    /// The standard layout of a wizard page: hosts the page content. Raises PreApplyTemplate just
    /// before its template is applied, so that a page view can prepare its content from the
    /// DataContext first.
    /// </summary>
    public class WizardPageStd : ContentControl
    {
        public event EventHandler PreApplyTemplate;

        public override void OnApplyTemplate()
        {
            var handler = PreApplyTemplate;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }

            base.OnApplyTemplate();
        }
    }
}
