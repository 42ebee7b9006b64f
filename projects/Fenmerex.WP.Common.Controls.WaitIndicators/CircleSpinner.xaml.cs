/*
 * Code-behind for a spinner whose look comes from its XAML; the type initializer sets a default
 * animation frame rate of 30 before any instance loads that markup.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Fenmerex.WP.Common.Controls.WaitIndicators
{
    public partial class CircleSpinner
    {
        static CircleSpinner()
        {
            try
            {
                // This changes the default for every Timeline in the application; a second
                // override on the same type throws ArgumentException, which happens when another
                // spinner already ran this.
                Timeline.DesiredFrameRateProperty.OverrideMetadata(typeof(Timeline), new FrameworkPropertyMetadata { DefaultValue = 30 });
            }
            catch (ArgumentException)
            {
                // Default frame rate has already been set for Timeline.
            }
        }

        public CircleSpinner()
        {
            InitializeComponent();
        }
    }
}
