/*
 * Starts the WPF application on Caliburn.Micro with a Unity container behind it. The constructor
 * points the IoC hooks at this class's resolve methods, builds the container unless in design
 * mode, subscribes to exception messages and replaces view lookup. BuildContainer registers
 * configuration-driven providers, serial-port settings, shared communication singletons and a MEF
 * catalog, so view models get their whole graph from one container. At startup the culture is set
 * from the environment provider before the wizard dialog opens. Dispatcher exceptions and
 * ThreadingExceptionMessage both go to one handler, which unwraps reflection wrappers and passes a
 * DisplayExceptionToUserMessage to EA.Publish.
 */
#region Assembly references

using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.IO.Ports;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Caliburn.Micro;
using MefContrib.Integration.Unity;
using Unity;
using Unity.Injection;
using Unity.Lifetime;

using Fenmerex.WP.Applications.DSRC622.BL.Interfaces.Models;
using Fenmerex.WP.Applications.DSRC622.Libraries.BL.Helpers;
using Fenmerex.WP.Applications.DSRC622.Libraries.BL.Models;
using Fenmerex.WP.Applications.DSRC622.Libraries.DA.DataModel;
using Fenmerex.WP.Applications.DSRC622.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.DSRC622.Libraries.DA.Interfaces;
using Fenmerex.WP.Applications.DSRC622.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.DSRC622.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Libraries.CardComms;
using Fenmerex.WP.Common.Services.Libraries.CardComms.Interfaces;
using Fenmerex.WP.Common.Services.Libraries.ComAllocationManager;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Comms;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Messages;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Repositories;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataProviders;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.DA.DataProviders;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Themes;
using Trace = System.Diagnostics.Trace;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;
#endregion

namespace Fenmerex.WP.Applications.DSRC622.Host
{
    /// <summary>
    /// Bootstrapper that hosts the Unity container and handles ThreadingExceptionMessage.
    /// </summary>
    internal sealed class ApplicationBootstrapper : Bootstrapper, IHandle<ThreadingExceptionMessage>
    {
        /// <summary>
        /// Assigned only in the constructor, and only outside design mode. In the designer it stays
        /// null, so BuildUp, GetInstance, GetAllInstances and OnStartup cannot resolve anything
        /// there.
        /// </summary>
        private readonly IUnityContainer unity;

        #region Init

        /// <summary>
        /// The hooks are assigned before BuildContainer so that the IoC.Get call below already goes
        /// through this class's GetInstance.
        /// </summary>
        public ApplicationBootstrapper()
            : base(true)
        {
            Trace.WriteLine("[ApplicationBootstrapper] constructor entered ----------------------------------");
            IoC.GetInstance = GetInstance;
            Trace.WriteLine("[ApplicationBootstrapper] Get all instances ----------------------------------");
            IoC.GetAllInstances = GetAllInstances;
            Trace.WriteLine("[ApplicationBootstrapper] Build up ----------------------------------");
            IoC.BuildUp = BuildUp;
            Trace.WriteLine("[ApplicationBootstrapper] LocateForModelType");

            // Caliburn Micro Initialization 
            if (Caliburn.Micro.Execute.InDesignMode != true)
            {
                this.unity = BuildContainer();
                // The returned sequence is not kept. The call is made only for the effect of
                // resolving it once the container exists.
                IoC.Get<IEnumerable<IPartImportsSatisfiedNotification>>();
                EA.Subscribe(this);
            }

            // Assigned outside the design-mode check, so the custom view lookup also applies in
            // the designer.
            ViewLocator.LocateForModelType = LocateForModelType;
        }

        #endregion

        #region IHandle

        /// <summary>
        /// Handles the messages by the base bootstrapper and package exceptions
        /// into a generic object that can be published to the exception framework.
        /// </summary>
        /// <param name="message">Message containing the unhandled exception.</param>
        /// It would be nice if the code base can handles all aggregated exceptions using
        /// the code, but it is not easy because all the plugins could throw an exception
        /// in the STA threads and the exceptions would happen prior to the execution
        /// getting to the bootstrapper.

