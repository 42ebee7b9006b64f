/*
 * Code-behind for the WPF shell view; the constructor only loads its XAML content.
 */
using System.Windows;

namespace OptimoLogger.Views
{
    public partial class ShellView
    {
        public ShellView()
        {
            InitializeComponent();
        }
    }
}
