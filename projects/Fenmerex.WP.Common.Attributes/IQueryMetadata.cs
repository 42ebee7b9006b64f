using System;

namespace Fenmerex.WP.Common.Attributes
{
    /// <summary>
    /// Metadata view of the menu modules (exports of <see cref="EmptyBase"/>) a main menu lists:
    /// the wizard a module starts. Written from its users (the Programmer and TachographSwap
    /// MainMenuViewModel); no part declares it.
    /// </summary>
    public interface IQueryMetadata
    {
        Type WizardType { get; }
    }
}
