using Fenmerex.WP.Common.Controls.MKIIIButtonLibNet6.Interfaces;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using Fenmerex.WP.ThemesNet6;

namespace Fenmerex.WP.Common.Controls.MKIIIButtonLibNet6.Models
{
    /// <summary>
    /// Button whose CurrentBackground changes between the pressed, active and disabled images when
    /// it is pressed or its enabled state changes. With DynamicImageLoadingEnabled, each image can
    /// instead be looked up by resource key the first time it is needed.
    /// </summary>
    public class CustomMaterialMenuButton : Button, ICustomButton
    {
        public static DependencyProperty ImageResDictProperty = DependencyProperty.Register("ImageResDict", typeof(string), typeof(CustomMaterialMenuButton));
        
        /// <summary>
        /// Defaults to false. While false the ResKey properties are ignored and only images set
        /// directly on the image properties are shown.
        /// </summary>
        public static DependencyProperty DynamicImageLoadingEnabledProperty = DependencyProperty.Register("DynamicImageLoadingEnabled", typeof(bool), typeof(CustomMaterialMenuButton));
        /// <summary>
        /// No default is registered, so this starts as Pressed (enum value 0). With dynamic loading
        /// on, the first press or enable change therefore copies CurrentBackground into
        /// PressedBackground unless that is already set.
        /// </summary>
        public static DependencyProperty StartingBackgroundStateProperty = DependencyProperty.Register("StartingBackgroundState", typeof(CustomButtonStartingState), typeof(CustomMaterialMenuButton));
        
        public static DependencyProperty CurrentBackgroundProperty = DependencyProperty.Register("CurrentBackground", typeof(ImageSource), typeof(CustomMaterialMenuButton));

        public static DependencyProperty PressedBackgroundResKeyProperty = DependencyProperty.Register("PressedBackgroundResKey", typeof(string), typeof(CustomMaterialMenuButton));
        public static DependencyProperty PressedBackgroundProperty = DependencyProperty.Register("PressedBackground", typeof(ImageSource), typeof(CustomMaterialMenuButton));

        public static DependencyProperty ActiveBackgroundResKeyProperty = DependencyProperty.Register("ActiveBackgroundResKey", typeof(string), typeof(CustomMaterialMenuButton));
        public static DependencyProperty ActiveBackgroundProperty = DependencyProperty.Register("ActiveBackground", typeof(ImageSource), typeof(CustomMaterialMenuButton));

        public static DependencyProperty DisabledBackgroundResKeyProperty = DependencyProperty.Register("DisabledBackgroundResKey", typeof(string), typeof(CustomMaterialMenuButton));
        public static DependencyProperty DisabledBackgroundProperty = DependencyProperty.Register("DisabledBackground", typeof(ImageSource), typeof(CustomMaterialMenuButton));

        public static DependencyProperty AssociatedTextProperty = DependencyProperty.Register("AssociatedText", typeof(string), typeof(CustomMaterialMenuButton));
        public static DependencyProperty AssociatedIdentifierProperty = DependencyProperty.Register("AssociatedIdentifier", typeof(long), typeof(CustomMaterialMenuButton));

        public static DependencyProperty AssociatedTextPaddingProperty = DependencyProperty.Register("AssociatedTextPadding", typeof(Thickness), typeof(CustomMaterialMenuButton));
        
        public static DependencyProperty SmallFontScaleThresholdProperty = DependencyProperty.Register("SmallFontScaleThreshold", typeof(double), typeof(CustomMaterialMenuButton));

        public string UpResourceKey { get; set; }
        public string DownResourceKey { get; set; }
        public string InactiveResourceKey { get; set; }

