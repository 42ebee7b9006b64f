/*
 * Code-behind for a date-selection page: when the mouse is pressed outside the captured FromDate
 * calendar, the handler takes and then releases mouse capture so the calendar lets it go.
 */
using System.Windows;
using System.Windows.Input;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Views.Pages.Generic;

/// <summary>
/// Interaction logic for PageDateSelectView.xaml
/// </summary>
public sealed partial class PageDateSelectView
{
    public PageDateSelectView()
    {
        InitializeComponent();
        Mouse.AddPreviewMouseDownOutsideCapturedElementHandler(FromDate, MouseLeaveCalendar);
    }

    /// <summary>
    /// The cast holds only because the handler is attached solely to FromDate, a Calendar.
    /// </summary>
    private static void MouseLeaveCalendar(object sender, MouseEventArgs e)
    {
        ((System.Windows.Controls.Calendar)sender).CaptureMouse();
        ((System.Windows.Controls.Calendar)sender).ReleaseMouseCapture();
    }
}
