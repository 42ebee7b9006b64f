using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.Views.Pages.Generic
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    ///     Display a page that can be given a minimum and maximum date and allows the user to select a date range
    /// </summary>
    public sealed partial class PageDateRangeView
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="PageDateRangeView" /> class.
        /// </summary>
        public PageDateRangeView()
        {
            InitializeComponent();
            // Clicking outside a calendar that holds mouse capture would otherwise leave capture
            // with it, so the next click elsewhere is swallowed.
            Mouse.AddPreviewMouseDownOutsideCapturedElementHandler(FromDate, MouseLeaveCalendar);
            // Both calendars need the handler, since either can hold capture after a date is
            // picked.
            Mouse.AddPreviewMouseDownOutsideCapturedElementHandler(ToDate, MouseLeaveCalendar);
        }

        /// <summary>
        ///     Mouses the leave calendar.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseEventArgs" /> instance containing the event data.</param>
        private static void MouseLeaveCalendar(object sender, MouseEventArgs e)
        {
            ((Calendar) sender).CaptureMouse();
            ((Calendar) sender).ReleaseMouseCapture();
        }
    }
}
