/*
 * Hosts a line spinner drawn by its XAML; before the first instance, its static constructor lowers
 * the default frame rate of all timelines to 30.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Fenmerex.WP.Common.ControlsNet6.WaitIndicators
{
    public partial class LineSpinner : UserControl
    {
        public LineSpinner()
        {
            InitializeComponent();
        }

        static LineSpinner()
        {
            try
            {
                // Any earlier override on Timeline raises ArgumentException.
                Timeline.DesiredFrameRateProperty.OverrideMetadata(typeof(Timeline), new FrameworkPropertyMetadata { DefaultValue = 30 });
            }
            catch (ArgumentException)
            {
                // The frame rate has already been overridden by another spinner.
            }
        }
    }
}
