#if NET
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages
#else
namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages
#endif
{
    /// <summary>
    /// Turns the DigiPrint button on or off.
    /// </summary>
    public interface IDigiPrintEnableMessage
    {
        bool DigiPrintEnable { get; }
    }
}
