/*
 * Code-behind that, each time the control is loaded, casts its data context to KeyboardViewModel
 * and passes the XAML-named OutputContent element to that view model.
 */
using System.Windows;
using System.Windows.Controls;
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.ViewModels;

namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.UI.Views
{
    /// <summary>
    /// Interaction logic for KeyboardView.xaml
    /// </summary>
    public partial class KeyboardView : Fenmerex.WP.ThemesNet6.UserControlBase
    {
        KeyboardViewModel _viewModel;
        public KeyboardView()
        {
            InitializeComponent();
            Loaded += KeyboardView_Loaded;
        }

        void KeyboardView_Loaded(object sender, RoutedEventArgs e)
        {
            // A data context of another type throws InvalidCastException here, and a null context
            // makes the next line throw NullReferenceException.
            _viewModel = (KeyboardViewModel)DataContext;
            _viewModel.OutputContentViewElement = OutputContent;
        }
    }

}
