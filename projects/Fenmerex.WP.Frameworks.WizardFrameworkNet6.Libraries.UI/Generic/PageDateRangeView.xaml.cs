using System.Windows.Input;
using Fenmerex.WP.ThemesNet6;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Views.Pages.Generic
{
    #region Using Directives
    #endregion
    public sealed partial class PageDateRangeView : UserControlBase
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public PageDateRangeView()
        {
            // Must run first, because the handlers below are attached to FromDate and ToDate,
            // which exist only after this.
            InitializeComponent();

            // Attempt to lock down the views mouse leave event to stop calendar from closing when mouse leaves
            Mouse.AddPreviewMouseDownOutsideCapturedElementHandler(FromDate, MouseLeaveCalendar);
            // The handler casts its sender to Calendar, so ToDate must stay a Calendar control or
            // the cast will throw.
            Mouse.AddPreviewMouseDownOutsideCapturedElementHandler(ToDate, MouseLeaveCalendar);
        }

        /// <summary>
        /// Takes mouse capture and then at once releases it on the calendar that raised the event
        /// outside its captured area.
        /// </summary>
        private static void MouseLeaveCalendar(object sender, MouseEventArgs e)
        {
            ((System.Windows.Controls.Calendar)sender).CaptureMouse();
            ((System.Windows.Controls.Calendar)sender).ReleaseMouseCapture();
        }

        #endregion
    }
}
