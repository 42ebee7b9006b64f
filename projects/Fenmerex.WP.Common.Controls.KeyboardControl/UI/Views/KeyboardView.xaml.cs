/*
 * Code-behind for the keyboard view; once loaded, it hands its OutputContent element to the view
 * model.
 */
using System.Windows;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Common.Controls.KeyboardControl.UI.Views
{
    /// <summary>
    /// Interaction logic for KeyboardView.xaml
    /// </summary>
    public partial class KeyboardView : UserControlBase
    {
        private KeyboardViewModel _viewModel;
        public KeyboardView()
        {
            InitializeComponent();
            Loaded += KeyboardView_Loaded;
        }

        void KeyboardView_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on each Loaded event; a DataContext of another type makes this cast throw.
            _viewModel = (KeyboardViewModel)DataContext;
            _viewModel.OutputContentViewElement = OutputContent;
        }
    }
}
