using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Fenmerex.WP.Common.Controls.MKIIIButtonLibNet6.Interfaces;
using System.Windows.Controls;
using System.Windows.Media;
using Fenmerex.WP.ThemesNet6;
using System.Windows.Input;
using System.Windows.Automation;
using System.Windows.Automation.Peers;


namespace Fenmerex.WP.Common.Controls.MKIIIButtonLibNet6.Models
{
    /// <summary>
    /// A button that switches CurrentBackground between pressed, active and disabled images,
    /// optionally loading them by resource key, and reports AssociatedText to automation.
    /// </summary>
    public class CustomMenuButton : Button, ICustomButton
    {
        /// <summary>
        /// Image Resource Dictionary property.
        /// This does not have to be set, unless the user wants to swap
        /// their resources on the fly.
        /// </summary>
        public static readonly DependencyProperty ImageResDictProperty = DependencyProperty.Register("ImageResDict", typeof(string), typeof(CustomMenuButton));

        /// <summary>
        /// Property to designate whether images should be loaded every single time, or just a single time (i.e. during the style initialization constructor)
        /// </summary>
        public static readonly DependencyProperty DynamicImageLoadingEnabledProperty = DependencyProperty.Register("DynamicImageLoadingEnabled", typeof(bool), typeof(CustomMenuButton));

        /// <summary>
        /// Property to designate what state the button is in at startup - pressed, active, or disabled.
        /// </summary>
        public static readonly DependencyProperty StartingBackgroundStateProperty = DependencyProperty.Register("StartingBackgroundState", typeof(CustomButtonStartingState), typeof(CustomMenuButton));

        /// <summary>
        /// Current background image source for the button. Used to host the background image that is considered "active" for the button.
        /// </summary>
        public static readonly DependencyProperty CurrentBackgroundProperty = DependencyProperty.Register("CurrentBackground", typeof(ImageSource), typeof(CustomMenuButton));

        /// <summary>
        /// Resource Key for the pressed state background
        /// </summary>
        public static readonly DependencyProperty PressedBackgroundResKeyProperty = DependencyProperty.Register("PressedBackgroundResKey", typeof(string), typeof(CustomMenuButton));
        /// <summary>
        /// Background image source for the button, indicating a pressed state - also holds clicked/down state for full-blown transparent button controls;
        /// </summary>
        public static readonly DependencyProperty PressedBackgroundProperty = DependencyProperty.Register("PressedBackground", typeof(ImageSource), typeof(CustomMenuButton));

        /// <summary>
        /// Resource Key for the active background image source.
        /// </summary>
        public static readonly DependencyProperty ActiveBackgroundResKeyProperty = DependencyProperty.Register("ActiveBackgroundResKey", typeof(string), typeof(CustomMenuButton));

        /// <summary>
        /// Background image source for the button, indicating the active state of the button.
        /// </summary>
        public static readonly DependencyProperty ActiveBackgroundProperty = DependencyProperty.Register("ActiveBackground", typeof(ImageSource), typeof(CustomMenuButton));

        /// <summary>
        /// Resource Key for the disabled background image source.
        /// </summary>
        public static readonly DependencyProperty DisabledBackgroundResKeyProperty = DependencyProperty.Register("DisabledBackgroundResKey", typeof(string), typeof(CustomMenuButton));

        /// <summary>
        /// Background image source for the button, indicating a disabled state.
        /// </summary>
        public static readonly DependencyProperty DisabledBackgroundProperty = DependencyProperty.Register("DisabledBackground", typeof(ImageSource), typeof(CustomMenuButton));

        /// <summary>
        /// Key used to identify the hover image resource
        /// </summary>
        public string UpResourceKey
        {
            get;
            set;
        }

        /// <summary>
        /// Key used to identify the pressed image resource
        /// </summary>
        public string DownResourceKey
        {
            get;
            set;
        }

        /// <summary>
        /// Key used to identify the inactive image resource
        /// </summary>
        public string InactiveResourceKey
        {
            get;
            set;
        }

        /// <summary>
        /// Image Resource Dictionary property.
        /// This does not have to be set, unless the user wants to swap
        /// their resources on the fly.
        /// </summary>
        public string ImageResDict
        {
            get { return (string)GetValue(ImageResDictProperty); }
            set { SetValue(ImageResDictProperty, value); }
        }