        public System.Threading.Tasks.Task HandleAsync(ThreadingExceptionMessage message, System.Threading.CancellationToken cancellationToken)
        {
            // Runs synchronously and ignores the cancellation token. The completed task only
            // satisfies the async handler signature.
            this.HandleUnhandledException(message.ThreadException);
            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// Shared by HandleAsync and OnUnhandledException, so background-thread and dispatcher
        /// exceptions are reported the same way.
        /// </summary>
        private void HandleUnhandledException(Exception exp)
        {
            // Peels reflection wrappers. For example, a TargetInvocationException wrapping another
            // TargetInvocationException that wraps an InvalidOperationException is reported as the
            // InvalidOperationException. A wrapper with no inner exception is reported as is.
            while (exp is TargetInvocationException && exp.InnerException != null)
                exp = exp.InnerException;

            Trace.TraceInformation("DSRC622::ApplicationBootstrapper::HandleUnhandledException : {0} : {1}", exp.GetType(), exp.Message);

            var sourceName = ConfigurationManager.AppSettings["EventSourceName"];

            // Publish the message to the EventAggregator so the exception service can record the problem.
            EA.Publish(new DisplayExceptionToUserMessage(exp, EnumAppCode.DSRC622));
        }
        #endregion

        #region WireUp Container

        /// <summary>
        /// Registrations only record how to build types, so their order does not matter. What does
        /// matter is the lifetime: ContainerControlledLifetimeManager gives one instance per
        /// container, and every registration without it creates a new object on each resolve.
        /// </summary>
        private static IUnityContainer BuildContainer()
        {
            // Building Unity container 
            IUnityContainer container = new UnityContainer();
            // Both settings are read once and passed as constant constructor arguments at the two
            // InjectionConstructor registrations that use them. A missing key yields null.
            var cs = ConfigurationManager.AppSettings["ServerName"];
            var database = ConfigurationManager.AppSettings["DatabaseName"];

            // Registering the container in itself lets resolved types take IUnityContainer as a
            // dependency.
            container.RegisterInstance(container);
            container.RegisterInstance<IWindowManager>(new WindowManager());
            // Created here as single instances, so every consumer resolving these interfaces
            // shares the same object.
            container.RegisterInstance<IEventAggregator>(new EventAggregator());

            container.RegisterType<IAppEnvironmentDataProvider, AppEnvironmentDataProvider>(new InjectionConstructor(cs, database));

            // The existing AllocationManager.Instance is reused rather than constructed by the
            // container.
            container.RegisterInstance<IAllocationManager>(AllocationManager.Instance);

            // Falls back to COM3 when the SerialPort setting is missing or empty.
            var iFBcomPort = !string.IsNullOrEmpty(ConfigurationManager.AppSettings["SerialPort"])
                                 ? ConfigurationManager.AppSettings["SerialPort"] : "COM3";

            container.RegisterType<IInterfaceComms, InterfaceComms>(new InjectionConstructor(iFBcomPort, false));

            var path = System.AppDomain.CurrentDomain.BaseDirectory;

            container.RegisterType<IQSerialComms, QSerialComms>(new ContainerControlledLifetimeManager());

            // Fixed line settings of 57600 baud, even parity, 8 data bits and two stop bits.
            // PortConfiguration is transient, so each consumer gets its own copy of these values.
            container.RegisterType<IPortConfiguration, PortConfiguration>
                ( new InjectionConstructor(57600, System.IO.Ports.Parity.Even, 8, System.IO.Ports.StopBits.Two, 50, 50));

            container.RegisterType<IQMessageQueue, QMessageQueue>(new ContainerControlledLifetimeManager());

            // The registrations from here to ICardMessageRoutines carry no lifetime manager, so
            // each dependent receives a fresh instance.
            container.RegisterType<IIdRepository, IdRepository>();

            container.RegisterType<IInitializeDevice, InitializeDevice>(new ContainerControlledLifetimeManager());

            container.RegisterType<IBstTransaction, BstTransaction>(new ContainerControlledLifetimeManager());

            container.RegisterType<IEchoTransaction, EchoTransaction>(new ContainerControlledLifetimeManager());

            container.RegisterType<IRtmTransaction, RtmTransaction>(new ContainerControlledLifetimeManager());

            container.RegisterType<IQMessageBuilderPort, QMessageBuilderPort>();


            container.RegisterType<IQMessageBuilderUser, QMessageBuilderUser>();

            container.RegisterType<IPortRepository, PortRepository>();

            container.RegisterType<IQMessageDeserialize, QMessageDeserialize>();

            container.RegisterType<IViewModelUtils, ViewModelUtils>();

            container.RegisterType<ICardMessageRoutines, CardMessageRoutines>();

            container.RegisterType<IDecryptedRtmData, DecryptedRtmData>();

            container.RegisterType<IKeepAliveProcess, KeepAliveProcess>(new ContainerControlledLifetimeManager());

            // A typeof argument in InjectionConstructor tells Unity to resolve that parameter from
            // the container. The card provider therefore gets the shared AllocationManager and a
            // new CardMessageRoutines.
            container.RegisterType<IRSE622CardDataProvider, RSE622CardDataProvider>(new ContainerControlledLifetimeManager(),
                 new InjectionConstructor(typeof(IAllocationManager), typeof(ICardMessageRoutines)));

            container.RegisterType<IValidateRtmData, ValidateRtmData>(new InjectionConstructor(typeof(IRSE622CardDataProvider)));

            container.RegisterType<IDSRCTesterDatabaseProvider, DSRCTesterDatabaseProvider>(new InjectionConstructor(cs, database));

            // The receiver is a singleton, but the port builder and deserializer are transient, so
            // it holds builder and deserializer objects of its own.
            container.RegisterType<IQMessageReceiver, QMessageReceiver>(new ContainerControlledLifetimeManager(),
                                                                            new InjectionConstructor(typeof(IQMessageBuilderPort),
                                                                                                     typeof(IQMessageDeserialize)));

            // The singleton queue, the receiver and the new IdRepository and user builder are
            // fixed at the first resolve and shared by everything that uses this provider.
            container.RegisterType<IRSE622DataProvider, RSE622DataProvider>(new ContainerControlledLifetimeManager(),
                                                                new InjectionConstructor(typeof(IQMessageQueue),
                                                                                         typeof(IIdRepository),
                                                                                         typeof(IQMessageReceiver),
                                                                                         typeof(IQMessageBuilderUser)));




            // The central model is a singleton. All three view models below receive the same
            // instance, so device state seen on one page is the same on the others.
            container.RegisterType<IDsrcRSE622Model, DsrcRSE622Model>(new ContainerControlledLifetimeManager(),
                                                                                        new InjectionConstructor(typeof(IRSE622DataProvider),
                                                                                                                 typeof(IInitializeDevice),
                                                                                                                 typeof(IBstTransaction),
                                                                                                                 typeof(IEchoTransaction),
                                                                                                                 typeof(IRtmTransaction),
                                                                                                                 typeof(IRSE622CardDataProvider),
                                                                                                                 typeof(IValidateRtmData),
                                                                                                                 typeof(IKeepAliveProcess),
                                                                                                                 typeof(IDSRCTesterDatabaseProvider)));

            // IPageViewContext has no registration in this method, so it must be resolvable from
            // the MEF catalog added below or by Unity's own rules at resolve time.
            container.RegisterType<IDetectRSE622ViewModel, DetectRSE622ViewModel>(new ContainerControlledLifetimeManager(),
                                                                               new InjectionConstructor(typeof(IDsrcRSE622Model),
                                                                                                         typeof(IPageViewContext),
                                                                                                         typeof(IPortConfiguration),
                                                                                                         typeof(IPortRepository)));

            container.RegisterType<IDetectDsrcRSE622ViewModel, DetectDsrcRSE622ViewModel>(new ContainerControlledLifetimeManager(),
                                                                               new InjectionConstructor(typeof(IDsrcRSE622Model),
                                                                                                        typeof(IPageViewContext),
                                                                                                        typeof(IViewModelUtils)));

            container.RegisterType<IDsrcRSE622TransactionViewModel, DsrcRSE622TransactionViewModel>(new ContainerControlledLifetimeManager(),
                                                                               new InjectionConstructor(typeof(IDsrcRSE622Model),
                                                                                                        typeof(IPageViewContext)));

            // Only assemblies in the application folder that match these name patterns are scanned
            // for MEF parts; a plugin with another file name is not picked up.
            var catalog = new AggregateCatalog(
                            new DirectoryCatalog(path, "*Attributes.dll"),
                            new DirectoryCatalog(path, "*ApplicationFramework.Plugins.dll"),
                            new DirectoryCatalog(path, "*DSRC622.Libraries.PL.WizardDefinitions.dll"));

            // The MefContrib extension lets Unity resolve parts exported from the catalog
            // assemblies alongside the registrations above.
            container.RegisterCatalog(catalog);

            return container;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// The assemblies collected here are the ones LocateForModelType searches. A view class has
        /// to be exported from one of them to be found.
        /// </summary>
        protected override IEnumerable<Assembly> SelectAssemblies()
        {
            // Index 0 must stay the entry assembly because its referenced assemblies are added
            // next. LoadFrom resolves the file names against the application folder.
            var baseDir = AppDomain.CurrentDomain.BaseDirectory;
            var listOfAssemblies = new List<Assembly> { Assembly.GetEntryAssembly(), Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Applications.DSRC622.Libraries.UI.dll")) };
            // Loads every assembly the entry assembly references. Any one that cannot be loaded
            // throws here and stops startup.
            listOfAssemblies.AddRange(listOfAssemblies[0].GetReferencedAssemblies().Select(Assembly.Load));
            listOfAssemblies.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.UI.dll")));
            listOfAssemblies.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.dll")));
            listOfAssemblies.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.Base.dll")));
            Caliburn.Micro.AssemblySource.Instance.AddRange(listOfAssemblies);
            return base.SelectAssemblies();
        }

        /// <summary>
        /// Runs after the constructor, so the container is already built.
        /// </summary>
        protected override void OnStartup(object sender, StartupEventArgs e)
        {
            Trace.WriteLine("[ApplicationBootstrapper] Start of on start up ----------------------------------");
            // Indexes 1 and 2 require the application's resources to have at least three merged
            // dictionaries. With fewer, startup fails with an index exception.
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[1], "Generic", "Fenmerex.WP.Themes");
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[2], "/Images/T10/T10", "Fenmerex.WP.Themes");

            Trace.WriteLine("Calling Database to Set Culture ----------------------------------");

            // Set display language of application first after it's on start up
            IAppEnvironmentDataProvider appEnvironmentDataProvider = this.unity.Resolve<IAppEnvironmentDataProvider>();
            // Set before ShowWizard so that views created for the wizard already use the chosen
            // culture.
            Utils.SetCulture(appEnvironmentDataProvider.GetCurrentLanguage().CultureCode);
            Trace.WriteLine("After Setting Culture Starting to show wizard----------------------------------");

            this.ShowWizard();  
        }

        /// <summary>
        /// Marking the exception handled keeps the dispatcher, and with it the application, running
        /// after the exception has been reported.
        /// </summary>
        protected override void OnUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            HandleUnhandledException(e.Exception);
            e.Handled = true;
        }

