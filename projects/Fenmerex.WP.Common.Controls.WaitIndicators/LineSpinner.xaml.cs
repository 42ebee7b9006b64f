/*
 * Code-behind for a spinner defined in XAML, with the same one-time lowering of the default
 * Timeline frame rate to 30 as its sibling spinners.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Fenmerex.WP.Common.Controls.WaitIndicators
{
    public partial class LineSpinner
    {
        static LineSpinner()
        {
            try
            {
                // Only the first spinner type initialized succeeds here; later attempts throw and
                // are ignored, so the limit of 30 applies once per process.
                Timeline.DesiredFrameRateProperty.OverrideMetadata(typeof(Timeline), new FrameworkPropertyMetadata { DefaultValue = 30 });
            }
            catch (ArgumentException)
            {
                // Default frame rate has already been set for Timeline.
            }
        }

        public LineSpinner()
        {
            InitializeComponent();
        }
    }
}