        /// <summary>
        /// Direct setter/getter for the DynamicImageLoadingEnabledProperty property, determining if we can dynamically load resources
        /// or if we have to rely on predetermined dictionaries from the style constructor.
        /// </summary>
        public bool DynamicImageLoadingEnabled
        {
            get { return (bool)GetValue(DynamicImageLoadingEnabledProperty); }
            set { SetValue(DynamicImageLoadingEnabledProperty, value); }
        }

        /// <summary>
        /// Direct setter/getter for the StartingBackgroundStateProperty property, indicating the starting state of the button.
        /// </summary>
        public CustomButtonStartingState StartingBackgroundState
        {
            get { return (CustomButtonStartingState)GetValue(StartingBackgroundStateProperty); }
            set { SetValue(StartingBackgroundStateProperty, value); }
        }

        /// <summary>
        /// Resource key for the pressed state
        /// </summary>
        public string PressedBackgroundResKey
        {
            get { return (string)GetValue(PressedBackgroundResKeyProperty); }
            set { SetValue(PressedBackgroundResKeyProperty, value); }
        }
        /// <summary>
        /// Resource key for the active state
        /// </summary>
        public string ActiveBackgroundResKey
        {
            get { return (string)GetValue(ActiveBackgroundResKeyProperty); }
            set { SetValue(ActiveBackgroundResKeyProperty, value); }
        }

        /// <summary>
        /// Resource key for the disabled state
        /// </summary>
        public string DisabledBackgroundResKey
        {
            get { return (string)GetValue(DisabledBackgroundResKeyProperty); }
            set { SetValue(DisabledBackgroundResKeyProperty, value); }
        }

        public CustomMenuButton()
            : base()
        {
            // The background is swapped here and in OnIsPressedChanged; OnApplyTemplate covers a
            // button that starts out disabled, since no change event fires for it.
            this.IsEnabledChanged += OnEnabledChanged;
            // Force disable touch feedback
            SetValue(Stylus.IsFlicksEnabledProperty, false);
            // Press-and-hold and tap feedback would otherwise draw system visuals over the
            // image-based pressed state.
            SetValue(Stylus.IsPressAndHoldEnabledProperty, false);
            SetValue(Stylus.IsTapFeedbackEnabledProperty, false);
        }

        /// <summary>
        /// Active background getter/setter
        /// </summary>
        public ImageSource CurrentBackground
        {
            get { return (ImageSource)GetValue(CurrentBackgroundProperty); }
            set { SetValue(CurrentBackgroundProperty, value); }
        }

        /// <summary>
        /// Pressed background property getter/setter.
        /// </summary>
        public ImageSource PressedBackground
        {
            get { return (ImageSource)GetValue(PressedBackgroundProperty); }
            set { SetValue(PressedBackgroundProperty, value); }
        }

        /// <summary>
        /// Active background property getter/setter.
        /// </summary>
        public ImageSource ActiveBackground
        {
            get { return (ImageSource)GetValue(ActiveBackgroundProperty); }
            set { SetValue(ActiveBackgroundProperty, value); }
        }

        /// <summary>
        /// Disabled background property getter/setter
        /// </summary>
        public ImageSource DisabledBackground
        {
            get { return (ImageSource)GetValue(DisabledBackgroundProperty); }
            set { SetValue(DisabledBackgroundProperty, value); }
        }

        /// <summary>
        /// Identifies the string that is plugged into the MenuItems
        /// </summary>
        public static readonly DependencyProperty AssociatedTextProperty = DependencyProperty.Register("AssociatedText", typeof(string), typeof(CustomMenuButton));

        /// <summary>
        /// Identifies the long value that is associated with the command button
        /// This value indicates what commands to execute when the menu button is pressed
        /// </summary>
        public static readonly DependencyProperty AssociatedIdentifierProperty = DependencyProperty.Register("AssociatedIdentifier", typeof(long), typeof(CustomMenuButton));

