namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages
{
    /// <summary>
    /// Discovery smart card reader message.
    /// </summary>
    public sealed class SmartCardReaderSearchMessage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SmartCardReaderSearchMessage"/> class.
        /// </summary>
        /// <param name="started">if set to <c>true</c> [started].</param>
        public SmartCardReaderSearchMessage(bool started)
        {
            // Started is fixed at construction, so one message reports either the start of a
            // reader search (true) or its end (false). Receivers need both to know when the search
            // is over.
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
