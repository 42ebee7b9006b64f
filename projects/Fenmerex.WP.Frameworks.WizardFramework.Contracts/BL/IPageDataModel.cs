namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.BL
{
    public interface IPageDataModel
    {
    }
}
