namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages
{
    /// <summary>
    /// Turns the DigiPrint button on or off.
    /// </summary>
    public interface IDigiPrintEnableMessage
    {
        bool DigiPrintEnable { get; }
    }
}
