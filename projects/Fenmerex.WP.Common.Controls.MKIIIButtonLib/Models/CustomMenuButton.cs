/*
 * Keeps CurrentBackground as the image on show and replaces it whenever IsEnabled or IsPressed
 * changes, taking each state's image from its own property or, with dynamic loading on, from a
 * resource key. The first state change copies the start-up image into the slot named by
 * StartingBackgroundState, so the copy must come before CurrentBackground is overwritten. Touch
 * input is turned into IsPressed changes and a click, so the same image swap serves touch and
 * mouse.
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Interface;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models
{
    /// <summary>
    /// A menu button that swaps CurrentBackground between its pressed, active and disabled images, optionally
    /// loading them by resource key from ImageResDict, and reports AssociatedText to automation
    /// (CustomButtonAutomationPeer in part 008). Written from its callers after the Net6 twin in part 069.
    /// </summary>
    public class CustomMenuButton : Button, ICustomButton
    {
        /// <summary>
        /// None of these registrations give metadata, so each property starts at its type's
        /// default: null strings and images, false, 0, and for StartingBackgroundState the enum
        /// value 0, which is Pressed unless the property is set.
        /// </summary>
        public static readonly DependencyProperty ImageResDictProperty = DependencyProperty.Register("ImageResDict", typeof(string), typeof(CustomMenuButton));
        public static readonly DependencyProperty DynamicImageLoadingEnabledProperty = DependencyProperty.Register("DynamicImageLoadingEnabled", typeof(bool), typeof(CustomMenuButton));
        public static readonly DependencyProperty StartingBackgroundStateProperty = DependencyProperty.Register("StartingBackgroundState", typeof(CustomButtonStartingState), typeof(CustomMenuButton));
        public static readonly DependencyProperty CurrentBackgroundProperty = DependencyProperty.Register("CurrentBackground", typeof(ImageSource), typeof(CustomMenuButton));
        public static readonly DependencyProperty PressedBackgroundResKeyProperty = DependencyProperty.Register("PressedBackgroundResKey", typeof(string), typeof(CustomMenuButton));
        public static readonly DependencyProperty PressedBackgroundProperty = DependencyProperty.Register("PressedBackground", typeof(ImageSource), typeof(CustomMenuButton));
        public static readonly DependencyProperty ActiveBackgroundResKeyProperty = DependencyProperty.Register("ActiveBackgroundResKey", typeof(string), typeof(CustomMenuButton));
        public static readonly DependencyProperty ActiveBackgroundProperty = DependencyProperty.Register("ActiveBackground", typeof(ImageSource), typeof(CustomMenuButton));
        public static readonly DependencyProperty DisabledBackgroundResKeyProperty = DependencyProperty.Register("DisabledBackgroundResKey", typeof(string), typeof(CustomMenuButton));
        public static readonly DependencyProperty DisabledBackgroundProperty = DependencyProperty.Register("DisabledBackground", typeof(ImageSource), typeof(CustomMenuButton));
        public static readonly DependencyProperty AssociatedTextProperty = DependencyProperty.Register("AssociatedText", typeof(string), typeof(CustomMenuButton));
        public static readonly DependencyProperty AssociatedIdentifierProperty = DependencyProperty.Register("AssociatedIdentifier", typeof(long), typeof(CustomMenuButton));

        static CustomMenuButton()
        {
            // Points the default style key at this type, so the theme style for CustomMenuButton
            // is used instead of the plain Button style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CustomMenuButton), new FrameworkPropertyMetadata(typeof(CustomMenuButton)));
        }

        public CustomMenuButton()
        {
            // The handler sees only changes made after construction; the initial disabled state is
            // handled in OnApplyTemplate.
            IsEnabledChanged += OnEnabledChanged;
            // Touch feedback would draw system visuals over the image-based pressed state.
            SetValue(Stylus.IsFlicksEnabledProperty, false);
            SetValue(Stylus.IsPressAndHoldEnabledProperty, false);
            SetValue(Stylus.IsTapFeedbackEnabledProperty, false);
        }

        /// <summary>Dictionary the images are loaded from by key, e.g. "/Images/T5/T5".</summary>
        public string ImageResDict
        {
            get { return (string)GetValue(ImageResDictProperty); }
            set { SetValue(ImageResDictProperty, value); }
        }

        /// <summary>When set, images are looked up by their resource keys on every state change.</summary>
        public bool DynamicImageLoadingEnabled
        {
            get { return (bool)GetValue(DynamicImageLoadingEnabledProperty); }
            set { SetValue(DynamicImageLoadingEnabledProperty, value); }
        }

        /// <summary>Which state's image CurrentBackground holds at start-up.</summary>
        public CustomButtonStartingState StartingBackgroundState
        {
            get { return (CustomButtonStartingState)GetValue(StartingBackgroundStateProperty); }
            set { SetValue(StartingBackgroundStateProperty, value); }
        }

        public string PressedBackgroundResKey
        {
            get { return (string)GetValue(PressedBackgroundResKeyProperty); }
            set { SetValue(PressedBackgroundResKeyProperty, value); }
        }

        public string ActiveBackgroundResKey
        {
            get { return (string)GetValue(ActiveBackgroundResKeyProperty); }
            set { SetValue(ActiveBackgroundResKeyProperty, value); }
        }

        public string DisabledBackgroundResKey
        {
            get { return (string)GetValue(DisabledBackgroundResKeyProperty); }
            set { SetValue(DisabledBackgroundResKeyProperty, value); }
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

        public ImageSource DisabledBackground
        {
            get { return (ImageSource)GetValue(DisabledBackgroundProperty); }
            set { SetValue(DisabledBackgroundProperty, value); }
        }

        /// <summary>The text shown on the button and reported to automation.</summary>
        public string AssociatedText
        {
            get { return (string)GetValue(AssociatedTextProperty); }
            set { SetValue(AssociatedTextProperty, value); }
        }

        /// <summary>The identifier of what the button selects (manufacturer, vehicle, ...).</summary>
        public long AssociatedIdentifier
        {
            get { return (long)GetValue(AssociatedIdentifierProperty); }
            set { SetValue(AssociatedIdentifierProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            // A button created disabled gets no change event, so its disabled image is set here.
            if (!IsEnabled)
                CurrentBackground = LoadImageRes(DisabledBackground, DisabledBackgroundResKey) ?? CurrentBackground;
            base.OnApplyTemplate();
        }

        /// <summary>Keeps the start-up image in the slot of the starting state, once.</summary>
        private void CopyStartingBackground()
        {
            // Runs at most once per button: it ends by setting Stored, which the guard then
            // rejects. Example: with StartingBackgroundState Active, ActiveBackground null and
            // CurrentBackground set in markup, ActiveBackground takes the markup image, so a later
            // LoadImageRes returns it without a lookup. With dynamic loading off, nothing is
            // copied and the state stays as set.
            if (DynamicImageLoadingEnabled && StartingBackgroundState != CustomButtonStartingState.Stored)
            {
                switch (StartingBackgroundState)
                {
                    case CustomButtonStartingState.Pressed:
                        PressedBackground = PressedBackground ?? CurrentBackground;
                        break;
                    case CustomButtonStartingState.Active:
                        ActiveBackground = ActiveBackground ?? CurrentBackground;
                        break;
                    case CustomButtonStartingState.Disabled:
                        DisabledBackground = DisabledBackground ?? CurrentBackground;
                        break;
                }
                // Set even when the slot already held an image, so a later change of
                // CurrentBackground is never copied.
                StartingBackgroundState = CustomButtonStartingState.Stored;
            }
        }

        /// <summary>
        /// Returns the explicit image when one is set or when dynamic loading is off, which may be
        /// null; null for a null or empty key; otherwise the result of the lookup in ImageResDict.
        /// The found image is not stored back, so the lookup repeats on each state change.
        /// </summary>
        private ImageSource LoadImageRes(ImageSource targetImgSrc, string resKey)
        {
            if (!DynamicImageLoadingEnabled || targetImgSrc != null)
                return targetImgSrc;
            if (string.IsNullOrEmpty(resKey))
                return null;
            return SharedResources.TryFindSvgImgSrcResource(resKey, ImageResDict, "Fenmerex.WP.Themes");
        }

        private void OnEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Must run before CurrentBackground is replaced below, or the start-up image would be
            // lost.
            CopyStartingBackground();
            // A NewValue that is not a bool counts as disabled.
            bool enable = e.NewValue is bool && (bool)e.NewValue;
            // When no disabled image can be found, the active image is shown instead, e.g. a
            // disabled key that is empty gives null and falls through to the active image or its
            // key.
            if (!enable)
                CurrentBackground = LoadImageRes(DisabledBackground, DisabledBackgroundResKey) ?? LoadImageRes(ActiveBackground, ActiveBackgroundResKey);
            else
                CurrentBackground = LoadImageRes(ActiveBackground, ActiveBackgroundResKey);
        }

        protected override void OnIsPressedChanged(DependencyPropertyChangedEventArgs e)
        {
            // Same order as OnEnabledChanged: the start-up image is saved before the press swap
            // replaces it.
            CopyStartingBackground();
            base.OnIsPressedChanged(e);
            // Pressing shows the pressed image; releasing always goes back to the active image,
            // even when the button is disabled.
            if ((bool)e.NewValue)
                CurrentBackground = LoadImageRes(PressedBackground, PressedBackgroundResKey);
            else
                CurrentBackground = LoadImageRes(ActiveBackground, ActiveBackgroundResKey);
        }

        protected override void OnTouchDown(TouchEventArgs e)
        {
            // Handled so the touch is not promoted to mouse events; IsPressed drives the image swap.
            e.Handled = true;
            base.OnTouchDown(e);
            // Setting IsPressed raises OnIsPressedChanged, which swaps in the pressed image.
            IsPressed = true;
        }

        protected override void OnTouchUp(TouchEventArgs e)
        {
            base.OnTouchUp(e);
            // Read before clearing, so a click fires only when the touch was still pressed; a
            // touch that left the button had IsPressed cleared by OnTouchLeave and does not click.
            bool wasPressed = IsPressed;
            IsPressed = false;
            if (wasPressed)
                OnClick();
        }

        protected override void OnTouchLeave(TouchEventArgs e)
        {
            base.OnTouchLeave(e);
            // Leaving clears the press without a click, and the press swap restores the active
            // image.
            IsPressed = false;
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // Returns a CustomButtonAutomationPeer built on this button in place of the peer
            // Button would create.
            return new CustomButtonAutomationPeer(this);
        }
    }
}
