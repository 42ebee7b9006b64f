#if NET
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.BL
#else
namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.BL
#endif
{
    public interface IPageDataModel
    {
    }
}
