/*
 * Adds a Refresh extension that blocks until the element's dispatcher has worked through queued
 * items at Render priority and above, and holds the code-behind for the setup information view.
 */
using System.Windows.Controls;
using Fenmerex.WP.Themes;
using System;
using System.Windows;
using System.Windows.Threading;
namespace Fenmerex.WP.Applications.GNSS.UI.Views
{
    public static class WpfExtensions
    {
        public static void Refresh(this UIElement uiElement)
        {
            uiElement.Dispatcher.Invoke(DispatcherPriority.Render, EmptyDelegate);
        }

        /// <summary>
        /// Does nothing; it only gives Invoke something to queue.
        /// </summary>
        private static Action EmptyDelegate = delegate()
        {
        };
        
    }
    /// <summary>
    /// Interaction logic for GnssSetupInformationView.xaml
    /// </summary>
    public partial class GnssSetupInformationView : UserControlBase
    {
        public GnssSetupInformationView()
        {
            InitializeComponent();
        }
    }
}
