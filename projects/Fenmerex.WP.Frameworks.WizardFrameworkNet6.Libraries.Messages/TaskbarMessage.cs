/*
 * Builds a taskbar progress value and state, either as the fraction count over max or as a plain
 * indeterminate or cleared state.
 */
using System.Windows.Shell;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages
{
    public sealed class TaskBarMessage
    {
        public TaskBarMessage(double max, double count, TaskbarItemProgressState progressState = TaskbarItemProgressState.Normal)
        {
            // A zero maximum would make count / max infinite or NaN, so progress is cleared
            // instead. For example, max 4 and count 1 give Value 0.25 with the requested state.
            if (max == 0.0)
            {
                Value = 0.0;
                ProgressState = TaskbarItemProgressState.None;
            }
            else
            {
                Value = count / max;
                ProgressState = progressState;
            }
        }

        /// <summary>
        /// Value is always 0 here; only the state differs, Indeterminate when true and None when
        /// false.
        /// </summary>
        public TaskBarMessage(bool isIndeterminate)
        {
            Value = 0.0;
            ProgressState = isIndeterminate ? TaskbarItemProgressState.Indeterminate : TaskbarItemProgressState.None;
        }

        public TaskbarItemProgressState ProgressState { get; private set; }
        public double Value { get; private set; }
    }
}
