using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics.CodeAnalysis;
using Unity;
using Fenmerex.WP.Applications.WirelessPhotocellTest.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WirelessPhotocellTest.Libraries.BL.Models;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using MefContrib.Integration.Unity;

namespace Fenmerex.WP.Applications.WirelessPhotocellTest.Libraries.BL
{
    /// <summary>
    /// Controls loading of modules.
    /// </summary>
    [Export(typeof(IPartImportsSatisfiedNotification))]
    public sealed class PluginBootstrapper : IPartImportsSatisfiedNotification
    {
        #region IPartImportsSatisfiedNotification Members

        /// <summary>
        /// Called when part imports are satisfied.
        /// </summary>
        public void OnImportsSatisfied()
        {
            // Set up the IOC container
            BuildContainer();

            // This forces instatiation of all parts in the catalog that implement IPartImportsSatisfiedNotification
            // This in turn causes their registration
            // This must not be replaced with a Pub/Sub pattern because it runs the OnImportsSatisfied method in the 
            // modules, which does not get called before Pub/Sub is defined
            IoC.Get<IEnumerable<IPartImportsSatisfiedNotification>>();
        }

        /// <summary>Builds the inversion of control container.</summary>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.IO.Path.GetFileName(System.String)", Justification = "Path string are ASCII based.")]
        private static void BuildContainer()
        {
            var iocContainer = IoC.Get<IUnityContainer>();

            // Only the DA assembly with this exact file name, found in the application's base
            // directory, is loaded, whatever the working directory is.
            var directoryCatalog = new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "Fenmerex.WP.Applications.WirelessPhotocellTest.Libraries.DA.dll");

            // Makes the MEF parts of that assembly available through the Unity container, so the
            // constructor dependencies of the model, such as the database and settings providers,
            // can be resolved. BuildContainer must run before the IoC.Get call in
            // OnImportsSatisfied.
            iocContainer.RegisterCatalog(directoryCatalog, false);
        }

        #endregion
    }
}
