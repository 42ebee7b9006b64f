namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages
{
    /// <summary>
    /// Reports the status of the wizard.
    /// </summary>
    public sealed class WizardStatusMessage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WizardStatusMessage"/> class.
        /// </summary>
        /// <param name="active">if set to <c>true</c> [active].</param>
        public WizardStatusMessage(bool active)
        {
            // The flag is fixed at construction, so a change in wizard activity is sent as a new
            // message, with true while the wizard is active and false otherwise.
            this.WizardActive = active;
        }

        /// <summary>
        /// Gets a value indicating whether [wizard active].
        /// </summary>
        /// <value>
        /// <c>true</c> if [wizard active]; otherwise, <c>false</c>.
        /// </value>
        public bool WizardActive { get; private set; }
    }
}
