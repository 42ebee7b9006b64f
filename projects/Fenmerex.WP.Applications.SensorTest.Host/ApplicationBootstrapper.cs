/*
 * Sets up the SensorTest WPF host on top of the framework's AppBootstrapper. The constructor hands
 * DoAppContainerRegistrations to the base class and replaces Caliburn's model-to-view lookup.
 * SelectAssemblies fills AssemblySource with the host, UI, framework and keyboard assemblies, and
 * LocateForModelType later searches those for view types. OnStartup resolves the environment data
 * provider from the container, which therefore must already hold the registrations made here,
 * before showing the wizard. Threading exceptions posted as messages are filtered by error code
 * and then passed to the shared exception handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using MefContrib.Integration.Unity;
using Unity;
using Unity.Injection;
using Fenmerex.WP.Applications.SensorTest.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SensorTest.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.SensorTest.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SensorTest.Libraries.BL.Models;
using Fenmerex.WP.Applications.SensorTest.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.SensorTest.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.SensorTest.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.SensorTest.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.Interfaces;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Libraries.ComAllocationManager;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.XCut;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataProviders;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.DA.DataProviders;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.Host;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.Host.ExceptionHandling;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.SensorTest.Host
{
    sealed class ApplicationBootstrapper :
        AppBootstrapper, IHandle<ThreadingExceptionMessage>
    {
        #region Constructors

        /// <summary>
        /// The static registration method is passed as a delegate. It receives a Unity container,
        /// fills it and returns that same container.
        /// </summary>
        public ApplicationBootstrapper()
            : base(DoAppContainerRegistrations)
        {
            Trace.WriteLine("[ApplicationBootstrapper][CTOR] entered ----------------------------------");

            Trace.WriteLine("ApplicationBootstrapper running on thread id = " +
                            Thread.CurrentThread.ManagedThreadId);

           
            // From here on, every Caliburn view lookup for a model goes through
            // LocateForModelType, which replaces the default name-based convention.
            ViewLocator.LocateForModelType = LocateForModelType;

            Trace.TraceInformation("[ApplicationBootstrapper][CTOR] - finished");
        }

       

      

        #endregion

        #region Methods

        /// <summary>
        /// Names the same views DLL that SelectAssemblies also loads explicitly by path from the
        /// base directory.
        /// </summary>
        protected override IList<string> GetUnreferencedMvvmAssemblies()
        {
            return new List<string>
                       {
                           "Fenmerex.WP.Applications.SensorTest.Libraries.UI.dll",
                       };
        }

        protected override void OnStartup(object sender, StartupEventArgs e)
        {

            // Indexes 1 to 3 require App.xaml to merge at least four dictionaries, in this order;
            // otherwise these lines throw ArgumentOutOfRangeException.
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[1], "Generic", "Fenmerex.WP.Themes");
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[2], "/Images/T16/T16", "Fenmerex.WP.Themes");
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[3], "/Images/T5/T5", "Fenmerex.WP.Themes");
            RenesasCommsProcessor.InitialiseRenesas();
            // The provider is built with the ServerName and DatabaseName settings read in
            // DoAppContainerRegistrations, so the language comes from that database.
            var dataProvider = Unity.Resolve<IAppEnvironmentDataProvider>();
            Utils.SetCulture(dataProvider.GetCurrentLanguage().CultureCode);

            AppBootstrapper.ShowWizard(true);
            

        }

        /// <summary>
        /// Handle the ThreadingExceptionMessage message. This allows presenters buried 
        /// in the ViewModels that are not part of the main event 
        /// loop (Dispatcher) to be able to signal exceptions and get them
        /// caught by the appbootstrapper.
        /// </summary>
        public System.Threading.Tasks.Task HandleAsync(ThreadingExceptionMessage message, System.Threading.CancellationToken cancellationToken)
        {
            // The cast on the next line assumes the exception is a SyleliaException; any other
            // type throws InvalidCastException before reaching the handler.
            Trace.WriteLine("--> SensorTest.ApplicationBootstrapper : handling ThreadingExceptionMessage for " + message.ThreadException.Source); 

            // Just ignore ERROR_NONE
            if (((SyleliaException)message.ThreadException).ErrorCode == EnumErrorCode.ERROR_NONE)
                return System.Threading.Tasks.Task.CompletedTask;

            

            // Codes other than ERROR_NONE reach the shared handler with a null sender. The
            // returned task is already complete, so publishers don't wait on the handling.
            ExceptionHandler.HandleUnhandledException(null, message.ThreadException);
            return System.Threading.Tasks.Task.CompletedTask;
        }

        public static IUnityContainer DoAppContainerRegistrations(IUnityContainer result)
        {
            Debug.WriteLine("In DoAppContainerRegistrations");

            // AppSettings gives null for a missing key, and the value is passed as is to the
            // provider's constructor.
            var dbServerName = ConfigurationManager.AppSettings["ServerName"];
            var dbName = ConfigurationManager.AppSettings["DatabaseName"];

         


            // RegisterInstance keeps one object, so every resolve of these interfaces returns the
            // same window manager and event aggregator.
            result.RegisterInstance<IWindowManager>(new WindowManager());
            result.RegisterInstance<IEventAggregator>(new EventAggregator());

            // An InjectionConstructor with values selects the constructor taking two strings and
            // passes these two settings to it.
            result.RegisterType<IAppEnvironmentDataProvider, AppEnvironmentDataProvider>(
                new InjectionConstructor(dbServerName, dbName));

            //Commport registrations
            result.RegisterInstance<IAllocationManager>(AllocationManager.Instance);
            // The type argument selects the constructor with one IAllocationManager parameter,
            // which Unity fills with AllocationManager.Instance. As a result, all four data
            // providers share that one allocation manager.
            result.RegisterType<ISensorTestDataProvider, SensorTestDataProvider>
                    (new InjectionConstructor(typeof(IAllocationManager)));
            result.RegisterType<ICableTestDataProvider, CableTestDataProvider>
                (new InjectionConstructor(typeof(IAllocationManager)));
            result.RegisterType<ISensorInformationDataProvider, SensorInformationDataProvider>
                 (new InjectionConstructor(typeof(IAllocationManager)));
            result.RegisterType<ISensorDividerDataProvider, SensorDividerDataProvider>
                 (new InjectionConstructor(typeof(IAllocationManager)));

            // Without an InjectionConstructor, Unity chooses the constructor itself and resolves
            // its parameters from the container.
            result.RegisterType<ISensorAndCableTestModel, SensorAndCableTestModel>();
            // Each model is tied to its matching data provider, so resolving a model builds the
            // chain model, provider, allocation manager.
            result.RegisterType<ISensorTestModel, SensorTestModel>(new InjectionConstructor(typeof(ISensorTestDataProvider)));
            result.RegisterType<ICableTestModel, CableTestModel>(new InjectionConstructor(typeof(ICableTestDataProvider)));
            result.RegisterType<ISensorInformationModel, SensorInformationModel>(new InjectionConstructor(typeof(ISensorInformationDataProvider)));
            result.RegisterType<ISensorDividerModel, SensorDividerModel>(new InjectionConstructor(typeof(ISensorDividerDataProvider)));

            result.RegisterType<ISensorAndCableTestViewModel, SensorAndCableTestViewModel>();
             // IPageViewContext must be resolvable from the container whenever this view model is
             // built, or resolution fails.
             result.RegisterType<ISensorTestViewModel, SensorTestViewModel>(new InjectionConstructor(typeof(ISensorTestModel), typeof(IPageViewContext)));
            result.RegisterType<ICableTestViewModel, CableTestViewModel>();
            result.RegisterType<ISensorInformationViewModel, SensorInformationViewModel>
                (new InjectionConstructor(typeof(ISensorInformationModel)));

            // A concrete type with no interface is registered so the keyboard shell can be
            // resolved directly, with a new instance each time.
            result.RegisterType<KeyboardShellViewModel>();
            result.RegisterType<IKeypadViewModel, KeyboardViewModel>();

            // Comparing this count with the one logged after RegisterCatalog shows how many
            // assemblies the directory catalogs loaded.
            Trace.WriteLine(
              string.Format("ApplicationBootstrapper.BuildContainer() - BEFORE MEF: {0} assemblies loaded",
                            AppDomain.CurrentDomain.GetAssemblies().Length));

            // Plugins are looked up in the exe folder, not in the current working directory, so
            // the launch directory does not matter.
            var directory = AppDomain.CurrentDomain.BaseDirectory;
           
            // Each pattern matches any DLL in the base directory whose name ends with that text.
            // RegisterCatalog makes the MEF parts they export resolvable through the Unity
            // container.
            var catalog = new AggregateCatalog(
               

                new DirectoryCatalog(directory, "*Attributes.dll"),
                new DirectoryCatalog(directory, "*SensorTest.Libraries.PL.WizardDefinitions.dll"),
                new DirectoryCatalog(directory, "*ApplicationFramework.Plugins.dll")
                );
            result.RegisterCatalog(catalog);

            Trace.WriteLine(
                    string.Format("ApplicationBootstrapper.BuildContainer() - AFTER MEF {0} assemblies loaded",
                                  AppDomain.CurrentDomain.GetAssemblies().Length));
            // Returns the same container it was given, now filled.
            return result;
        }

        protected override IEnumerable<Assembly> SelectAssemblies()
        {
            Trace.WriteLine("[ApplicationBootstrapper][SelectAssemblies]");
            var baseDir = AppDomain.CurrentDomain.BaseDirectory;

            // Loading by full path under the base directory means a missing DLL throws
            // FileNotFoundException when the assemblies are selected.
            List<Assembly> assemblies = new List<Assembly>
                                            {
                                                 //SensorTest
                Assembly.GetEntryAssembly(),
                Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Applications.SensorTest.Libraries.UI.dll")),
                                            };
            var referencedAssemblies = assemblies[0].GetReferencedAssemblies();
            // Adds every assembly the entry assembly references. Duplicates of entries already in
            // the list are not removed.
            assemblies.AddRange(referencedAssemblies.Select(Assembly.Load));
            assemblies.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.UI.dll")));
            assemblies.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.dll")));
            assemblies.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.Base.dll")));
            assemblies.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "FenmeRex.WP.Common.Controls.KeyboardControl.dll")));

            // LocateForModelType searches exactly this set. The method's return value is whatever
            // the base class selects.
            AssemblySource.Instance.AddRange(assemblies);
            return base.SelectAssemblies();
        }

        #endregion

       
        /// <summary>
        /// We need to handle the case of having a given specialisation overriden
        /// such as SensorTest.UI.SensorTestView.SensorTestView9BY12Inch need to be resolved
        /// to SensorTest.UI.SensorTestView.SensorTestView8BY10Inch when the current
        /// context is 8 by 10 inch.
        /// 
        /// We also need to get rid of the hard wired "Model" string when we go from look up
        /// the Model in the model to find the View = e.g. SensorTestModel -> SensorTestView
        /// </summary>
        /// <param name="modelType"> </param>
        /// <param name="displayLocation"> </param>
        /// <param name="context"> </param>
        /// <returns> </returns>
        static UIElement LocateForModelType(Type modelType, DependencyObject displayLocation, object context)
        {
            Debug.WriteLine("[ApplicationBootstrapper][LocateForModelType]");

            // A null model returns a placeholder TextBlock instead of throwing, so the screen
            // shows the problem.
            if (modelType == null)
            {
                var view = new TextBlock {Text = string.Format("No model type supplied!")};
                return view;
            }

            //Cut off any generic arity suffix and drop the "Model" part of the name
            int genericMarker = modelType.FullName.IndexOf("`", StringComparison.Ordinal);
            // Every occurrence of "Model" is removed, not only the suffix. For example,
            // ...SensorTest.Libraries.PL.ViewModels.Pages.MKIII.SensorTestViewModel becomes
            // ...PL.Views.Pages.MKIII.SensorTestView, and then
            // ...UI.Views.Pages.MKIII.SensorTestView after the .PL. to .UI. swap.
            string viewTypeName = modelType.FullName
                .Substring(0, genericMarker < 0 ? modelType.FullName.Length : genericMarker)
                .Replace("Model", string.Empty);

            //The UI project holds the views, the PL project the presentational logic
            viewTypeName = viewTypeName.Replace(".PL.", ".UI.");

            if (context != null)
            {
                // Drops the last four characters, normally "View", and appends the context's
                // string form. For example, a context "Small" gives ...MKIII.SensorTest.Small. A
                // name shorter than four characters throws here.
                viewTypeName = viewTypeName.Remove(viewTypeName.Length - 4, 4);
                viewTypeName = viewTypeName + "." + context;
            }
            
            // This scans every exported type of every assembly on each call and takes the first
            // exact full-name match, so a duplicated assembly does not change the result.
            Type typeFound = AssemblySource.Instance.SelectMany(assembly => assembly.GetExportedTypes(), (assembly, type) => new { assembly, type }).Where(e => e.type.FullName == viewTypeName).Select(e => e.type).FirstOrDefault();
            if (typeFound != null)
                return ViewLocator.GetOrCreateViewType.Invoke(typeFound);//Create the view using Caliburn
            
            // Recursion walks up the class chain until a view matches. For classes it ends at
            // System.Object, whose BaseType is null; interfaces stop at once.
            if (modelType.BaseType != null)
            {
                // Return view for base model type
                return LocateForModelType(modelType.BaseType, displayLocation, context);
            }

            // The name shown comes from the last type tried. For a class that is System.Object, so
            // the text reads "System.Object not found.", or with a context, "System.Ob.<context>
            // not found."
            var notFoundView = new TextBlock{ Text = string.Format("{0} not found.", viewTypeName) };
            return notFoundView;
        }
    }
}
