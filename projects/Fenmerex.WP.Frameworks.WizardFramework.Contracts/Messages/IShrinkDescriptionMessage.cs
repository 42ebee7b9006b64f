namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages
{
    /// <summary>
    /// Asks the shell to show the page description in a smaller font.
    /// </summary>
    public interface IShrinkDescriptionMessage
    {
        double FontSize { get; }
    }
}
