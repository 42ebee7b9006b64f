/*
 * Code-behind for a WPF view derived from UserControlBase that adds no logic of its own beyond
 * loading its XAML content.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using Fenmerex.WP.Themes;
namespace Fenmerex.WP.Applications.WirelessPhotocellTest.Libraries.UI.Views.Pages
{
    /// <summary>
    /// Interaction logic for WirelessPhotocellTestView.xaml
    /// </summary>
    public partial class WirelessPhotocellTestView : UserControlBase
    {
        public WirelessPhotocellTestView()
        {
            // Builds the XAML-declared element tree; named elements stay null until this call
            // runs.
            this.InitializeComponent();
        }
    }
}
