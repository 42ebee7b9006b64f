namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages
{
    using System.Windows.Shell;

    /// <summary>
    /// Windows 7 Taskbar progress message.
    /// </summary>
    public sealed class TaskBarMessage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TaskBarMessage"/> class.
        /// </summary>
        /// <param name="max">The max value.</param>
        /// <param name="count">The count.</param>
        /// <param name="progressState">State of the progress.</param>
        public TaskBarMessage(
            double max,
            double count,
            TaskbarItemProgressState progressState = TaskbarItemProgressState.Normal)
        {
            // A zero max would make the division give NaN or infinity, so progress is reported as
            // none with a value of zero instead.
            if (max != 0)
            {
                // With max 10 and count 4 the value is 0.4, a fraction of one rather than a
                // percentage. Count is not clamped, so count above max gives a value over 1.
                this.Value = count / max;
                this.ProgressState = progressState;
            }
            else
            {
                // This branch ignores the requested progress state, so even an Error or Paused
                // state is shown as None when max is zero.
                this.Value = 0;
                this.ProgressState = TaskbarItemProgressState.None;
            }
        }

         /// <summary>
        /// Initializes a new instance of the <see cref="TaskBarMessage"/> class.
        /// </summary>
        /// <param name="isIndeterminate">if set to <c>true</c> [is indeterminate].</param>
        public TaskBarMessage(bool isIndeterminate)
        {
            this.Value = 0;
            // Value stays zero here because an indeterminate state shows no fraction; passing
            // false clears taskbar progress entirely.
            this.ProgressState = isIndeterminate ? TaskbarItemProgressState.Indeterminate : TaskbarItemProgressState.None;
        }

        /// <summary>
        /// Gets the state of the progress.
        /// </summary>
        /// <value>
        /// The state of the progress.
        /// </value>
        public TaskbarItemProgressState ProgressState { get; private set; }

        /// <summary>
        /// Gets the value (percentage).
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public double Value { get; private set; }
    }
}
