/*
 * Spinner whose animation is the "OptSpinner" resource storyboard. It starts that storyboard in
 * the constructor and keeps it in a field. The visibility handler then restarts or stops the
 * storyboard. The type initializer also sets 30 as the default Timeline frame rate.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Fenmerex.WP.Common.Controls.WaitIndicators
{
    public partial class OptimoSpinner
    {
        private Storyboard sb;

        public OptimoSpinner()
        {
            InitializeComponent();

            sb = (Storyboard)TryFindResource("OptSpinner");
            // The second argument makes the storyboard controllable, which the Stop(this) call in
            // the visibility handler needs in order to act on it.
            sb.Begin(this, true);
        }

        static OptimoSpinner()
        {
            try
            {
                Timeline.DesiredFrameRateProperty.OverrideMetadata(typeof(Timeline), new FrameworkPropertyMetadata { DefaultValue = 30 });
            }
            catch (ArgumentException)
            {
                // Default frame rate has already been set for Timeline.
            }
        }

        /// <summary>
        /// Stops the animation while the control is hidden. When the control is shown again, the
        /// storyboard starts over from the beginning rather than resuming where it stopped.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ( sb != null )
            {
                if (this.IsVisible)
                    sb.Begin(this, true);
                else
                    sb.Stop(this);
            }
        }
    }
}
