namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.BL
{
    public interface IPageDataModel
    {
    }
}
