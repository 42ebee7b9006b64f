// Stand-in for the WPF part of Caliburn.Micro (Caliburn.Micro.Platform), which no registry here serves:
// the WPF platform provider Caliburn.Micro.Core runs on (UI thread, view loading, closing a view from its model).
namespace Caliburn.Micro
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls.Primitives;
    using System.Windows.Threading;

    internal sealed class XamlPlatformProvider : IPlatformProvider
    {
        private static bool? inDesignMode;
        private readonly Dispatcher dispatcher = Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;

        public static void Install()
        {
            if (!(PlatformProvider.Current is XamlPlatformProvider))
                PlatformProvider.Current = new XamlPlatformProvider();
        }

        public bool InDesignMode => inDesignMode ??= (bool)DependencyPropertyDescriptor
            .FromProperty(DesignerProperties.IsInDesignModeProperty, typeof(FrameworkElement)).Metadata.DefaultValue;

        public bool PropertyChangeNotificationsOnUIThread => true;

        public void BeginOnUIThread(Action action) => dispatcher.BeginInvoke(action);

        public Task OnUIThreadAsync(Func<Task> action) =>
            dispatcher.CheckAccess() ? action() : dispatcher.InvokeAsync(action).Task.Unwrap();

        public void OnUIThread(Action action)
        {
            if (dispatcher.CheckAccess())
                action();
            else
                dispatcher.Invoke(action);
        }

        public object GetFirstNonGeneratedView(object view) => View.GetFirstNonGeneratedView(view);

        public void ExecuteOnFirstLoad(object view, Action<object> handler)
        {
            if (!(view is FrameworkElement element))
                return;
            if (element.IsLoaded)
            {
                handler(element);
                return;
            }

            RoutedEventHandler loaded = null;
            loaded = (s, e) =>
            {
                element.Loaded -= loaded;
                handler(element);
            };
            element.Loaded += loaded;
        }

        public void ExecuteOnLayoutUpdated(object view, Action<object> handler)
        {
            if (!(view is FrameworkElement element))
                return;

            EventHandler updated = null;
            updated = (s, e) =>
            {
                element.LayoutUpdated -= updated;
                handler(element);
            };
            element.LayoutUpdated += updated;
        }

        /// <summary>
        /// A screen inside a conductor is closed by its conductor; otherwise its window is closed (with the
        /// dialog result when shown as a dialog) or its popup shut.
        /// </summary>
        public Func<CancellationToken, Task> GetViewCloseAction(object viewModel, ICollection<object> views, bool? dialogResult)
        {
            if (viewModel is IChild child && child.Parent is IConductor conductor)
                return token => conductor.CloseItemAsync(viewModel, token);

            // Only Window and Popup views are recognised here, and any other view gets a close
            // action that does nothing. Caliburn.Micro uses reflection to close any view that has
            // a Close method or an IsOpen property.
            foreach (var view in views)
            {
                if (view is Window window)
                {
                    return token =>
                    {
                        if (dialogResult == null)
                        {
                            window.Close();
                            return Task.CompletedTask;
                        }

                        try
                        {
                            window.DialogResult = dialogResult;
                        }
                        catch (InvalidOperationException)
                        {
                            window.Close();
                        }

                        return Task.CompletedTask;
                    };
                }

                if (view is Popup popup)
                {
                    return token =>
                    {
                        popup.IsOpen = false;
                        return Task.CompletedTask;
                    };
                }
            }

            return token => Task.CompletedTask;
        }
    }
}
