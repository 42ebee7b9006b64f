/*
 * Hosts a spinner that starts the OptSpinner storyboard from its resources on creation, then stops
 * or restarts it as its Visibility changes; its static constructor sets the default timeline frame
 * rate to 30.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Fenmerex.WP.Common.ControlsNet6.WaitIndicators
{
    public partial class OptimoSpinner : UserControl
    {
        Storyboard sb;

        public OptimoSpinner()
        {
            InitializeComponent();

            sb = (Storyboard)this.TryFindResource("OptSpinner");
            // Passing true makes the storyboard controllable, which the Stop(this) call in the
            // visibility handler needs.
            sb.Begin(this, true);
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (sb != null)
            {
                // Collapsed and Hidden both stop the animation.
                if(this.Visibility == System.Windows.Visibility.Visible)
                sb.Begin(this, true);
                else
                sb.Stop(this);
            }
        }

        static OptimoSpinner()
        {
            FrameworkPropertyMetadata fm = new System.Windows.FrameworkPropertyMetadata { DefaultValue = 30 };
            try
            {
                Timeline.DesiredFrameRateProperty.OverrideMetadata(typeof(Timeline), fm);
            }
            catch (ArgumentException)
            {
                // The frame rate has already been overridden by another spinner.
            }
        }
    }
}
