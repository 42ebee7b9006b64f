using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.Views.Pages.Generic
{
    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    ///     Display a single date
    /// </summary>
    public sealed partial class PageDateSelectView
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="PageDateSelectView" /> class.
        /// </summary>
        public PageDateSelectView()
        {
            InitializeComponent();
            // Releases the calendar's mouse capture on an outside click so the first click on
            // other controls is not lost.
            Mouse.AddPreviewMouseDownOutsideCapturedElementHandler(FromDate, MouseLeaveCalendar);
        }

        /// <summary>
        ///     Mouses the leave calendar.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseEventArgs" /> instance containing the event data.</param>
        private static void MouseLeaveCalendar(object sender, MouseEventArgs e)
        {
            ((System.Windows.Controls.Calendar) sender).CaptureMouse();
            ((System.Windows.Controls.Calendar) sender).ReleaseMouseCapture();
        }
    }
}