        /// <summary>
        /// If the starting state is not Stored then the program will copy the contents of the CurrentBackground into the
        /// property of corresponding state. After the copy is done, the control will
        /// load the necessary images
        /// </summary>
        public string ImageResDict
        {
            get => (string)GetValue(ImageResDictProperty);
            set => SetValue(ImageResDictProperty, value);
        }
        public bool DynamicImageLoadingEnabled
        {
            get => (bool)GetValue(DynamicImageLoadingEnabledProperty);
            set => SetValue(DynamicImageLoadingEnabledProperty, value);
        }
        public CustomButtonStartingState StartingBackgroundState
        {
            get => (CustomButtonStartingState)GetValue(StartingBackgroundStateProperty);
            set => SetValue(StartingBackgroundStateProperty, value);
        }

        public string PressedBackgroundResKey
        {
            get => (string)GetValue(PressedBackgroundResKeyProperty);
            set => SetValue(PressedBackgroundResKeyProperty, value);
        }
        public string ActiveBackgroundResKey
        {
            get => (string)GetValue(ActiveBackgroundResKeyProperty);
            set => SetValue(ActiveBackgroundResKeyProperty, value);
        }
        public string DisabledBackgroundResKey
        {
            get => (string)GetValue(DisabledBackgroundResKeyProperty);
            set => SetValue(DisabledBackgroundResKeyProperty, value);
        }

        public CustomMaterialMenuButton()
        {
            IsEnabledChanged += OnEnabledChanged;
            // Flicks, press-and-hold and tap feedback are turned off so touch reaches the touch
            // handlers below without the platform's stylus gesture handling.
            SetValue(Stylus.IsFlicksEnabledProperty, false);
            SetValue(Stylus.IsPressAndHoldEnabledProperty, false);
            SetValue(Stylus.IsTapFeedbackEnabledProperty, false);
        }

        // copies the contents of the default background to the corrsponding background depending on the state
        private void CopyStartingBackground()
        {
            // This runs once, because the state is set to Stored at the end and later calls do
            // nothing. An image already set for the target state is kept; only a null one takes
            // CurrentBackground.
            if(DynamicImageLoadingEnabled && StartingBackgroundState != CustomButtonStartingState.Stored)
            {
                switch (StartingBackgroundState)
                {
                    case CustomButtonStartingState.Pressed:
                        PressedBackground = PressedBackground == null ? CurrentBackground : PressedBackground;
                        break;
                    case CustomButtonStartingState.Active:
                        ActiveBackground = ActiveBackground == null ? CurrentBackground : ActiveBackground;
                        break;
                    case CustomButtonStartingState.Disabled:
                        DisabledBackground = DisabledBackground == null ? CurrentBackground : DisabledBackground;
                        break;
                }

                StartingBackgroundState = CustomButtonStartingState.Stored;
            }
        }
        // loads the image resources only when they are required to reduce initialization time
        // e.g. Active image will not be loaded if the enabled property is false
        private ImageSource LoadImageRes(ImageSource targetImgSrc, string resKey)
        {
            // With dynamic loading off, the stored image is returned as is, even when null. With
            // it on, a null or empty key yields the image set directly, if any. Otherwise
            // the resource is looked up while the stored image is null, and the result is not
            // written back, so each state change repeats the lookup.
            if(DynamicImageLoadingEnabled)
            {
                if (string.IsNullOrEmpty(resKey))
                    return targetImgSrc;
                return targetImgSrc == null ? SharedResources.TryFindSvgImgSrcResource(resKey, ImageResDict, "Fenmerex.WP.ThemesNet6") : targetImgSrc;
            }
            else
                return targetImgSrc;
        }

        private void OnEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Copy first so that a starting image held in CurrentBackground is saved before it is
            // overwritten below.
            CopyStartingBackground();
            // A new value that is not a bool is treated as disabled.
            bool en = e.NewValue is bool ? (bool)e.NewValue : false;
            // When disabled, the active image is used if neither a disabled image nor a disabled
            // key resolves. When enabled, there is no fallback.
            if (en == false)
            {
                // try loading image from disabled state if point is null go to the next image and try loading it
                CurrentBackground = LoadImageRes(DisabledBackground, DisabledBackgroundResKey) ??
                                    LoadImageRes(ActiveBackground, ActiveBackgroundResKey);
            }
            // if the background is being transitioned from the disabled state to the active state, it will use
            // the active state image.
            else
                CurrentBackground = LoadImageRes(ActiveBackground, ActiveBackgroundResKey);
        }

