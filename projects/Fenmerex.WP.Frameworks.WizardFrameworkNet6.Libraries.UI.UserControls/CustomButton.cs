using System.Windows.Controls;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.UserControls
{
    /// <summary>
    /// The main window's action buttons (DoAction, Exit), bound by Caliburn by name; Caption is the text shown
    /// (147's MainWindowView relabels Exit on a culture change).
    /// </summary>
    public class CustomButton : Button
    {
        public string Caption
        {
            get => Content as string;
            set => Content = value;
        }
    }
}
