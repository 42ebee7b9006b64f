/*
 * Declares a single parameterless action that a caller can trigger.
 */
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.BL
{
    public interface IPerformAction
    {
        void DoAction();
    }
}
