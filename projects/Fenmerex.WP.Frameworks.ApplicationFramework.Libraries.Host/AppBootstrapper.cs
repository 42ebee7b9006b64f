/*
 * Sets up a Caliburn.Micro bootstrapper backed by a Unity container. The constructor points the
 * IoC delegates at this class and, outside design mode, builds the container with a
 * caller-supplied registration step. It also routes task, thread and app-domain exceptions to
 * ExceptionHandler. SelectAssemblies fills AssemblySource with the entry assembly, its references
 * and a fixed set of UI assemblies. LocateForModelType searches those assemblies' exported types
 * for a view whose name is derived from the view model's name, and falls back to base types
 * through LocateForModelBaseTypes. The two locator methods share the static
 * _currentViewLocatorSearch so that a failed search reports the first name tried.
 */
namespace Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.Host
{
	#region Using Directives

	using System;
	using System.Collections.Generic;
	using System.ComponentModel.Composition;
	using System.Diagnostics;
	using System.Linq;
	using System.Reflection;
	using System.Threading.Tasks;
	using System.Windows;
	using System.Windows.Threading;

	using Caliburn.Micro;

	using Unity;

	using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
	using Fenmerex.WP.Common.Utils;
	using Fenmerex.WP.Common.XCut.Constants;
	using Fenmerex.WP.Common.XCut.Enum;
	using Fenmerex.WP.Common.XCut.SyleliaExceptions;
	using Fenmerex.WP.Common.XCut.ThreadManager;
	using Fenmerex.WP.Common.XCut.ThreadingTpl;
	using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.Host.ExceptionHandling;
	using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;

	using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

	#endregion

	public partial class AppBootstrapper : Bootstrapper
	{
		#region Fields

		/// <summary>
		/// Assigned only outside design mode, so in the designer it stays null and the Unity
		/// property returns null.
		/// </summary>
		private readonly IUnityContainer _unity;
		private ThreadTaskFactory _tplThreadTaskFactory;
		private IWizardShellViewModel _wizardShellViewModel;
		private string _appUiAssemblyPath;
		#endregion

		#region Constructors and Destructors

		/// <summary>
		/// The IoC delegates point at GetInstance before the container exists, and _unity is
		/// assigned only after BuildContainer returns. So doAppContainerRegistrations must not
		/// resolve anything through IoC, because GetInstance would read a null container.
		/// </summary>
		protected AppBootstrapper(
			Func<IUnityContainer, IUnityContainer> doAppContainerRegistrations) :
				base(true)
		{
			IoC.GetInstance = this.GetInstance;
			IoC.GetAllInstances = this.GetAllInstances;
			IoC.BuildUp = this.BuildUp;

			ViewLocator.LocateForModelType = LocateForModelType;

			if (!Execute.InDesignMode)
			{
				this._unity = BuildContainer(doAppContainerRegistrations);
				// The resolved sequence is discarded, so this line matters only for what resolving
				// it does inside the container.
				IoC.Get<IEnumerable<IPartImportsSatisfiedNotification>>();
				EA.Subscribe(this);

				this._tplThreadTaskFactory = IoC.Get<ThreadTaskFactory>();
				this._tplThreadTaskFactory.TplTaskException +=
					ExceptionHandler.HandleTaskException;

				ThreadManager.Instance.ThreadException +=
					ExceptionHandler.HandleThreadManagerException;

				// Resolved by the key "startupwizard"; ShowWizard resolves the same key again on
				// its own instead of reading this field.
				this._wizardShellViewModel =
					IoC.Get<IWizardShellViewModel>("startupwizard");
			}

			// These two handlers are registered in design mode as well, unlike the handlers above.
			TaskScheduler.UnobservedTaskException +=
				ExceptionHandler.HandleUnobservedTaskException;
			AppDomain.CurrentDomain.UnhandledException +=
				ExceptionHandler.HandleAppDomainUnhandledException;
		}

		protected string AppUiAssemblyPath
		{
			get => this._appUiAssemblyPath;
			set => this._appUiAssemblyPath = value;
		}

		/// <summary>
		/// When landscapeOnly is set, it changes the screen orientation through ScreenLayout before
		/// showing the wizard. It then awaits the wizard dialog.
		/// </summary>
		protected static async void ShowWizard(bool landscapeOnly)
		{
			if (landscapeOnly)
			{
				ScreenLayout.SetScreenOrientation(5);
			}

			await WM.ShowDialogAsync(IoC.Get<IWizardShellViewModel>("startupwizard"));
		}

