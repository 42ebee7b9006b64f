using System.Windows;

namespace Fenmerex.WP.Common.Controls.MKIIIButtonLibNet6.Models
{
    /// <summary>
    /// Button that allows for a selected state
    /// </summary>
    public class SelectableButton : CustomMenuButton
    {
        /// <summary>
        /// WPF Dependency Property to for binding
        /// </summary>
        public static readonly DependencyProperty SelectedProperty =
            DependencyProperty.Register("Selected", typeof(bool), typeof(SelectableButton), new PropertyMetadata(false));

        /// <summary>
        /// Property indicating if the button has been selected or not
        /// </summary>
        public bool Selected
        {
            // Adds a bindable Selected flag that defaults to false. Nothing in this class reacts
            // to it, so any visual change depends on code or styles outside it.
            get => (bool)GetValue(SelectedProperty);
            set => SetValue(SelectedProperty, value);
        }

        /// <summary>
        /// Constructor for a selectable button
        /// </summary>
        public SelectableButton()
            : base()
        {
            
        }
    }
}
