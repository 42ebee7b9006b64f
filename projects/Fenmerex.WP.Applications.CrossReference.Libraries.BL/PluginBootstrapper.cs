/*
 * Once MEF has satisfied this exported part's imports, this code sets up the shared Unity
 * container. It maps the cross-reference model interface to its class and adds a MEF catalog over
 * one data-access assembly, so that exports found there can be resolved through Unity. It then
 * asks the IoC locator for every import-notification part.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using Unity;
using Unity.Injection;
using Fenmerex.WP.Applications.CrossReference.BL.Interfaces.Models;
using Fenmerex.WP.Applications.CrossReference.Libraries.BL.Models;
using Fenmerex.WP.Applications.CrossReference.Libraries.DA.Interfaces;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using MefContrib.Integration.Unity;

namespace Fenmerex.WP.Applications.CrossReference.Libraries.BL
{
	[Export(typeof (IPartImportsSatisfiedNotification))]
	public sealed class PluginBootstrapper : IPartImportsSatisfiedNotification
	{
		#region IPartImportsSatisfiedNotification Members

		public void OnImportsSatisfied()
		{
			BuildContainer();
			IoC.Get<IEnumerable<IPartImportsSatisfiedNotification>>();
		}

		private static void BuildContainer()
		{
			var container = IoC.Get<IUnityContainer>();

			// The model is built through its provider-taking constructor, so resolving it needs an
			// ICrossReferenceDataProvider from the container. That provider is looked up when the
			// model is resolved, not here, so registering the catalog afterwards still works.
			container.RegisterType<ICrossReferenceModel, CrossReferenceModel>(new InjectionConstructor(typeof (ICrossReferenceDataProvider)));


			// Only this single data-access assembly in the application's base directory is loaded,
			// not the whole application folder.
			var dir =
				new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory,
				                     "Fenmerex.WP.Applications.CrossReference.Libraries.DA.dll");
			container.RegisterCatalog(dir);
		}

		#endregion
	}
}
