/*
 * Code-behind for a WPF page control whose layout and bindings live entirely in its XAML markup.
 */
namespace Fenmerex.WP.Applications.Diagnostics.Libraries.UI.Views.Pages
{
    using System.Windows;
    using System.Windows.Controls;

    using Fenmerex.WP.Themes;

    /// <summary>
    /// Interaction logic for DiagnosticsView.xaml
    /// </summary>
    public partial class DiagnosticsView : UserControlBase
    {
        public DiagnosticsView()
        {
            // InitializeComponent builds the visual tree from XAML and connects named elements, so
            // it must run before anything uses them.
            this.InitializeComponent();
        }
    }
}
