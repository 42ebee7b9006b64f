namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages
{
    /// <summary>
    /// Writing smart card data message.
    /// </summary>
    public sealed class SmartCardSavingDataMessage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SmartCardSavingDataMessage"/> class.
        /// </summary>
        /// <param name="started">if set to <c>true</c> [started].</param>
        public SmartCardSavingDataMessage(bool started)
        {
            // Started is fixed at construction, so the start of a card write (true) and its end
            // (false) are sent as two separate messages, and a receiver must handle both.
            this.Started = started;
        }

        /// <summary>
        /// Gets a value indicating whether started.
        /// </summary>
        /// <value>
        /// <c>true</c> if started; otherwise, <c>false</c>.
        /// </value>
        public bool Started { get; private set; }
    }
}
