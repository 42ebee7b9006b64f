/*
 * Runs a Caliburn Micro bootstrapper backed by a Unity container, which also serves MEF exports
 * found in plugin DLLs in the base directory. The constructor points the IoC helper's delegates at
 * this class's GetInstance, GetAllInstances and BuildUp. Outside design mode it also builds the
 * container and passes itself to EA.Subscribe. At startup it merges theme resources, sets the
 * culture from the environment data provider and shows the startup wizard through WM. Dispatcher
 * exceptions and published ThreadingExceptionMessages share one handler that unwraps, traces, logs
 * and republishes them. View lookup is replaced by a name mapping from view model types to view
 * types.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Caliburn.Micro;
using MefContrib.Integration.Unity;
using Unity;
using Unity.Injection;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataProviders;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.DA.DataProviders;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Themes;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Applications.CrossReference.Host
{
    ///<summary>
    /// This class uses Caliburn Micro as the underlying framework. Two reference points are defined here
    /// as entry points into Caliburn Micro.  If there are process points that must occur before
    /// Caliburn processes its logic, work can be done for that here.
    ///</summary>
    ///<remarks>http://www.caliburnmicro.com/documentation/bootstrapper</remarks>
    internal sealed class ApplicationBootstrapper : Bootstrapper,
                                                    IHandle<ThreadingExceptionMessage>
    {
        /// <summary>
        /// Left null in design mode, because BuildContainer is only called outside it; OnStartup,
        /// BuildUp, GetInstance and GetAllInstances all read it.
        /// </summary>
        private readonly IUnityContainer unity;

        public ApplicationBootstrapper()
            : base( true )
        {
            Trace.WriteLine( "[ApplicationBootstrapper] constructor entered ----------------------------------" );

            IoC.GetInstance = GetInstance;
            IoC.GetAllInstances = GetAllInstances;
            IoC.BuildUp = BuildUp;

            if ( !Caliburn.Micro.Execute.InDesignMode )
            {
                unity = BuildContainer();
                // This goes through the GetInstance delegate assigned above, so it must come after
                // unity is set; the resolved collection is not kept.
                IoC.Get<IEnumerable<IPartImportsSatisfiedNotification>>();
                // This class implements IHandle<ThreadingExceptionMessage>, so HandleAsync below
                // is the method tied to this subscription.
                EA.Subscribe( this );
            }

            // Assigned in design mode as well, so the custom view naming in LocateForModelType
            // applies in both modes.
            ViewLocator.LocateForModelType = LocateForModelType;
        }
        // Caliburn Bootstrapper entry point override #1
        protected override void OnStartup( object sender, StartupEventArgs e )
        {
            /*** Apply resources ***/
            SharedResources.AddResourceDictionary( Application.Current.Resources.MergedDictionaries[1], "Generic", "Fenmerex.WP.Themes" );
            // Indices 1 to 3 require App.xaml to merge at least four dictionaries in this order;
            // index 0 is not touched.
            SharedResources.AddResourceDictionary( Application.Current.Resources.MergedDictionaries[2], "/Images/T10/T10", "Fenmerex.WP.Themes" );
            SharedResources.AddResourceDictionary( Application.Current.Resources.MergedDictionaries[3], "/Images/T10/Keypad_Landscape/T10_Keypad_Landscape", "Fenmerex.WP.Themes" );

            /* Set regional settings */
            var environmentDataProvider = unity.Resolve<IAppEnvironmentDataProvider>();
            // The culture is set before ShowWizard, so the wizard's views are created under it.
            Utils.SetCulture( environmentDataProvider.GetCurrentLanguage().CultureCode );

            ShowWizard();
        }

        // Caliburn Bootstrapper entry point override #2
        protected override void OnUnhandledException( object sender, DispatcherUnhandledExceptionEventArgs e )
        {
            HandleUnhandledException( e.Exception );
            // Marking the exception handled keeps WPF's default unhandled-exception behaviour from
            // ending the application after it has been reported.
            e.Handled = true;
        }

        /// <summary>
        /// Gives ThreadingExceptionMessage exceptions the same handling as dispatcher exceptions
        /// and completes synchronously.
        /// </summary>
        public Task HandleAsync( ThreadingExceptionMessage message, CancellationToken cancellationToken )
        {
            HandleUnhandledException( message.ThreadException );
            return Task.CompletedTask;
        }
        
        private void HandleUnhandledException( Exception exp )
        {
            // Unwraps reflection wrappers, e.g. TargetInvocationException around
            // TargetInvocationException around InvalidOperationException reports the
            // InvalidOperationException; it stops at a wrapper that has no inner exception.
            while ( exp is TargetInvocationException && exp.InnerException != null)
            {
                exp = exp.InnerException;
            }
            Trace.TraceInformation( "CrossReference::ApplicationBootstrapper::HandleUnhandledException : {0} : {1}", exp.GetType(), exp.Message);
            string source = ConfigurationManager.AppSettings["EventSourceName"];
            // Needs the "EventSourceName" setting to name an event log source that already exists,
            // otherwise this write throws; that throw is caught and traced here.
            try
            {
                EventLog.WriteEntry( source, exp.ToString(), EventLogEntryType.Error);
            }
            catch ( Exception logExp )
            {
                Trace.TraceWarning( "CrossReference::ApplicationBootstrapper::HandleUnhandledException : event log write failed : {0}", logExp.Message );
            }
            // Published through EA even when the event log write failed, so the display message
            // still goes out.
            EA.Publish( new DisplayExceptionToUserMessage( exp, EnumAppCode.CrossRef ) );
        }

        /// <summary>
        /// Sets the orientation first, then passes the view model resolved under the
        /// "startupwizard" key to WM.ShowDialog; GetInstance throws if that resolves to null.
        /// </summary>
        private void ShowWizard()
        {
            /*** Set the screen layout */
            ScreenLayout.SetScreenOrientation( EnumOrientationIndicator.PortraitFlipped );
            /*** Display the startup wizard ***/
            WM.ShowDialog( IoC.Get<IWizardShellViewModel>( "startupwizard" ) );
        }

        /// <summary>
        /// After RegisterCatalog the container resolves both its own registrations and the MEF
        /// parts in the catalog.
        /// </summary>
        private static IUnityContainer BuildContainer()
        {
            var container = new UnityContainer();

            // Read in the server name and database name 
            string serverName = ConfigurationManager.AppSettings["ServerName"];
            // Both settings are read once here and bound as the constructor arguments of
            // AppEnvironmentDataProvider.
            string databaseName = ConfigurationManager.AppSettings["DatabaseName"];

            /*** Use dependency injection  for the input parameters of
             *   objects that it instantiates ***/
            container.RegisterInstance<IUnityContainer>(container);//needed for extension discovery
            // Registered as instances, so every resolve of IWindowManager or IEventAggregator
            // returns these same two objects.
            container.RegisterInstance( typeof( IWindowManager ), new WindowManager() );
            container.RegisterInstance( typeof( IEventAggregator ), new EventAggregator() );

            // With no lifetime manager given, each Resolve builds a new provider from the two
            // configured strings.
            container.RegisterType<IAppEnvironmentDataProvider, AppEnvironmentDataProvider>(new InjectionConstructor(serverName, databaseName));

            // Plugins are found in the application's base directory, whatever the working
            // directory is.
            string binFolder = AppDomain.CurrentDomain.BaseDirectory;
            // Only DLLs in the base directory whose names match these three patterns are scanned
            // for MEF parts.
            var catalog = new AggregateCatalog(
                new DirectoryCatalog(binFolder, "*Attributes.dll"),
                new DirectoryCatalog(binFolder, "*ApplicationFramework.Plugins.dll"),
                new DirectoryCatalog(binFolder, "*CrossReference.Libraries.PL.WizardDefinitions.dll")
            );
            container.RegisterCatalog(catalog);
            return container;
        }
        /// <summary>
        /// Fills AssemblySource with the entry assembly, the CrossReference UI library, the entry
        /// assembly's references and three framework UI libraries; LocateForModelType searches
        /// exactly this set for views.
        /// </summary>
        protected override IEnumerable<Assembly> SelectAssemblies()
        {
            var baseDir = AppDomain.CurrentDomain.BaseDirectory;
            var newAssemblyList = new List<Assembly>
            {
                Assembly.GetEntryAssembly(),
                Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Applications.CrossReference.Libraries.UI.dll"))
            };

            var entryReferences = newAssemblyList[0].GetReferencedAssemblies();
            // References are loaded by name through normal probing, unlike the explicit LoadFrom
            // paths; a reference that cannot be found makes Load throw.
            newAssemblyList.AddRange(entryReferences.Select(Assembly.Load));

            newAssemblyList.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.UI.dll")));
            newAssemblyList.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.dll")));
            newAssemblyList.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.Base.dll")));
            
            AssemblySource.Instance.AddRange(newAssemblyList);
            return base.SelectAssemblies();
        }
        /// <summary>
        /// Maps a view model type to a view type name and searches AssemblySource for it, retrying
        /// with each base type until a match is found or the hierarchy ends.
        /// </summary>
        private static UIElement LocateForModelType(Type modelType, DependencyObject displayLocation, object context)
        {
            if ( modelType == null )
                return new TextBlock { Text = String.Format( "No model type supplied!" ) };

            // Cuts at the first backtick and removes every "Model", then swaps .PL. for .UI.:
            // A.PL.OrderViewModel`1 becomes A.PL.OrderView, then A.UI.OrderView. A "Model" inside
            // the namespace is removed too.
            string viewTypeName = modelType.FullName.Substring( 0, modelType.FullName.IndexOf( "`", System.StringComparison.Ordinal ) < 0 ? modelType.FullName.Length : modelType.FullName.IndexOf( "`", System.StringComparison.Ordinal ) ).Replace( "Model", String.Empty );
            viewTypeName = viewTypeName.Replace(".PL.", ".UI.");
            
            if(context != null)
            {
                // Replaces the last four characters with "." plus the context, e.g. A.UI.OrderView
                // with context Edit becomes A.UI.Order.Edit.
                viewTypeName = viewTypeName.Remove(viewTypeName.Length - 4, 4);
                viewTypeName = viewTypeName + "." + context;
            }
            // Only exported types are compared, by full name, and the first match in
            // AssemblySource order wins.
            var viewType = AssemblySource.Instance.SelectMany(assembly => assembly.GetExportedTypes(), (assembly, type) => new { assembly, type }).Where(e => e.type.FullName == viewTypeName).Select(e => e.type).FirstOrDefault();

            if ( viewType != null ) return ViewLocator.GetOrCreateViewType( viewType );

            // For classes without a context, the last attempt is System.Object, whose BaseType is
            // null, so the fallback usually reads "System.Object not found."
            return modelType.BaseType == null ? new TextBlock { Text = string.Format( "{0} not found.", viewTypeName ) } : LocateForModelType( modelType.BaseType, displayLocation, context );
        }
        /// <summary>
        /// Injects into the existing object using its runtime type rather than the static type.
        /// </summary>
        protected override void BuildUp( object instance )
        {
            unity.BuildUp( instance.GetType(), instance );
        }
        protected override object GetInstance( Type serviceType, string key )
        {
            var instance = unity.Resolve( serviceType, key );
            if ( instance == null )
                throw new ApplicationException( String.Format( "Could not locate any instances of contract {0}", serviceType ) );
            return instance;
        }
        /// <summary>
        /// Passes straight through to unity.ResolveAll, without the null check that GetInstance
        /// applies.
        /// </summary>
        protected override IEnumerable<object> GetAllInstances( Type serviceType )
        {
            return unity.ResolveAll( serviceType );
        }
    }
}
