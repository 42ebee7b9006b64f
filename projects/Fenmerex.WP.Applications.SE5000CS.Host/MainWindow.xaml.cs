/*
 * Code-behind for the WPF main window, which holds no state or logic and only builds its content
 * from the XAML when constructed.
 */
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA;
using Fenmerex.WP.Common.Services.Contracts.KLine;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces;



namespace Fenmerex.WP.Applications.SE5000CS.Host
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window 
    {
        public MainWindow()
        {
            // Loads the controls defined in the markup; without this call the window shows
            // nothing.
            InitializeComponent();
            
        }

    }
}
