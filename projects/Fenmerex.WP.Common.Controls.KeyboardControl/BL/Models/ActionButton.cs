/*
 * A keypad button that shows one of two images depending on whether it is pressed, and that drives
 * its own pressed state from touch input. The static constructor registers three ImageSource
 * dependency properties. Touch down sets the inherited IsPressed to true, and touch up or touch
 * leave sets it to false. Each change runs OnIsPressedChanged, which copies PressedBackground or
 * ActiveBackground into CurrentBackground for the control's template to display. Right-button
 * mouse presses are marked handled in the preview phase.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models
{
    public class ActionButton : KeypadBtnBase
    {
        public static DependencyProperty CurrentBackgroundProperty;
        public static DependencyProperty PressedBackgroundProperty;
        public static DependencyProperty ActiveBackgroundProperty;

        static ActionButton() 
        {
            CurrentBackgroundProperty= DependencyProperty.Register("CurrentBackground", typeof(ImageSource),typeof(ActionButton));
            PressedBackgroundProperty= DependencyProperty.Register("PressedBackground", typeof(ImageSource),typeof(ActionButton));
            ActiveBackgroundProperty = DependencyProperty.Register("ActiveBackground", typeof(ImageSource), typeof(ActionButton));
            // Points the default style lookup at ActionButton, so a style keyed to this type in
            // theme resources is applied instead of the base class style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ActionButton), new FrameworkPropertyMetadata(typeof(ActionButton)));
        }

        public ActionButton() 
        {
            // Turns off flicks, press-and-hold and tap feedback, so a touch reaches the touch
            // overrides as a plain press and a held finger is not turned into a right-click
            // gesture.
            this.SetValue(Stylus.IsFlicksEnabledProperty, false);
            this.SetValue(Stylus.IsPressAndHoldEnabledProperty, false);
            this.SetValue(Stylus.IsTapFeedbackEnabledProperty, false);
        }

        
        public ImageSource CurrentBackground
        {

            get { return (ImageSource)GetValue(CurrentBackgroundProperty); }
            set { SetValue(CurrentBackgroundProperty, value); }

        }

        public ImageSource PressedBackground
        {
            get { return (ImageSource)GetValue(PressedBackgroundProperty); }
            set { SetValue(PressedBackgroundProperty, value); }
        }

        public ImageSource ActiveBackground 
        {
            get { return (ImageSource)GetValue(ActiveBackgroundProperty); }
            set { SetValue(ActiveBackgroundProperty, value); }
        }

        protected override void OnIsPressedChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsPressedChanged(e);
            object value = e.NewValue;
            // Casts without a check, so this relies on IsPressed being a bool property.
            if ((bool)value)
            {
                // CurrentBackground changes only on a pressed-state transition, so a new
                // ActiveBackground shows only after the next release.
                CurrentBackground = PressedBackground;
            }
            else
            {
                CurrentBackground = ActiveBackground;
            }
        }



        protected override void OnTouchDown(TouchEventArgs e)
        {
            e.Handled = true;
            base.OnTouchDown(e);
            // Calls the base move handler as well, so the base sees a move at the same point as
            // the touch-down.
            base.OnTouchMove(e);
            IsPressed = true;
        }
        protected override void OnTouchUp(TouchEventArgs e)
        {
            base.OnTouchUp(e);
            IsPressed = false;
        }       

        protected override void OnTouchLeave(TouchEventArgs e)
        {
            base.OnTouchLeave(e);
            IsPressed = false;
        }

        /// <summary>
        /// Marking the event handled in the tunnelling phase stops the right-button press from
        /// being processed further along its route.
        /// </summary>
        protected override void OnPreviewMouseRightButtonDown(MouseButtonEventArgs e)
        {
            e.Handled = true;
            base.OnPreviewMouseRightButtonDown(e);
        }
        protected override void OnPreviewMouseRightButtonUp(MouseButtonEventArgs e)
        {
            e.Handled = true;
            base.OnPreviewMouseRightButtonUp(e);
        }

    }
}
