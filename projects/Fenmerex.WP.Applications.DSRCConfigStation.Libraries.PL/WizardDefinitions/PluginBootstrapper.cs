using System.ComponentModel.Composition;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.WizardDefinitions;
using Unity;

namespace Fenmerex.WP.Applications.DSRCConfigStation.Libraries.PL.WizardDefinitions
{
  /// <summary>
  /// Handles plugin loading
  /// </summary>
  [Export(typeof(IPartImportsSatisfiedNotification))]
  public sealed class PluginBootstrapper : IPartImportsSatisfiedNotification
  {
    /// <summary>
    /// Called when plugin has been loaded
    /// </summary>
    public void OnImportsSatisfied()
    {
      // Runs once MEF has satisfied this part's imports, so registration happens as the plugin
      // loads.
      BuildContainer();
    }

    /// <summary>
    /// Builds the container
    /// </summary>
    static void BuildContainer()
    {
      // Uses the Unity container held by the Caliburn.Micro IoC locator, so the mapping below
      // lands in the container the host application resolves from.
      var mappings = IoC.Get<IUnityContainer>();

      // Maps the default wizard contract to this definition; the wizard definition is created by
      // the container, not here.
      mappings.RegisterType<IDefaultWizardDefinition, DSRCConfigStationWizardDefinition>();
    }
  }
}
