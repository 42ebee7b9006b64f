/*
 * WPF application whose Activate method brings an existing main window forward, logging the step.
 */
using System.Diagnostics;

namespace Fenmerex.WP.Applications.DSRC622.Host
{
	public partial class App
	{
		public App()
		{
			InitializeComponent();
		}

		public void Activate()
		{
			// Does nothing if no main window exists yet.
			if (MainWindow != null)
			{
				Trace.WriteLine("App.Activate: Reactivating existing app main window.");
				MainWindow.Activate();
			}
		}
	}
}
