namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages
{
    /// <summary>
    /// Tool connected status message.
    /// </summary>
    public sealed class ToolConnectedMessage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolConnectedMessage"/> class.
        /// </summary>
        /// <param name="isConnected">if set to <c>true</c> [is connected].</param>
        public ToolConnectedMessage(bool isConnected)
        {
            // The state is fixed at construction, so each change in tool connection needs a new
            // message, and false reports a disconnection rather than an unknown state.
            this.IsConnected = isConnected;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is connected.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is connected; otherwise, <c>false</c>.
        /// </value>
        public bool IsConnected { get; private set; }
    }
}
