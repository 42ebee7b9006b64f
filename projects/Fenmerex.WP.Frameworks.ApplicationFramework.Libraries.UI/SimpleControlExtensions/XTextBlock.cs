namespace Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.UI.SimpleControlExtensions
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Markup;

    /// <summary>
    /// This is used to wrap the TextBlock with support for multi bindings. Multi bindings would allow us to 
    /// bind to two or more source bindings. For example you could bind to text of more than one source item.
    /// Then use the <code>MultiBinding</code> StringFormat =
    /// "The file size is {0}MB and was created on {1}".
    /// </summary>
    public class XTextBlock : Control
    {
        public static DependencyProperty TextProperty;
        public static DependencyProperty TextWrappingProperty;
        public static DependencyProperty TextAlignmentProperty;

        static XTextBlock()
        {
            // Without this override the control would keep the Control default style key, so the
            // theme template keyed on XTextBlock would never be applied and nothing would render.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(XTextBlock), new FrameworkPropertyMetadata(typeof(XTextBlock)));

            // Registered with no metadata, so Text defaults to null, TextAlignment to Left and
            // TextWrapping to NoWrap, the enum zero values.
            TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(XTextBlock));
            TextAlignmentProperty = DependencyProperty.Register("TextAlignment", typeof(TextAlignment), typeof(XTextBlock));
            TextWrappingProperty = DependencyProperty.Register("TextWrapping", typeof(TextWrapping), typeof(XTextBlock));
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public TextWrapping TextWrapping
        {
            get => (TextWrapping)GetValue(TextWrappingProperty);
            set => SetValue(TextWrappingProperty, value);
        }

        public TextAlignment TextAlignment
        {
            get => (TextAlignment)GetValue(TextAlignmentProperty);
            set => SetValue(TextAlignmentProperty, value);
        }
    }
}
