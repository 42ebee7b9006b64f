using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Fenmerex.WP.Common.Controls.RadioListBox
{
    /// <summary>
    /// A single-selection list box whose items are shown as radio buttons: checking a button selects its item.
    /// The wizard pages bind it by name (Caliburn.Micro binds ItemsSource and SelectedItem of a selector).
    /// </summary>
    public class RadioListBox : ListBox
    {
        public RadioListBox()
        {
            SelectionMode = SelectionMode.Single;

            var radio = new FrameworkElementFactory(typeof(RadioButton));
            radio.SetValue(FrameworkElement.MarginProperty, new Thickness(2));
            radio.SetBinding(ContentControl.ContentProperty, new Binding("Content") { RelativeSource = RelativeSource.TemplatedParent });
            radio.SetBinding(ContentControl.ContentTemplateProperty, new Binding("ContentTemplate") { RelativeSource = RelativeSource.TemplatedParent });
            radio.SetBinding(ToggleButtonIsCheckedProperty, new Binding("IsSelected") { RelativeSource = RelativeSource.TemplatedParent, Mode = BindingMode.TwoWay });

            var style = new Style(typeof(ListBoxItem));
            style.Setters.Add(new Setter(TemplateProperty, new ControlTemplate(typeof(ListBoxItem)) { VisualTree = radio }));
            ItemContainerStyle = style;
        }

        private static readonly DependencyProperty ToggleButtonIsCheckedProperty = System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty;
    }
}