        #endregion

        #region Methods

        private void ShowWizard()
        {
            ScreenLayout.SetScreenOrientation(5); // landscape or landscape flipped
            // The key is passed to GetInstance, which resolves the registration with the name
            // "startupwizard".
            WM.ShowDialog(IoC.Get<IWizardShellViewModel>("startupwizard"));
        }

        /// <summary>
        /// Maps a view-model type to a view name and searches for it in AssemblySource. For
        /// example,
        /// Fenmerex.WP.Applications.DSRC622.Libraries.PL.ViewModels.Pages.DetectRSE622ViewModel
        /// becomes …Libraries.UI.Views.Pages.DetectRSE622View. With the context "Detail" it becomes
        /// …UI.Views.Pages.DetectRSE622.Detail.
        /// </summary>
        private static UIElement LocateForModelType(Type modelType, DependencyObject displayLocation, object context)
        {
            if (modelType == null)
                return new TextBlock { Text = string.Format("No model type supplied!") };

            // Cuts the generic arity suffix starting at the backtick, so Foo`1 becomes Foo. Then
            // it removes every occurrence of "Model", which also affects namespace segments like
            // ViewModels and any type name containing Model.
            var viewTypeName = modelType.FullName.Substring(0, modelType.FullName.IndexOf("`", StringComparison.Ordinal) < 0 ? modelType.FullName.Length 
                                                                                                                            : modelType.FullName.IndexOf("`", StringComparison.Ordinal)).Replace("Model", string.Empty);
            viewTypeName = viewTypeName.Replace(".PL.", ".UI.");
            if (context != null)
            {
                // Drops the last four characters, the trailing "View", before appending the
                // context. A name shorter than four characters would throw here.
                viewTypeName = viewTypeName.Remove(viewTypeName.Length - 4, 4);
                viewTypeName = viewTypeName + "." + context;
            }

            // Matches on the exact full name and returns the first hit in AssemblySource order.
            var viewType = AssemblySource.Instance
                                        .SelectMany(assembly => assembly.GetExportedTypes(), (assembly, type) => new { assembly, type })
                                        .Where(e => e.type.FullName == viewTypeName)
                                        .Select(e => e.type)
                                        .FirstOrDefault();
            if (viewType != null)
                return ViewLocator.GetOrCreateViewType(viewType);

            // Retries with the base type, so a view model without its own view uses its base
            // class's view. If nothing matches up to System.Object, the TextBlock names the last
            // name tried.
            return modelType.BaseType != null ? LocateForModelType(modelType.BaseType, displayLocation, context)
                                                : new TextBlock { Text = string.Format("{0} not found.", viewTypeName) };
        }

        protected override void BuildUp(object instance)
        {
            // Uses the runtime type of the instance, so members declared on a derived type are
            // injected too.
            this.unity.BuildUp(instance.GetType(), instance);
        }

        protected override object GetInstance(Type serviceType, string key)
        {
            // A null key resolves the unnamed registration. Unity throws its own exception when
            // resolution fails, so the branch below only covers a null result.
            var instance = this.unity.Resolve(serviceType, key);
            if (instance != null) return instance;
            throw new ApplicationException(string.Format("Could not locate any instances of contract {0}", serviceType));
        }

        protected override IEnumerable<object> GetAllInstances(Type serviceType)
        {
            // Unity's ResolveAll returns the named registrations of the type. The unnamed default
            // registration is not included in the result.
            return this.unity.ResolveAll(serviceType);
        }
        #endregion

    }
}
