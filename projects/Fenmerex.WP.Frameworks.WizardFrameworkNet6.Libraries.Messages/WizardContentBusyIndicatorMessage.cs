/*
 * Defines a busy-indicator message with a busy flag, an optional text and a whole-window flag,
 * plus an update message that carries replacement text only.
 */
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages
{
    public sealed class WizardContentBusyIndicatorMessage
    {
        public WizardContentBusyIndicatorMessage(bool isBusy, string? message = null, bool isWholeWindowBusy = false)
        {
            IsBusy = isBusy;
            Message = message;
            IsWholeWindowBusy = isWholeWindowBusy;
        }

        public bool IsBusy { get; private set; }
        public string? Message { get; private set; }
        public bool IsWholeWindowBusy { get; private set; }
        /// <summary>
        /// The only member that stays settable after construction; it is not a constructor
        /// parameter and starts at 0.
        /// </summary>
        public int ActiveItemZIndex { get; set; }

    }

    public class WizardContentBusyIndicatorUpdateMessage
    {
        public WizardContentBusyIndicatorUpdateMessage(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }

    }
}