        /// <summary>
        /// Identifies the a Thickness that represents the padding of associated text
        /// </summary>
        public static readonly DependencyProperty AssociatedTextPaddingProperty = DependencyProperty.Register("AssociatedTextPadding", typeof(Thickness), typeof(CustomMenuButton));

        /// <summary>
        /// Scale threshold for Addressable Menu buttons. If the button's scale 
        /// is smaller than this value, then it will use a smaller displayed font size
        /// The value is normalized to assume the current screen, at the default resolution
        /// </summary>
        public static readonly DependencyProperty SmallFontScaleThresholdProperty = DependencyProperty.Register("SmallFontScaleThreshold", typeof(double), typeof(CustomMenuButton));

        /// <summary>
        /// Static
        /// </summary>
        static CustomMenuButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CustomMenuButton), new FrameworkPropertyMetadata(typeof(CustomMenuButton)));
        }

        /// <summary>
        /// Identifies the string that is plugged into the MenuItems
        /// </summary>
        public string AssociatedText
        {
            get { return (string)GetValue(AssociatedTextProperty); }
            set { SetValue(AssociatedTextProperty, value); }
        }

        /// <summary>
        /// Grabs the padding off of the real buttons
        /// to help configure our own text block padding
        /// </summary>
        public Thickness AssociatedTextPadding
        {
            get { return (Thickness)GetValue(AssociatedTextPaddingProperty); }
            set { SetValue(AssociatedTextPaddingProperty, value); }
        }

        /// <summary>
        /// Get or set the identifier associated with the command button
        /// </summary>
        public long AssociatedIdentifier
        {
            get { return (long)GetValue(AssociatedIdentifierProperty); }
            set { SetValue(AssociatedIdentifierProperty, value); }
        }

        /// <summary>
        /// Scale threshold for Addressable Menu buttons. If the button's scale 
        /// is smaller than this value, then it will use a smaller displayed font size
        /// The value is normalized to assume the current screen, at the default resolution
        /// </summary>
        public double SmallFontScaleThreshold
        {
            get { return (double)GetValue(SmallFontScaleThresholdProperty); }
            set { SetValue(SmallFontScaleThresholdProperty, value); }
        }

        #region ChildOverrides
        /// <summary>
        /// Occurs after the control has a template applied; useful for additional configurations in the event
        /// that we are not disabled at startup.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Reads the enabled flag directly so a button created disabled shows its disabled
            // image before any change event.
            CopyStartingBackground();
            if (!(bool)GetValue(UIElement.IsEnabledProperty))
                CurrentBackground = DisabledBackground;

            // Call base onapplytemplate
            base.OnApplyTemplate();
        }

        /// <summary>
        /// Copy the starting background once (if it is under dynamic loading)
        /// </summary>
        private void CopyStartingBackground()
        {
            // Runs at most once per button: after the starting image is stored, the state becomes
            // Stored and this block is skipped. Only applies under dynamic loading.
            if (DynamicImageLoadingEnabled && StartingBackgroundState != CustomButtonStartingState.Stored)
            {
                switch (StartingBackgroundState)
                {
                    case CustomButtonStartingState.Pressed:
                        // The startup image fills the matching slot only if that slot is empty, so
                        // explicitly set images win.
                        PressedBackground = PressedBackground ?? CurrentBackground;
                        break;
                    case CustomButtonStartingState.Active:
                        ActiveBackground = ActiveBackground ?? CurrentBackground;
                        break;
                    case CustomButtonStartingState.Disabled:
                        DisabledBackground = DisabledBackground ?? CurrentBackground;
                        break;
                }
                StartingBackgroundState = CustomButtonStartingState.Stored;
            }
        }

        /// <summary>
        /// Load a dynamic resource
        /// </summary>
        /// <param name="targetImgSrc">Current img src to set (or remain unchanged, if not under dynamic loading)</param>
        /// <param name="resKey">Corresponding resource key</param>
        /// <returns></returns>
        private ImageSource LoadImageRes(ImageSource targetImgSrc, string resKey)
        {
            if (DynamicImageLoadingEnabled)
            {
                // A missing key yields the directly assigned image, if any.
                if (string.IsNullOrEmpty(resKey))
                    return targetImgSrc;
                // An already assigned image is reused; the resource lookup only runs when none is
                // set, and its result is not stored back, so it repeats on every change.
                return targetImgSrc ?? SharedResources.TryFindSvgImgSrcResource(resKey, ImageResDict, "Fenmerex.WP.ThemesNet6");
            }
            else
                return targetImgSrc;
        }

        /// <summary>
        /// Load resources on demand while enabled/disabled
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">Event args</param>
        private void OnEnabledChanged(Object sender, DependencyPropertyChangedEventArgs e)
        {
            CopyStartingBackground();
            // A non-bool value counts as disabled.
            bool enable = e.NewValue is bool && (bool)e.NewValue;
            // If we're disabled, we need to grab the "disabled" image resource
            // or the background
            if (!enable)
            {
                // Falls back to the active image when no disabled image can be found, so the
                // button is not left blank.
                CurrentBackground = LoadImageRes(DisabledBackground, DisabledBackgroundResKey) ?? LoadImageRes(ActiveBackground, ActiveBackgroundResKey);
            }

            // Grab the other steerage if the key is not empty or the background itself isn't assigned.
            else
                CurrentBackground = LoadImageRes(ActiveBackground, ActiveBackgroundResKey);
        }

        /// <summary>
        /// Occurs when the pressed state changes; used to swap image streams on IsPressed.
        /// Enabled/Disabled is within its own handler, and fires asynchronously only.
        /// </summary>
        /// <param name="e">DependencyPropertyChangedEventArgs</param>
        protected override void OnIsPressedChanged(DependencyPropertyChangedEventArgs e)
        {
            // Stored before the swap so the startup image is not lost when CurrentBackground is
            // overwritten.
            CopyStartingBackground();
            base.OnIsPressedChanged(e);
            object value = e.NewValue;

            // Release always returns to the active image, even if the button was disabled
            // meanwhile.
            if ((bool)value)
            {
                CurrentBackground = LoadImageRes(PressedBackground, PressedBackgroundResKey);
            }
            else
            {
                CurrentBackground = LoadImageRes(ActiveBackground, ActiveBackgroundResKey);
            }
        }

        /// <summary>
        /// Flag handled, and subsequently set IsPressed with the touch events
        /// </summary>
        /// <param name="e"></param>
        protected override void OnTouchDown(System.Windows.Input.TouchEventArgs e)
        {
            // Marked handled so the touch is not promoted to mouse events; IsPressed is then set
            // by hand, which drives the image swap.
            e.Handled = true;
            base.OnTouchDown(e);
            base.OnTouchMove(e);
            base.IsPressed = true;
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new CustomButtonAutomationPeer(this);
        }

        /// <summary>
        /// Releasing or dragging off the button clears the pressed state so the image returns to
        /// active; releasing a pressed button also raises Click.
        /// </summary>
        protected override void OnTouchUp(System.Windows.Input.TouchEventArgs e)
        {
            base.OnTouchUp(e);
            bool wasPressed = base.IsPressed;
            base.IsPressed = false;
            if (wasPressed)
                OnClick();
        }

        protected override void OnTouchLeave(System.Windows.Input.TouchEventArgs e)
        {
            base.OnTouchLeave(e);
            base.IsPressed = false;
        }
        #endregion
    }

    /// <summary>
    /// Exposes AssociatedText to accessibility tools, with the element Name as fallback when it is
    /// empty.
    /// </summary>
    internal class CustomButtonAutomationPeer : ButtonAutomationPeer
    {
        private CustomMenuButton button;

        public CustomButtonAutomationPeer(CustomMenuButton owner) : base(owner)
        {
            button = owner;
        }

        protected override string GetHelpTextCore()
        {
            return button.AssociatedText;
        }

        protected override string GetNameCore()
        {
            // Null or empty text falls back to Name, which may itself be empty.
            string toReturn = button.AssociatedText;

            if (toReturn == null || toReturn == string.Empty)
                toReturn = button.Name;

            return toReturn;
        }

        protected override string GetAutomationIdCore()
        {
            // The automation id uses the same text as the name, so buttons sharing text share an
            // id.
            string toReturn = button.AssociatedText;

            if (toReturn == null || toReturn == string.Empty)
                toReturn = button.Name;

            return toReturn;
        }
    }
}