		#endregion
		#region Public Properties
		public IUnityContainer Unity
		{
			get
			{
				return this._unity;
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Registers the container itself, a window manager, an event aggregator, the
		/// ThreadTaskFactory instance and a new MessageTimings. MessageTimings computes its value
		/// in its constructor, so building the container runs that calculation. The container
		/// returned by the callback is the one used, so the callback may extend or replace the one
		/// passed in.
		/// </summary>
		private static IUnityContainer BuildContainer(
			Func<IUnityContainer, IUnityContainer> doAppContainerRegistrations)
		{
			Trace.TraceInformation("ApplicationBootstrapper.BuildContainer() - start");
			Trace.Indent();

			IUnityContainer appContainer = new UnityContainer();
				appContainer.RegisterInstance(appContainer);

			appContainer.RegisterInstance<IWindowManager>(new WindowManager());
			appContainer.RegisterInstance<IEventAggregator>(new EventAggregator());

			appContainer.RegisterInstance(ThreadTaskFactory.Instance);
			appContainer.RegisterInstance(new MessageTimings());
			appContainer = doAppContainerRegistrations(appContainer);

			return appContainer;
		}

		#endregion

		#region Methods

		protected override void BuildUp(object instance)
		{
			this.Unity.BuildUp(instance.GetType(), instance);
		}

		protected override object GetInstance(Type serviceType, string key)
		{
			// A null resolution becomes an ApplicationException that names the contract; key is
			// null for unnamed lookups.
			object instance = this.Unity.Resolve(serviceType, key);
			if (instance == null)
			{
				throw new ApplicationException(
					string.Format(
						"Could not locate any instances of contract {0}",
						serviceType));
			}

			return instance;
		}

		protected override IEnumerable<object> GetAllInstances(Type serviceType)
		{
			return this.Unity.ResolveAll(serviceType);
		}

		protected override IEnumerable<Assembly> SelectAssemblies()
		{
			// Outside the designer the file names are resolved against the application folder.
			string path = AppDomain.CurrentDomain.BaseDirectory;
			if (Execute.InDesignMode)
			{
				path = @"R:\Workshop_Platform\Output\Debug\";
			}

			// The entry assembly is kept at index 0, and the referenced-assembly step below reads
			// it from there.
			var ae = new List<Assembly>
			{
				Assembly.GetEntryAssembly()
			};
			foreach (string assembly in this.GetUnreferencedMvvmAssemblies())
			{
				ae.Add(Assembly.LoadFrom(path + assembly));
			}

		// GetEntryAssembly can return null, for example when the process is started by unmanaged
		// code; in that case no referenced assemblies are added.
		if (!Execute.InDesignMode && ae[0] != null)
			{
				AssemblyName[] assemblies = ae[0].GetReferencedAssemblies();
				ae.AddRange(assemblies.Select(Assembly.Load));
			}

			// Each file name is appended directly to path, so path must end with a directory
			// separator, as BaseDirectory normally does.
			ae.Add(Assembly.LoadFrom(path + "Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.UI.dll"));
			ae.Add(Assembly.LoadFrom(path + "Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.dll"));
			ae.Add(Assembly.LoadFrom(path + "Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.Base.dll"));
			ae.Add(Assembly.LoadFrom(path + "FenmeRex.WP.Common.Controls.KeyboardControl.dll"));
			// AssemblySource has to be filled before the base call, because LocateForModelType
			// searches AssemblySource.Instance for view types.
			AssemblySource.Instance.AddRange(ae);

			return base.SelectAssemblies();
		}

		/// <summary>
		/// Holds the first view name tried in a chain of base-type lookups; an empty value means no
		/// lookup is under way.
		/// </summary>
		private static string _currentViewLocatorSearch = string.Empty;

		private static UIElement LocateForModelType(
			Type modelType,
			DependencyObject displayLocation,
			object context)
		{
			UIElement view = null;
			if (modelType == null)
			{
				const string notSupplied = "ERROR: AppBootstrapper.LocateForModelType() No model type supplied!";
				Trace.WriteLine(notSupplied);

				throw new SyleliaException(notSupplied, EnumErrorCode.TooLong);
			}

			#region Replace FullName aspects
			// The name is cut at the generic backtick and every "Model" is removed, including
			// inside namespaces. For example, A.PL.FooViewModel`1 becomes A.PL.FooView, and the
			// next replacement gives A.UI.FooView.
			string viewTypeName = modelType.FullName.Substring(0,
				modelType.FullName.IndexOf("`") < 0 ? modelType.FullName.Length : modelType.FullName.IndexOf("`")).Replace("Model", string.Empty);
			viewTypeName = viewTypeName.Replace(".PL.", ".UI.");
			viewTypeName = viewTypeName.Replace("ViewStub", "View");
			viewTypeName = viewTypeName.Replace("Stub.UI", ".UI");
			viewTypeName = viewTypeName.Replace("Test.Stubs.UI", ".Libraries.UI.Views.Pages");

			// With a context, the view name A.UI.FooView and the context Edit give A.UI.Foo.Edit.
			if (context != null)
			{
				// strip the trailing "View", a 4 character string
				viewTypeName = viewTypeName.Remove(viewTypeName.Length - 4, 4);
				viewTypeName += "." + context;
			}
			#endregion

			// Only the outermost call records its name, because recursive calls for base types
			// find the field already set.
			if (_currentViewLocatorSearch == string.Empty)
				_currentViewLocatorSearch = viewTypeName;

			// Every call scans all exported types of every assembly in AssemblySource, compares
			// full names exactly and takes the first match.
			var viewType = AssemblySource.Instance
				.SelectMany(assembly => assembly.GetExportedTypes(), (assembly, type) => new { assembly, type })
				.Where(e => e.type.FullName == viewTypeName)
				.Select(e => e.type)
				.FirstOrDefault();

			if (viewType != null)
			{
				view = ViewLocator.GetOrCreateViewType(viewType);
			}
			else
			{
				view = LocateForModelBaseTypes(modelType, displayLocation, context, viewTypeName);
			}
			// Resetting here lets the next unrelated lookup record its own starting name.
			_currentViewLocatorSearch = string.Empty;

			Trace.WriteLine("View found: " + viewType);

			return view;
		}

		/// <summary>
		/// Find if a type's base class has a corresponding view and return that view.
		/// If not, log the search and throw an Sre Exception.
		/// </summary>
		/// <param name="modelType"></param>
		/// <param name="displayLocation"></param>
		/// <param name="context"></param>
		/// <param name="viewTypeName"></param>
		/// <returns></returns>
		static UIElement LocateForModelBaseTypes(Type modelType, DependencyObject displayLocation, object context, string viewTypeName)
		{
			UIElement view = null;
			// The walk stops at Screen or at a type with no base. So a view model that derives
			// directly from Screen and has no view of its own fails at once.
			if (modelType.BaseType != null && modelType.BaseType != typeof(Screen))
			{
				view = LocateForModelType(modelType.BaseType, displayLocation, context);
			}
			else
			{
				string noview =
					string.Format(
						"ERROR: {0} and view for base ViewModel type(s) not found.",
						_currentViewLocatorSearch);
				Trace.WriteLine(noview);

				// The field is cleared before throwing, so the next lookup does not report this
				// failed name.
				_currentViewLocatorSearch = string.Empty;
				throw new SyleliaException(noview, EnumErrorCode.TooLong);
			}

			_currentViewLocatorSearch = string.Empty;

			return view;
		}

		protected override void OnUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
		{
			ExceptionHandler.HandleUnhandledException(sender, e.Exception);

			// Marking the exception handled keeps WPF from shutting the application down after it
			// has been logged.
			e.Handled = true;
		}

		protected override void OnExit(object sender, EventArgs e)
		{
			Trace.WriteLine(sender.GetType() + " Application is exiting. Cleaning up threads and any unhandled exceptions.");

			// cancel any threads that are currently running, ensures any exception handlers in the actual
			// thread context has a chance to trigger
			ThreadManager.Instance.CancelAllThreads();

			// Logs the id and state of each operating-system thread still in the process after
			// cancellation.
			foreach (ProcessThread t in Process.GetCurrentProcess().Threads)
			{
				Trace.WriteLine("ProcessThread: id=" + t.Id + " -- " + t.ThreadState);
			}
		}

		#endregion
	}
}
