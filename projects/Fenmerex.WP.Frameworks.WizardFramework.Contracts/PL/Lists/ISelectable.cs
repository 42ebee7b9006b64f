using System.ComponentModel;

#if NET
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Lists
#else
namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Lists
#endif
{
    /// <summary>
    /// An item the user can tick in a list.
    /// </summary>
    public interface ISelectable : INotifyPropertyChanged
    {
        bool Selected { get; set; }
    }
}
