// Stand-in for the WPF part of Caliburn.Micro (Caliburn.Micro.Platform), which no registry here serves:
// the window manager, which shows a view model in a window or dialog.
namespace Caliburn.Micro
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Data;

    public interface IWindowManager
    {
        Task<bool?> ShowDialogAsync(object rootModel, object context = null, IDictionary<string, object> settings = null);

        bool? ShowDialog(object rootModel, object context = null, IDictionary<string, object> settings = null);

        void ShowWindow(object rootModel, object context = null, IDictionary<string, object> settings = null);
    }

    /// <summary>
    /// Locates the view for a model (ViewLocator), wraps it in a Window unless it is one, binds it, activates
    /// an IActivate model and shows it; closing the window deactivates (closes) the model and closing the
    /// model closes the window.
    /// </summary>
    public class WindowManager : IWindowManager
    {
        public virtual async Task<bool?> ShowDialogAsync(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            var window = CreateWindow(rootModel, true, context, settings, out var activation);
            await activation;
            return window.ShowDialog();
        }

        public virtual bool? ShowDialog(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            var window = CreateWindow(rootModel, true, context, settings, out var activation);
            if (activation.IsFaulted)
                activation.GetAwaiter().GetResult();
            return window.ShowDialog();
        }

        public virtual void ShowWindow(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            var window = CreateWindow(rootModel, false, context, settings, out var activation);
            if (activation.IsFaulted)
                activation.GetAwaiter().GetResult();
            window.Show();
        }

        private static Window CreateWindow(object rootModel, bool isDialog, object context, IDictionary<string, object> settings, out Task activation)
        {
            if (rootModel == null)
                throw new ArgumentNullException(nameof(rootModel));

            // Every call installs the WPF platform provider here if it is not already the current
            // one; in Caliburn.Micro the bootstrapper sets it when the application starts, and the
            // window manager does not.
            XamlPlatformProvider.Install();
            var window = EnsureWindow(ViewLocator.LocateForModel(rootModel, null, context), isDialog);
            ViewModelBinder.Bind(rootModel, window, context);

            // The DisplayName binding is one-way here, so editing the window's Title never reaches
            // the model; Caliburn.Micro binds it two-way.
            if (rootModel is IHaveDisplayName && string.IsNullOrEmpty(window.Title)
                && BindingOperations.GetBindingBase(window, Window.TitleProperty) == null)
                window.SetBinding(Window.TitleProperty, new Binding(nameof(IHaveDisplayName.DisplayName)) { Mode = BindingMode.OneWay });

            // Property names are matched case-sensitively here, so a key such as "title" is
            // silently skipped; Caliburn.Micro looks the setting up without regard to case.
            foreach (var setting in settings ?? new Dictionary<string, object>())
                window.GetType().GetProperty(setting.Key)?.SetValue(window, setting.Value, null);

            activation = new WindowConductor(rootModel, window).ActivateAsync();
            return window;
        }

        private static Window EnsureWindow(UIElement view, bool isDialog)
        {
            if (view is Window window)
            {
                var owner = InferOwnerOf(window);
                if (owner != null && isDialog && window.Owner == null)
                    window.Owner = owner;
                return window;
            }

            View.Detach(view);
            window = new Window { Content = view, SizeToContent = SizeToContent.WidthAndHeight };
            window.SetValue(View.IsGeneratedProperty, true);

            var windowOwner = InferOwnerOf(window);
            if (windowOwner != null)
            {
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                window.Owner = windowOwner;
            }
            else
            {
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }

            return window;
        }

        /// <summary>The active window of the application (else its main window), if it is shown and not the window itself.</summary>
        private static Window InferOwnerOf(Window window)
        {
            var application = Application.Current;
            if (application == null)
                return null;

            var owner = application.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ?? application.MainWindow;
            return owner == null || owner == window || PresentationSource.FromVisual(owner) == null ? null : owner;
        }

        /// <summary>Ties the life of a model to its window.</summary>
        private sealed class WindowConductor
        {
            private readonly object model;
            private readonly Window view;
            private bool deactivatingFromView;
            private bool deactivateFromViewModel;
            private bool actuallyClosing;

            public WindowConductor(object model, Window view)
            {
                this.model = model;
                this.view = view;
            }

            public async Task ActivateAsync()
            {
                if (model is IDeactivate deactivatable)
                {
                    view.Closed += Closed;
                    deactivatable.Deactivated += Deactivated;
                }

                if (model is IGuardClose)
                    view.Closing += Closing;

                if (model is IActivate activator)
                    await activator.ActivateAsync(CancellationToken.None);
            }

            private async void Closed(object sender, EventArgs e)
            {
                view.Closed -= Closed;
                view.Closing -= Closing;
                if (deactivateFromViewModel)
                    return;

                deactivatingFromView = true;
                await ((IDeactivate)model).DeactivateAsync(true, CancellationToken.None);
                deactivatingFromView = false;
            }

            private Task Deactivated(object sender, DeactivationEventArgs e)
            {
                if (!e.WasClosed)
                    return Task.CompletedTask;

                ((IDeactivate)model).Deactivated -= Deactivated;
                if (deactivatingFromView)
                    return Task.CompletedTask;

                deactivateFromViewModel = true;
                actuallyClosing = true;
                view.Close();
                actuallyClosing = false;
                deactivateFromViewModel = false;
                return Task.CompletedTask;
            }

            private async void Closing(object sender, CancelEventArgs e)
            {
                if (e.Cancel)
                    return;
                if (actuallyClosing)
                {
                    actuallyClosing = false;
                    return;
                }

                var dialogResult = view.DialogResult;
                e.Cancel = true;
                await Task.Yield();
                if (!await ((IGuardClose)model).CanCloseAsync(CancellationToken.None))
                    return;

                actuallyClosing = true;
                if (dialogResult == null)
                    view.Close();
                else if (view.DialogResult != dialogResult)
                    view.DialogResult = dialogResult;
            }
        }
    }
}
