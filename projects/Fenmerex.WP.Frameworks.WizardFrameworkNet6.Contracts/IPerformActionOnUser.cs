/*
 * Extends the parameterless action contract with the read-only name of a user.
 */
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.BL
{
    public interface IPerformActionOnUser : IPerformAction
    {
        string UserName { get; }
    }
}
