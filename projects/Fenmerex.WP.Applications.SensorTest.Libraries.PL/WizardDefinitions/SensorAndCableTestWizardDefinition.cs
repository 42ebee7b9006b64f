/*
 * Defines the sensor and cable test as the start of a wizard chain, with a single page backed by
 * ISensorAndCableTestModel and shown by SensorAndCableTestViewModel. It also handles two messages:
 * it ignores the wizard-finished message and writes error details to debug output.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Applications.SensorTest.Libraries.BL.Interfaces.Messages;
using Fenmerex.WP.Applications.SensorTest.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SensorTest.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.SensorTest.Libraries.PL.WizardDefinitions
{
    // Sensor cable test wizard definition
    public class SensorAndCableTestWizardDefinition : ChainableWizardDefinitionBase<ISensorAndCableTestChainNextWizardMessage>, IDefaultWizardDefinition, IHandle<WizardFinishedMessage>, IHandle<ErrorDescriptionMessage>
    {
        /// <summary>
        /// Passing null as the previous definition makes this the first definition in its chain,
        /// and the instance is handed to EA.Subscribe as soon as it is built.
        /// </summary>
        public SensorAndCableTestWizardDefinition() : base(null)
        {
            EA.Subscribe(this);
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            return MakeWizard().WithModelOfType<ISensorAndCableTestModel>().EndsWithPageOfType<SensorAndCableTestViewModel>().WithDescription(WPResources.WPSensorInformation);
        }

        /// <summary>
        /// Finishing the wizard needs no action here, so an already completed task is returned.
        /// </summary>
        public Task HandleAsync(WizardFinishedMessage message, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }
        public Task HandleAsync(ErrorDescriptionMessage message, CancellationToken cancellationToken)
        {
            // Debug.WriteLine is compiled only into DEBUG builds, so release builds handle this
            // message without any output.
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
