/*
 * Lists the three user kinds; by default numbering RootAdmin is 0, Admin 1 and Standard 2.
 */
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.BL.UserManagement.Enums
{
    public enum UserType
    {
        RootAdmin, Admin, Standard
    }
}
