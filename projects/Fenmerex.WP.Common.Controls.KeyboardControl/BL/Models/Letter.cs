/*
 * A character key control that uses its own default style and turns off stylus flicks,
 * press-and-hold and tap feedback, so a touch acts as a plain press. It scales its font once its
 * template is applied, sets IsPressed from touch down until touch up or leave, and swallows right
 * mouse clicks.
 */
using System.Windows;
using System.Windows.Input;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models
{
    public class Letter : KeypadBtnBase
    {
        private string identifier;

        public string Identifier { get => identifier; set => identifier = value; }

        static Letter()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Letter), new FrameworkPropertyMetadata(typeof(Letter)));
            
        }

        public Letter()
        {
  
            SetValue(Stylus.IsFlicksEnabledProperty, false);
            SetValue(Stylus.IsPressAndHoldEnabledProperty, false);
            SetValue(Stylus.IsTapFeedbackEnabledProperty, false);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            FontSize = ScreenSize.ScaleFontSize(22);
        }
        /// <summary>
        /// Marking the event handled stops further routing; the base move handler then runs before
        /// IsPressed is set.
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
        /// Leaving the key clears the pressed look, so sliding off does not leave the key shown as
        /// held.
        /// </summary>
        protected override void OnTouchLeave(TouchEventArgs e)
        {
            IsPressed = false;
        }

        protected override void OnPreviewMouseRightButtonDown(MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        protected override void OnPreviewMouseRightButtonUp(MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
    }
}
