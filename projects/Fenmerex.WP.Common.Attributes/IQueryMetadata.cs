using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Enums;

namespace Fenmerex.WP.Common.Attributes
{
    /// <summary>
    /// Metadata view of the menu modules (exports of <see cref="EmptyBase"/>) a main menu lists:
    /// the wizard group a module starts (its users launch it by WizardGroup). Written from its users (the Programmer and TachographSwap
    /// MainMenuViewModel); no part declares it.
    /// </summary>
    public interface IQueryMetadata
    {
        WizardGroup WizardType { get; }
    }
}
