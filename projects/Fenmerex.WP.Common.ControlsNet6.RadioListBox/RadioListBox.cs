using System.Windows.Controls;

namespace Fenmerex.WP.Common.ControlsNet6.RadioListBox
{
    /// <summary>
    /// A list box whose items act as one group of radio buttons: one item is selected at a time. Caliburn
    /// binds the page's Options to ItemsSource and its selected option to SelectedItem by the name "Options".
    /// </summary>
    public class RadioListBox : ListBox
    {
        public RadioListBox()
        {
            SelectionMode = SelectionMode.Single;
        }
    }
}
