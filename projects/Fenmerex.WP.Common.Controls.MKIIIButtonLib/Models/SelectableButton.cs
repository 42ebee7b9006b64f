using System.Windows;

namespace Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models
{
    /// <summary>
    /// Menu button with a bindable Selected flag (false by default).
    /// </summary>
    public class SelectableButton : CustomMenuButton
    {
        public static readonly DependencyProperty SelectedProperty =
            DependencyProperty.Register("Selected", typeof(bool), typeof(SelectableButton), new PropertyMetadata(false));

        public bool Selected
        {
            get { return (bool)GetValue(SelectedProperty); }
            set { SetValue(SelectedProperty, value); }
        }
    }
}
