using System.Windows.Input;
#if NET
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.ViewModels;
#else
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
#endif

#if NET
namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.UI.Views
#else
namespace Fenmerex.WP.Common.Controls.KeyboardControl.UI.Views
#endif
{
    /// <summary>
    /// A click or touch in a date field selects it and places the cursor there: the view model's handlers, which
    /// need the event and its position (Caliburn's names cannot hand them on).
    /// </summary>
    public partial class DatePadView
    {
        private DatePadViewModel Model => (DatePadViewModel)DataContext;
        private void DayTBSelected(object sender, MouseButtonEventArgs e) => Model.DayTBSelected(sender, e);
        private void MonthTBSelected(object sender, MouseButtonEventArgs e) => Model.MonthTBSelected(sender, e);
        private void YearTBSelected(object sender, MouseButtonEventArgs e) => Model.YearTBSelected(sender, e);
        private void TouchDayTBSelected(object sender, TouchEventArgs e) => Model.TouchDayTBSelected(sender, e);
        private void TouchMonthTBSelected(object sender, TouchEventArgs e) => Model.TouchMonthTBSelected(sender, e);
        private void TouchYearTBSelected(object sender, TouchEventArgs e) => Model.TouchYearTBSelected(sender, e);
    }
}
