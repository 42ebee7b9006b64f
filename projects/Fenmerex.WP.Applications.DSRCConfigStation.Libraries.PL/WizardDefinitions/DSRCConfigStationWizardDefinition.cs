using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Applications.DSRCConfigStation.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.DSRCConfigStation.Libraries.PL.ViewModels.Pages;
using CaliburnMicroExtensions = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.DSRCConfigStation.Libraries.PL.WizardDefinitions
{
  /// <summary>
  /// DSRC Config Station Wizard Definition
  /// </summary>
  public class DSRCConfigStationWizardDefinition : WizardDefinitionBase,
                                                   IDefaultWizardDefinition,
                                                   IHandle<ErrorDescriptionMessage>
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public DSRCConfigStationWizardDefinition()
    {
      // Subscribes on the shared event aggregator so HandleAsync receives every
      // ErrorDescriptionMessage published in the application.
      CaliburnMicroExtensions.EA.Subscribe(this);

      // Ties this wizard to its own help file section, so help opened from any of its pages lands
      // on this application's description.
      HelpFileSection = EnumHelpFileSection.APPDESC_DSRC_CONFIG_STATION;
    }

    /// <summary>
    /// This method follows the "Make Wizard Able DSL" syntax as defined in the WizardFramework Project Documentation attachment in the parent project object (6666).
    /// https://www.visualstudio.com/en-us/docs/work/backlogs/office/add-attachments.
    /// Further documentation for this syntax can be found in the Wizard Framework Project documentation in the parent task.
    /// </summary>
    /// <returns></returns>
    protected override IList<Lazy<IPageViewModel>> InitialisePages()
    {
      // The same view model type is added twice, so the first two steps share one class; each
      // instance decides what to do from the model's Connected state when its view loads.
      return MakeWizard()
        .WithModelOfType<IDSRCConfigStationModel>()

        .AddPageOfType<DSRCConfigStationViewModel>()
          .WithDescription(WPResources.DSRCConfigStation)

        .AddPageOfType<DSRCConfigStationViewModel>()
          .WithDescription(WPResources.DSRCConfigStation)

        .EndsWithPageOfType<DSRCConfigsViewModel>()
          .WithDescription(WPResources.FenmerexConfigurations);
    }

    /// <summary>
    /// Asynchronous Event Handling method for when Error Description Messages are fired across the application
    /// </summary>
    /// <param name="message"> Error Description Message </param>
    /// <param name="cancellationToken"> Cancellation token for asynchronous method </param>
    /// <returns></returns>
    public Task HandleAsync(ErrorDescriptionMessage message, CancellationToken cancellationToken)
    {
      // Only writes the error details to the debug output and completes at once; the message is
      // not consumed or altered here.
      Debug.WriteLine("==================================");
      Debug.WriteLine("Error Description Message Caught: ");
      Debug.WriteLine(message.ExceptionMessage);
      Debug.WriteLine(message.ExceptionInnerMessage);
      Debug.WriteLine(message.ExceptionStackTrace);
      Debug.WriteLine("==================================");
      return Task.CompletedTask;
    }
  }
}
