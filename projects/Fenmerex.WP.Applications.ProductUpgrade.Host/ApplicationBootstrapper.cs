/*
 * Sets up application startup: the constructor points the IoC hooks at this class, builds a Unity
 * container holding data providers, models, view models and MEF catalogs, and installs a
 * naming-based view locator. On startup the theme dictionaries and culture are set, then the
 * startup wizard shell is resolved from the container and shown as a dialog. Dispatcher exceptions
 * and exceptions arriving as ThreadingExceptionMessage both go through one handler that traces
 * them, writes them to the event log and publishes them for display. GetInstance, GetAllInstances
 * and BuildUp all delegate to one container field, which is set only outside design mode.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Caliburn.Micro;
using MefContrib.Integration.Unity;
using Unity;
using Unity.Injection;
using PL_ProductUpgrade_Interfaces.ViewModel;
using Fenmerex.WP.Applications.ProductUpgrade.BL.Interfaces.Models;
using Fenmerex.WP.Applications.ProductUpgrade.Libraries.BL.Models;
using Fenmerex.WP.Applications.ProductUpgrade.Libraries.DA;
using Fenmerex.WP.Applications.ProductUpgrade.Libraries.DA.Interfaces;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.UserImpersonation;
using Fenmerex.WP.Common.Services.Libraries.ProductValidationLibrary;
using Fenmerex.WP.Common.Services.Libraries.UserImpersonation;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataProviders;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.DA.DataProviders;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Applications.ProductUpgrade.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Themes;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Applications.ProductUpgrade.Host
{
    // Caliburn has been customized to rely on Unity for an IoC Container
    internal sealed class ApplicationBootstrapper : Bootstrapper, IHandle<ThreadingExceptionMessage>
    {
        /// <summary>
        /// Set only when not in design mode, so in the designer it stays null; every resolve,
        /// resolve-all and build-up goes through it.
        /// </summary>
        private readonly IUnityContainer unity;

        public ApplicationBootstrapper()
            : base(true)
        {
            Trace.WriteLine("[ApplicationBootstrapper] constructor entered ----------------------------------");

            // Assigned before the container is built so that the IoC.Get call below, and every
            // later IoC lookup, is served by the Unity-backed overrides in this class.
            IoC.GetInstance = GetInstance;
            IoC.GetAllInstances = GetAllInstances;
            IoC.BuildUp = BuildUp;

            if (!Caliburn.Micro.Execute.InDesignMode)
            {
                this.unity = BuildContainer();
                // The resolved sequence is discarded; the call is made only for the side effects
                // of resolving it through the container.
                IoC
                    .Get<IEnumerable<IPartImportsSatisfiedNotification>>();
                EA.Subscribe(this);
            }

            // Installed in design mode too, so views are always located by the naming rules in
            // LocateForModelType.
            ViewLocator.LocateForModelType = LocateForModelType;
        }

        protected override void OnStartup(object sender, StartupEventArgs e)
        {
            // Indexes 1 and 2 depend on the order of the merged dictionaries declared in the
            // application resources; with fewer than three entries this throws.
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[1], "Generic", "Fenmerex.WP.Themes");
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[2], @"/Images/T10/T10", "Fenmerex.WP.Themes");

            //Set the displayed language to the one selected
            IAppEnvironmentDataProvider appEnvironmentDataProvider = unity.Resolve<IAppEnvironmentDataProvider>();
            // The provider is registered without a lifetime manager, so a new instance is built
            // here; its culture code is applied before the wizard is shown.
            Fenmerex.WP.Resources.Utils.SetCulture(appEnvironmentDataProvider.GetCurrentLanguage().CultureCode);

            //This Causes The Window To Show
            ShowWizard();
        }

        protected override void OnUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            HandleUnhandledException(e.Exception);
            // Marking the exception handled keeps the dispatcher from ending the application once
            // it has been logged and passed on for display.
            e.Handled = true;
        }

        public System.Threading.Tasks.Task HandleAsync(ThreadingExceptionMessage message, System.Threading.CancellationToken cancellationToken)
        {
            // The handling is synchronous, so an already completed task is returned.
            HandleUnhandledException(message.ThreadException);
            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// Logs to the event log under the source named in config, then asks the UI to display the
        /// error; a missing or unregistered source makes WriteEntry throw, which is caught and traced.
        /// </summary>
        private void HandleUnhandledException(Exception exp)
        {
            // get the real exception
            while (exp is TargetInvocationException && exp.InnerException != null)
                exp = exp.InnerException;

            // Only the innermost exception reached by the loop is traced; for example, a
            // TargetInvocationException wrapping an IOException traces the IOException type and
            // message.
            Trace.TraceInformation(
                "ProductUpgrade::ApplicationBootstrapper::HandleUnhandledException : {0} : {1}", exp.GetType(), exp.Message);

            // log to event log
            string eventSourceName = ConfigurationManager.AppSettings["EventSourceName"];
            try
            {
                EventLog.WriteEntry(eventSourceName, exp.ToString(), EventLogEntryType.Error);
            }
            catch (Exception logExp)
            {
                Trace.TraceWarning("ProductUpgrade::ApplicationBootstrapper::HandleUnhandledException : event log write failed : {0}", logExp.Message);
            }

            // Published whether or not the event log write succeeded, so the error reaches the
            // display path either way.
            EA.Publish(new DisplayExceptionToUserMessage(exp, EnumAppCode.ProductUpgrade));
        }

        private void ShowWizard()
        {
            // Forces the flipped landscape orientation before the wizard dialog opens.
            ScreenLayout.SetScreenOrientation((int)ScreenLayout.ORIENTATION_PREFERENCE.ORIENTATION_PREFERENCE_LANDSCAPE_FLIPPED);

            // Resolved by key through GetInstance, which throws ApplicationException if the
            // container returns null.
            IWizardShellViewModel wizardShellViewModel = IoC.Get<IWizardShellViewModel>("startupwizard");

            WM.ShowDialog(wizardShellViewModel);
        }

        /// <summary>
        /// Both configuration values go unchanged into the constructors of the environment and
        /// database providers, so the two providers use the same server and database.
        /// </summary>
        private static IUnityContainer BuildContainer()
        {
            IUnityContainer container = new UnityContainer();

            //Get the server name
            string dataSource = ConfigurationManager.AppSettings["ServerName"];

            //Get the database name
            string initialCatalog = ConfigurationManager.AppSettings["DatabaseName"];

            // Registering the container as an instance of itself lets any component that depends
            // on IUnityContainer receive this same container.
            container.RegisterInstance(container);
            // Instances registered this way are shared, so every resolve of these two services
            // returns the same object.
            container.RegisterInstance<IWindowManager>(new WindowManager());
            container.RegisterInstance<IEventAggregator>(new EventAggregator());

            // The InjectionConstructor picks the constructor that takes the server and database
            // values read above.
            container.RegisterType<IAppEnvironmentDataProvider, AppEnvironmentDataProvider>(new InjectionConstructor(dataSource, initialCatalog));

            string currentDirectory;
            AggregateCatalog catalog;
            container.RegisterType<IUsbDiskModel, UsbDiskModel>(new InjectionMember[0]);
            currentDirectory = AppDomain.CurrentDomain.BaseDirectory;

            Trace.TraceInformation("ApplicationBootstrapper.BuildContainer() - UsbDiskModel...");

            container.RegisterType<ICredentials, Credentials>(new InjectionConstructor("EXAMPLEDOMAIN", "upgradeuser", "<PASSWORD>"));

            //serial number decryption logic
            container.RegisterType<ISerialNumberDecryption, SerialNumberDecryption>(new InjectionMember[0]);
            container.RegisterType<IProductUpgradeDataProvider, DataProvider>(new InjectionMember[0]);

            //connect to the SQL server
            container.RegisterType<IProductUpgradeDatabaseProvider, DatabaseProvider>(new InjectionConstructor(dataSource, initialCatalog, typeof(ISerialNumberDecryption)));

            container.RegisterType<IUsbManagerModel, UsbManagerModel>(new InjectionMember[0]);
            container.RegisterType<IUsbDiskModel, UsbDiskModel>(new InjectionMember[0]);

            // Each type argument is resolved from the container when the view model is built, and
            // since none of them has a lifetime manager, every resolve gets new dependency
            // instances.
            container.RegisterType<IDetectUsbViewModel, DetectUsbViewModel>(new InjectionConstructor(typeof(IUsbManagerModel), typeof(IProductUpgradeDataProvider), typeof(IProductUpgradeDatabaseProvider), typeof(Common.Services.Contracts.UserImpersonation.ICredentials)));

            // Only DLLs in the application folder that match these patterns are composed.
            ComposablePartCatalog[] catalogs = new ComposablePartCatalog[]
            {

                    new DirectoryCatalog(currentDirectory, "*Attributes.dll"),

                    new DirectoryCatalog(currentDirectory, "*ApplicationFramework.Plugins.dll"),

                    new DirectoryCatalog(currentDirectory, "*ProductUpgrade.Libraries.PL.WizardDefinitions.dll")

            };

            catalog = new AggregateCatalog(catalogs);
            // MefContrib's RegisterCatalog makes the parts exported by these assemblies resolvable
            // through the Unity container alongside the registrations above.
            container.RegisterCatalog(catalog);

            return container;
        }

        /// <summary>
        /// Caliburn searches these assemblies for views; the UI assemblies are loaded by file name
        /// from the application folder.
        /// </summary>
        protected override IEnumerable<Assembly> SelectAssemblies()
        {
            var baseDir = AppDomain.CurrentDomain.BaseDirectory;
            List<Assembly> assemblyList = new List<Assembly>
            {
                // first assembly is typically the entry point of the application
                Assembly.GetEntryAssembly(),
                Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Applications.ProductUpgrade.Libraries.UI.dll")),
            };

            // The entry assembly's references are loaded by name; a reference that cannot be found
            // makes this method throw.
            AssemblyName[] assemblyNames = assemblyList[0].GetReferencedAssemblies();
            assemblyList.AddRange(assemblyNames.Select(Assembly.Load));

            assemblyList.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.UI.dll")));
            assemblyList.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.dll")));
            assemblyList.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.Base.dll")));

            // LocateForModelType searches AssemblySource.Instance, so a view's assembly has to be
            // added here for that view to be found.
            AssemblySource.Instance.AddRange(assemblyList);
            return base.SelectAssemblies();
        }

        /// <summary>
        /// Derives the view's full name from the model's name: text from the first backtick on is
        /// dropped, every "Model" is removed and ".PL." becomes ".UI.". For example,
        /// App.PL.ViewModels.Pages.DetectUsbViewModel becomes App.UI.Views.Pages.DetectUsbView;
        /// with the context "Summary", the last four characters are cut and the result is
        /// App.UI.Views.Pages.DetectUsb.Summary. If no exported type has that name, the model's
        /// base type is tried in the same way.
        /// </summary>
        private static UIElement LocateForModelType(Type modelType, DependencyObject displayLocation, object context)
        {
            if (modelType == null)
            {
                return new TextBlock { Text = string.Format("No model type supplied!") };
            }
            var viewTypeName = modelType.FullName.Substring(0, modelType.FullName.IndexOf("`", StringComparison.Ordinal) < 0 ? modelType.FullName.Length : modelType.FullName.IndexOf("`", StringComparison.Ordinal)).Replace("Model", string.Empty);

            viewTypeName = viewTypeName.Replace(".PL.", ".UI.");

            if (context != null)
            {
                // Assumes the derived name ends in a four-character suffix such as "View"; a name
                // shorter than four characters makes Remove throw.
                viewTypeName = viewTypeName.Remove(viewTypeName.Length - 4, 4);
                viewTypeName = viewTypeName + "." + context;
            }

            // Scans the exported types of every assembly in AssemblySource.Instance on each call
            // and takes the first type whose full name matches exactly.
            var viewType = AssemblySource.Instance.SelectMany(assembly => assembly.GetExportedTypes(),
                                                                        (assembly, type) => new { assembly, type }).Where(e => e.type.FullName == viewTypeName).Select(e => e.type).FirstOrDefault();

            if (viewType != null)
                return ViewLocator.GetOrCreateViewType(viewType);

            // Recursion stops at a type with no base type, such as System.Object, so the message
            // names the view derived from that last type and not from the original model.
            return modelType.BaseType != null ? LocateForModelType(modelType.BaseType, displayLocation, context) : new TextBlock { Text = string.Format("{0} not found.", viewTypeName) };
        }

        protected override void BuildUp(object instance)
        {
            // Uses the runtime type, so injection members declared on a derived type are applied
            // as well.
            unity.BuildUp(instance.GetType(), instance);
        }

        protected override object GetInstance(Type serviceType, string key)
        {
            object obj = unity.Resolve(serviceType, key);
            // A null from the container becomes an ApplicationException that names the requested
            // contract.
            if (obj == null)
                throw new ApplicationException(string.Format("Could not locate any instances of contract {0}", serviceType));
            return obj;
        }

        protected override IEnumerable<object> GetAllInstances(Type serviceType)
        {
            // Unity's ResolveAll returns the named registrations of the type, so an unnamed
            // default registration is not included.
            return unity.ResolveAll(serviceType);
        }
    }
}
