/*
 * Shows a keypad button whose image follows its pressed state: CurrentBackground takes
 * PressedBackground while IsPressed is true and ActiveBackground once it turns false. Touch down,
 * up and leave set IsPressed directly, so the image swaps on first contact instead of waiting for
 * a click. The static constructor registers the three image properties and the type's own default
 * style key. The instance constructor turns off stylus gestures. Right-button presses are marked
 * handled in the preview stage.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Fenmerex.WP.ThemesNet6;

namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.BL.Models
{
    public class ActionButton : KeypadBtnBase
    {
        /// <summary>
        /// Each of these is assigned exactly once, in the static constructor, before any instance
        /// exists.
        /// </summary>
        public static DependencyProperty CurrentBackgroundProperty;
        public static DependencyProperty PressedBackgroundProperty;
        public static DependencyProperty ActiveBackgroundProperty;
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

        /// <summary>
        /// The properties are registered without metadata, so each one starts as null until a style
        /// or code sets it. Overriding the default style key makes the framework look up a style
        /// keyed by ActionButton rather than by the base type.
        /// </summary>
        static ActionButton()
        {
            CurrentBackgroundProperty =
                DependencyProperty.Register("CurrentBackground", typeof(ImageSource),
                    typeof(ActionButton));
            PressedBackgroundProperty =
                DependencyProperty.Register("PressedBackground", typeof(ImageSource),
                    typeof(ActionButton));
            ActiveBackgroundProperty =
                DependencyProperty.Register("ActiveBackground", typeof(ImageSource),
                    typeof(ActionButton));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ActionButton),
                new FrameworkPropertyMetadata(typeof(ActionButton)));
        }

        /// <summary>
        /// Flicks, press-and-hold and tap feedback are switched off so a finger on the key arrives
        /// as plain touch events.
        /// </summary>
        public ActionButton()
        {
            SetValue(Stylus.IsFlicksEnabledProperty, false);
            SetValue(Stylus.IsPressAndHoldEnabledProperty, false);
            SetValue(Stylus.IsTapFeedbackEnabledProperty, false);
        }

        /// <summary>
        /// e.NewValue is cast to bool, so the property raising this must hold a bool; there is no
        /// separate state for a disabled key.
        /// </summary>
        protected override void OnIsPressedChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsPressedChanged(e);
            var newValue = e.NewValue;
            if ((bool)newValue)
            {
                CurrentBackground = PressedBackground;
            }
            else
            {
                CurrentBackground = ActiveBackground;
            }
        }

        /// <summary>
        /// The event is marked handled before the base calls run, and the base move handler is also
        /// given the down event. Setting IsPressed here triggers the background swap at once.
        /// </summary>
        protected override void OnTouchDown(TouchEventArgs e)
        {
            e.Handled = true;
            base.OnTouchDown(e);
            base.OnTouchMove(e);
            IsPressed = true;
        }

        protected override void OnTouchUp(TouchEventArgs e)
        {
            base.OnTouchUp(e);
            IsPressed = false;
        }

        /// <summary>
        /// Clearing IsPressed on leave as well as on up restores ActiveBackground when a finger
        /// slides off the key.
        /// </summary>
        protected override void OnTouchLeave(TouchEventArgs e)
        {
            base.OnTouchLeave(e);
            IsPressed = false;
        }

        /// <summary>
        /// Handling the preview event stops the paired bubbling right-button events from reaching
        /// ordinary handlers.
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
