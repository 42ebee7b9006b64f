/*
 * Declares a page data model that receives the chosen option as a string.
 */
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.BL
{
    public interface ISimpleOptions : IPageDataModel
    {
        void SelectedOption(string option);
    }
}
