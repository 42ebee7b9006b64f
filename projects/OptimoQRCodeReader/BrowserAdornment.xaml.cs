/*
 * Builds the user control's visual tree from its XAML markup when constructed and adds no behavior
 * of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace OptimoQRCodeReader
{
    /// <summary>
    /// Interaction logic for BrowserAdornment.xaml
    /// </summary>
    public partial class BrowserAdornment : UserControl
    {
        public BrowserAdornment()
        {
            this.InitializeComponent();
        }         
    }
}
