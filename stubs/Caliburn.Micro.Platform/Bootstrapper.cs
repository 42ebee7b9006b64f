// Stand-in for the WPF part of Caliburn.Micro (Caliburn.Micro.Platform), which no registry here serves:
// the bootstrappers the hosts derive from (BootstrapperBase, the Caliburn.Micro 1.x Bootstrapper and Bootstrapper<T>).
namespace Caliburn.Micro
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Threading;

    /// <summary>
    /// Wires a WPF application to Caliburn.Micro: Initialize fills AssemblySource from SelectAssemblies,
    /// hooks Startup/Exit/DispatcherUnhandledException of Application.Current, runs Configure and points
    /// Caliburn.Micro.IoC at GetInstance/GetAllInstances/BuildUp.
    /// </summary>
    public abstract class BootstrapperBase
    {
        private readonly bool useApplication;
        private bool isInitialized;

        // Kept as object so that the bootstrapper type loads where WPF is absent (Mono); only the
        // members that use the application touch its type.
        private object application;

        protected BootstrapperBase(bool useApplication = true)
        {
            this.useApplication = useApplication;
        }

        /// <summary>The application whose events are hooked (null when useApplication is false).</summary>
        protected Application Application
        {
            get => (Application)application;
            set => application = value;
        }

        public void Initialize()
        {
            if (isInitialized)
                return;
            isInitialized = true;

            XamlPlatformProvider.Install();
            AssemblySource.Instance.AddRange(SelectAssemblies());

            if (useApplication && !Execute.InDesignMode && Application.Current != null)
            {
                Application = Application.Current;
                Application.Startup += OnStartup;
                Application.Exit += OnExit;
                Application.DispatcherUnhandledException += OnUnhandledException;
            }

            Configure();
            IoC.GetInstance = GetInstance;
            IoC.GetAllInstances = GetAllInstances;
            IoC.BuildUp = BuildUp;
        }

        protected virtual void Configure()
        {
        }

        protected virtual IEnumerable<Assembly> SelectAssemblies()
        {
            return new[] { GetType().Assembly };
        }

        protected virtual object GetInstance(Type service, string key)
        {
            return Activator.CreateInstance(service == typeof(IWindowManager) ? typeof(WindowManager) : service);
        }

        protected virtual IEnumerable<object> GetAllInstances(Type service)
        {
            return new[] { Activator.CreateInstance(service) };
        }

        protected virtual void BuildUp(object instance)
        {
        }

        protected virtual void OnStartup(object sender, StartupEventArgs e)
        {
        }

        protected virtual void OnExit(object sender, EventArgs e)
        {
        }

        protected virtual void OnUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
        }
    }

    /// <summary>The Caliburn.Micro 1.x bootstrapper: starts itself from its constructor.</summary>
    public class Bootstrapper : BootstrapperBase
    {
        public Bootstrapper(bool useApplication = true)
            : base(useApplication)
        {
            Initialize();
        }
    }

    /// <summary>The Caliburn.Micro 1.x bootstrapper that shows the window for TRootModel at startup.</summary>
    public class Bootstrapper<TRootModel> : Bootstrapper
    {
        public Bootstrapper(bool useApplication = true)
            : base(useApplication)
        {
        }

        protected override void OnStartup(object sender, StartupEventArgs e)
        {
            var windowManager = (IWindowManager)IoC.GetInstance(typeof(IWindowManager), null);
            windowManager.ShowWindow(IoC.GetInstance(typeof(TRootModel), null));
        }
    }
}
