using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;


namespace Fenmerex.WP.Common.Attributes
{
  /// <summary>
  /// Bootstrapper exported to the MEF container.
  /// </summary>
  [Export(typeof(IPartImportsSatisfiedNotification))]
  public sealed class PluginBootstrapper : IPartImportsSatisfiedNotification
	{          
    /// <summary>Starting application root location.</summary>
    private const string appRoot = @".\";

    /// <summary>
    /// Method that will be called by the container when all imports is satisfied.
    /// </summary>
    public void OnImportsSatisfied()
    {
      // Called by MEF once this part's imports are set. BuildContainer has no body, so this call
      // has no effect at present.
      BuildContainer();
    }

    /// <summary>
    /// Build the MEF container based off the application being hosted.
    /// </summary>
    private static void BuildContainer()
    {
    }
  }
}
