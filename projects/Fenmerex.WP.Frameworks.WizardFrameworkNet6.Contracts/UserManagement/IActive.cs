/*
 * Declares an identifiable item with an active flag that can be both read and set.
 */
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Lists;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.BL.UserManagement
{
    public interface IActive : IIdentifiable
    {
        bool IsActive { get; set; }
    }
}
