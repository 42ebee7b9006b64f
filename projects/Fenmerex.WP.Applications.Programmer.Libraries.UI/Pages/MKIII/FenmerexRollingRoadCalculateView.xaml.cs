/*
 * Constructs a WPF page and fixes a row height of 50 before loading its markup, so that value is
 * in place while the markup is read.
 */
using System.Windows;

namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
    public partial class FenmerexRollingRoadCalculateView
    {
        public FenmerexRollingRoadCalculateView()
        {
            // Set before InitializeComponent so any markup that reads RowHeight while loading sees
            // 50 rather than the default 0.
            RowHeight = 50;
            InitializeComponent();
        }

        /// <summary>
        /// The private setter means only this class can change the value, and the constructor shown
        /// sets it just once.
        /// </summary>
        public double RowHeight { get; private set; }
    }
}
