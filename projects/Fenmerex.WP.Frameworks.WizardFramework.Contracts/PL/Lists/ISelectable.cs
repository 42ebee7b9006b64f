using System.ComponentModel;

namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Lists
{
    /// <summary>
    /// An item the user can tick in a list.
    /// </summary>
    public interface ISelectable : INotifyPropertyChanged
    {
        bool Selected { get; set; }
    }
}
