using System.Windows;
using System.Windows.Controls;

namespace Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Libraries.UI.SimpleControlExtensions
{
    /// <summary>
    /// Control that displays text, with wrapping and alignment exposed as dependency properties.
    /// </summary>
    public class XTextBlock : Control
    {
        public static DependencyProperty TextProperty;
        public static DependencyProperty TextWrappingProperty;
        public static DependencyProperty TextAlignmentProperty;

        /// <summary>
        /// Registration happens in the static constructor, so the properties exist before any
        /// instance is created.
        /// </summary>
        static XTextBlock()
        {
            // Lookup our default style
            DefaultStyleKeyProperty.OverrideMetadata(typeof(XTextBlock), new FrameworkPropertyMetadata(typeof(XTextBlock)));

            // Create the Dependency Properties
            TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(XTextBlock));
            // No default values are given, so TextAlignment starts at its enum default and Text at
            // null.
            TextAlignmentProperty = DependencyProperty.Register("TextAlignment", typeof(TextAlignment), typeof(XTextBlock));
            TextWrappingProperty = DependencyProperty.Register("TextWrapping", typeof(TextWrapping), typeof(XTextBlock));
        }

        #region Properties
        /// <summary>
        /// String Text to be displayed via the control.
        /// </summary>
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// TextWrapping property of the control. Determines if/how the text wraps (Multi-line and wrapping properties must be set to be effective)
        /// </summary>
        public TextWrapping TextWrapping
        {
            get => (TextWrapping)GetValue(TextWrappingProperty);
            set => SetValue(TextWrappingProperty, value);
        }

        /// <summary>
        /// TextAlignment of the Text property in the control. (Defines alignment of Text within the control). (left/right/center/etc...)
        /// </summary>
        public TextAlignment TextAlignment
        {
            get => (TextAlignment)GetValue(TextAlignmentProperty);
            set => SetValue(TextAlignmentProperty, value);
        }
        #endregion
    }
}
