using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

#if NET
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.UserControls
#else
namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.UserControls
#endif
{
    /// <summary>
    /// A text box for a whole number (the print dialog's copy counter): it takes digits only, Up/Down step
    /// Value by one, and Value follows the text.
    /// </summary>
    public class NumericUpDownTextBox : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value), typeof(int), typeof(NumericUpDownTextBox),
            new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((NumericUpDownTextBox)d).Text = ((int)e.NewValue).ToString(CultureInfo.CurrentCulture)));

        public int Value
        {
            get { return (int)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            e.Handled = !char.IsDigit(e.Text, 0);
            base.OnPreviewTextInput(e);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Up) { Value++; e.Handled = true; }
            else if (e.Key == Key.Down && Value > 0) { Value--; e.Handled = true; }
            base.OnPreviewKeyDown(e);
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (int.TryParse(Text, NumberStyles.None, CultureInfo.CurrentCulture, out var value) && value != Value) Value = value;
        }
    }
}
