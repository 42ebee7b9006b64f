namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages
{
    /// <summary>
    /// Turns the DigiPrint button on or off.
    /// </summary>
    public interface IDigiPrintEnableMessage
    {
        bool DigiPrintEnable { get; }
    }
}
