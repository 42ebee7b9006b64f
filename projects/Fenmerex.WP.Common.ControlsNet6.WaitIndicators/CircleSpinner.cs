/*
 * Hosts a spinner drawn by its XAML; its static constructor runs once before the first instance
 * and sets the default frame rate of every timeline to 30.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Fenmerex.WP.Common.ControlsNet6.WaitIndicators
{
    public partial class CircleSpinner : UserControl
    {
        public CircleSpinner()
        {
            InitializeComponent();
        }

        static CircleSpinner()
        {
            try
            {
                // Overriding metadata for the same type twice throws.
                Timeline.DesiredFrameRateProperty.OverrideMetadata(typeof(Timeline), new FrameworkPropertyMetadata { DefaultValue = 30 });
            }
            catch (ArgumentException)
            {
                // The frame rate has already been overridden by another spinner.
            }
        }
    }
}
