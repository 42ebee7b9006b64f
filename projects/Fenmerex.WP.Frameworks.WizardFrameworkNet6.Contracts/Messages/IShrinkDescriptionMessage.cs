namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages
{
    /// <summary>
    /// Asks the shell to show the page description in a smaller font.
    /// </summary>
    public interface IShrinkDescriptionMessage
    {
        double FontSize { get; }
    }
}