        public ImageSource CurrentBackground
        {
            get => (ImageSource)GetValue(CurrentBackgroundProperty);
            set => SetValue(CurrentBackgroundProperty, value);
        }
        public ImageSource PressedBackground
        {
            get => (ImageSource)GetValue(PressedBackgroundProperty);
            set => SetValue(PressedBackgroundProperty, value);
        }
        public ImageSource ActiveBackground
        {
            get => (ImageSource)GetValue(ActiveBackgroundProperty);
            set => SetValue(ActiveBackgroundProperty, value);
        }
        public ImageSource DisabledBackground
        {
            get => (ImageSource)GetValue(DisabledBackgroundProperty);
            set => SetValue(DisabledBackgroundProperty, value);
        }
        public string AssociatedText
        {
            get => (string)GetValue(AssociatedTextProperty);
            set => SetValue(AssociatedTextProperty, value);
        }
        public Thickness AssociatedTextPadding
        {
            get => (Thickness)GetValue(AssociatedTextPaddingProperty);
            set => SetValue(AssociatedTextPaddingProperty, value);
        }
        public long AssociatedIdentifier
        {
            get => (long)GetValue(AssociatedIdentifierProperty);
            set => SetValue(AssociatedIdentifierProperty, value);
        }

        public double SmallFontScaleThreshold
        {
            get => (double)GetValue(SmallFontScaleThresholdProperty);
            set => SetValue(SmallFontScaleThresholdProperty, value);
        }

        static CustomMaterialMenuButton()
        {
            // Points the control at the default style keyed by its own type, so its template comes
            // from the theme rather than from Button's.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CustomMaterialMenuButton), new FrameworkPropertyMetadata(typeof(CustomMaterialMenuButton)));
        }
        /// <summary>
        /// A button that starts disabled shows the DisabledBackground property directly; no
        /// resource key lookup happens here.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // makes sure the background switches to the disabled state, not the default active state
            CopyStartingBackground();
            if (!((bool)GetValue(IsEnabledProperty)))
                CurrentBackground = DisabledBackground;
            base.OnApplyTemplate();
        }

        protected override void OnIsPressedChanged(DependencyPropertyChangedEventArgs e)
        {
            // This must precede the CurrentBackground assignment below, for the same reason as in
            // OnEnabledChanged.
            CopyStartingBackground();
            base.OnIsPressedChanged(e);
            var newVal = e.NewValue;
            // button has two possible states, pressed or released
            if ((bool)newVal)
            {
                // If neither a pressed image nor a pressed key resolves, CurrentBackground is null
                // while pressed.
                CurrentBackground = LoadImageRes(PressedBackground, PressedBackgroundResKey);
            }
            else
            {
                CurrentBackground = LoadImageRes(ActiveBackground, ActiveBackgroundResKey);
            }
        }
        protected override void OnTouchDown(TouchEventArgs e)
        {
            // Marking the touch handled stops WPF from promoting it to mouse input. IsPressed is
            // set here so the pressed image appears on touch down.
            e.Handled = true;
            base.OnTouchDown(e);
            base.OnTouchMove(e);
            this.IsPressed = true;
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new CustomMaterialButtonAutomationPeer(this);
        }

        /// <summary>
        /// Touch up and touch leave both clear IsPressed, which brings back the active image
        /// through OnIsPressedChanged; touch up on a pressed button also raises Click.
        /// </summary>
        protected override void OnTouchUp(TouchEventArgs e)
        {
            base.OnTouchUp(e);
            bool wasPressed = this.IsPressed;
            this.IsPressed = false;
            if (wasPressed)
                OnClick();
        }

        protected override void OnTouchLeave(TouchEventArgs e)
        {
            base.OnTouchLeave(e);
            this.IsPressed = false;
        }
    }
}
