/*
 * Registers the wireless brake data-access parts in the shared Unity container when MEF
 * composition finishes. After that it resolves every exported notification part.
 */
namespace Fenmerex.WP.Applications.WirelessBrake.Libraries.BL
{
    using System.ComponentModel.Composition;
    using System.ComponentModel.Composition.Hosting;

    using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;

    using Unity;

    using MefContrib.Integration.Unity;

    /// <summary>
    /// Exported under this contract so MEF creates the class during composition and calls
    /// OnImportsSatisfied.
    /// </summary>
    [Export(typeof(IPartImportsSatisfiedNotification))]
    public sealed class PluginBootstrapper : IPartImportsSatisfiedNotification
    {
        public void OnImportsSatisfied()
        {
            // The container is filled first, so the parts resolved afterwards can use the
            // data-access types it registers.
            BuildContainer();

            // trigger Import PartImportsSatisfied
            var satisfiedNotifications = IoC.Get<System.Collections.Generic.IEnumerable<IPartImportsSatisfiedNotification>>();
        }

        private static void BuildContainer()
        {
            var container = IoC.Get<IUnityContainer>();
            // Only the named data-access assembly is loaded, and only from the application
            // folder, whatever the working directory is.
            var catalog = new DirectoryCatalog(System.AppDomain.CurrentDomain.BaseDirectory, "Fenmerex.WP.Applications.WirelessBrake.Libraries.DA.dll");
            // Parts found in that assembly become resolvable through the Unity container.
            container.RegisterCatalog(catalog, false);
        }
    }
}
