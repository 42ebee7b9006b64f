/*
 * Declares a user store that works as an appendable and updatable list of users, adding login
 * checks, name uniqueness checks, password generation, admin list updates and deletion.
 */
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Lists;
using System.Collections.Generic;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.BL.UserManagement
{
    public interface IUserManagement : IAppendableDataList<IUser>, IUpdatableDataList<IUser>
    {
        int PasswordRetryCount { get; }

        string GenerateSecretPassword(IUser user);

        IUser ValidateLoginDetails(string userName, string password);

        bool IsUserNameUnique(IUser user);

        void UpdatedAdminList(IEnumerable<IUser> updatedList);

        void AddDefaultAdmin(string username, string password);

        void DeleteUser(IUser user);
    }
}
