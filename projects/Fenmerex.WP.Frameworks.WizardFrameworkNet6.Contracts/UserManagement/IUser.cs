/*
 * Describes a user account as an identifiable item with an active flag, carrying its kind, name
 * and password, all settable.
 */
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.BL.UserManagement.Enums;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Lists;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.BL.UserManagement
{
    public interface IUser : IActive
    {
        UserType UserType { get; set; }
        string UserName { get; set; }

        string Password { get; set; }
    }
}
