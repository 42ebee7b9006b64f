using System;
using System.Threading.Tasks;
using Caliburn.Micro;

namespace Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions
{
    /// <summary>
    /// View models opened with completion callbacks must implement this, or the cast fails.
    /// </summary>
    public interface IHasCompletionActions
    {
        event Action OnFinish;
        event Action OnCancel;
    }

    public static class WM
    {
        static IWindowManager winMgr;
        /// <summary>
        /// The window manager is cached after its first lookup, so later container changes are not
        /// picked up.
        /// </summary>
        static IWindowManager WinMgr { get { return winMgr ?? (winMgr = IoC.Get<IWindowManager>()); } }

        public static void ShowWindow<TViewModel>(string key = null)
        {
            WinMgr.ShowWindow(IoC.Get<TViewModel>(key));
        }

        public static void ShowWindow<TViewModel>(Action onFinish, Action onCancel = null, string key = null)
        {
            // Invalid cast is thrown when the resolved view model lacks IHasCompletionActions.
            var hasCompletionActions = (IHasCompletionActions)IoC.Get<TViewModel>(key);
            hasCompletionActions.OnFinish += onFinish;
            // Adding a null handler leaves the event unchanged, so omitting onCancel is allowed.
            hasCompletionActions.OnCancel += onCancel;
            WinMgr.ShowWindow(hasCompletionActions);
        }

        public static bool? ShowDialog<TViewModel>(string key = null)
        {
            return WinMgr.ShowDialog(IoC.Get<TViewModel>(key));
        }

        public static bool? ShowDialog<TViewModel>(string paramName, object paramValue)
        {
            // The value goes to the constructor parameter with this name through Unity.
            return WinMgr.ShowDialog(IoC.Get<TViewModel>(paramName, paramValue));
        }
        public static bool? ShowDialog<TViewModel>(string paramName1, object paramValue1, string paramName2, object paramValue2) 
        {
            return WinMgr.ShowDialog(IoC.Get<TViewModel>(paramName1, paramValue1, paramName2, paramValue2));
        }
        /// <summary>
        /// Shows a modal dialog for the specified model.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        /// <returns>A <see cref="System.Nullable{Boolean}" /> that signals the result of the dialog result.</returns>
        /// <exception cref="System.ArgumentNullException">viewModel</exception>
        public static bool? ShowDialog(object viewModel)
        {
                // Null is rejected here before it reaches the window manager.
                if (viewModel == null)
                    throw new ArgumentNullException("viewModel");
            

                return WinMgr.ShowDialog(viewModel);
            
        }

        /// <summary>
        /// Shows a modal dialog for the specified model; the task ends with the dialog result when the dialog closes.
        /// </summary>
        public static Task<bool?> ShowDialogAsync(object viewModel)
        {
            if (viewModel == null)
                throw new ArgumentNullException("viewModel");

            return WinMgr.ShowDialogAsync(viewModel);
        }
    }
}
