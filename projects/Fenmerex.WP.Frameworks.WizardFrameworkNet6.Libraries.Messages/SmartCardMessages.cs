/*
 * Defines four smart-card messages: two empty ones that signal by type alone, and two that each
 * carry a Started flag fixed at construction.
 */
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages
{
    public sealed class NoSmartCardReaderPresentMessage { }

    public sealed class SmartCardNoDataMessage { }

    public sealed class SmartCardReaderSearchMessage
    {
        public SmartCardReaderSearchMessage(bool started)
        {
            Started = started;
        }

        /// <summary>
        /// Set only through the constructor, so a receiver cannot alter the flag after the message
        /// is created.
        /// </summary>
        public bool Started { get; private set; }
    }

    public sealed class SmartCardSavingDataMessage
    {
        public SmartCardSavingDataMessage(bool started)
        {
            Started = started;
        }

        public bool Started { get; private set; }
    }
}
