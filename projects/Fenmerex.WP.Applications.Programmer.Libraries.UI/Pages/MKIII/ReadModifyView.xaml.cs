/*
 * Restores the parameter list to the ReadModifyViewModel's PosToScrollBackTo whenever its grid
 * resizes or the view model's background load completes, and forwards row presses to the view
 * model. The completion handler is attached on Loaded and detached on Unloaded, so both events
 * need a ReadModifyViewModel as DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// Interaction logic for ReadModifyView.xaml
    /// </summary>
    public partial class ReadModifyView : UserControlBase
    {
        public ReadModifyView()
        {
            InitializeComponent();
        }

        private void ScrollToVerticalOffset(double param)
        {
            // Assumes the first visual child of lv is a Decorator wrapping the ScrollViewer, which
            // holds only after its template has been applied.
            Decorator lvBdr = VisualTreeHelper.GetChild(lv, 0) as Decorator;
            ScrollViewer sv = lvBdr.Child as ScrollViewer;
            sv.ScrollToVerticalOffset(param);
            sv.UpdateLayout();
        }

        /// <summary>
        /// A resize can reflow the rows, so the saved offset is reapplied; before a DataContext
        /// exists there is nothing to restore.
        /// </summary>
        private void ReadModifyListViewGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (DataContext != null)
            {
                ScrollToVerticalOffset((DataContext as Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII.ReadModifyViewModel).PosToScrollBackTo);
            }
        }

        private void BgThreadLoad_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (DataContext != null)
            {
                ScrollToVerticalOffset((DataContext as Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII.ReadModifyViewModel).PosToScrollBackTo);
            }
        }

        /// <summary>
        /// Subscribing here and unsubscribing in Unloaded keeps one handler per load and drops the
        /// view model's reference to this view once unloaded.
        /// </summary>
        private void UserControlBase_Loaded(object sender, RoutedEventArgs e)
        {
            (this.DataContext as ReadModifyViewModel).bgThreadLoad.RunWorkerCompleted += BgThreadLoad_RunWorkerCompleted;
        }

        private void UserControlBase_Unloaded(object sender, RoutedEventArgs e)
        {
            (this.DataContext as ReadModifyViewModel).bgThreadLoad.RunWorkerCompleted -= BgThreadLoad_RunWorkerCompleted;
        }

        /// <summary>
        /// A press on a row's value opens its entry (keyboard or check list) through the view model.
        /// </summary>
        private void Parameter_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as ReadModifyViewModel).OptionSelected((ReadModify)((Button)sender).DataContext);
        }

        /// <summary>
        /// A press on one of a row's list values hands the row and the value's label to the view model.
        /// </summary>
        private void ValueListItem_Click(object sender, RoutedEventArgs e)
        {
            // Tag carries the row and DataContext the list item, so the markup must set both;
            // these direct casts throw otherwise.
            var button = (Button)sender;
            (DataContext as ReadModifyViewModel).ValueListSelected((ReadModify)button.Tag, ((ReadModify.ValueListItem)button.DataContext).LabelText);
        }

        /// <summary>
        /// Marking this handled stops the window from shifting when a touch pan reaches the end of
        /// the scroll range.
        /// </summary>
        private void UserControlBase_ManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
            e.Handled = true;
        }
    }
}
