/*
 * Serves as the default wizard definition, a single-page wizard built on an
 * ISensorAndCableTestModel and chainable through ISensorAndCableTestChainNextWizardMessage. Each
 * instance subscribes itself to the event aggregator when constructed, so it receives
 * WizardFinishedMessage and ErrorDescriptionMessage. The first message is acknowledged without
 * action and the second is written to debug output.
 */
using Caliburn.Micro;
using Fenmerex.WP.Applications.SensorTest.BL.Interfaces.Messages;
using Fenmerex.WP.Applications.SensorTest.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SensorTest.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Resources.Properties;
using System.Collections.Generic;
using EA = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.EA;
using System;
using System.Diagnostics;

namespace Fenmerex.WP.Applications.SensorTest.Libraries.PL.WizardDefinitions.MK
{
    public class SensorAndCableTestWizardDefinition : ChainableWizardDefinitionBase<ISensorAndCableTestChainNextWizardMessage>,
                                                             IDefaultWizardDefinition,
                                                             IHandle<WizardFinishedMessage>,
                                                             IHandle<ErrorDescriptionMessage>
    {
        /// <summary>
        /// Passing null means there is no preceding definition, unlike the menu wizards, which take
        /// one in their constructors.
        /// </summary>
        public SensorAndCableTestWizardDefinition()
            : base(null)
        {
            // This subscription is what routes the two message types to the HandleAsync methods
            // below.
            EA.Subscribe(this);
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            // The only page is also the ending page.
            return MakeWizard().WithModelOfType<ISensorAndCableTestModel>().
                EndsWithPageOfType<SensorAndCableTestViewModel>().WithDescription(WPResources.SensorAndCableTest);
        }

        #region IHandle<WizardFinishedMessage> Members

        /// <summary>
        /// Completes at once; neither the message nor the token is read.
        /// </summary>
        public System.Threading.Tasks.Task HandleAsync(WizardFinishedMessage msg, System.Threading.CancellationToken cancellationToken)
        {
            return System.Threading.Tasks.Task.CompletedTask;
        }

        #endregion

        #region IHandle<ErrorDescriptionMessage> Members

        /// <summary>
        /// Debug.WriteLine is compiled only in DEBUG builds, so in release builds this handler just
        /// returns a completed task; the token is not read.
        /// </summary>
        public System.Threading.Tasks.Task HandleAsync(ErrorDescriptionMessage message, System.Threading.CancellationToken cancellationToken)
        {

            Debug.WriteLine("==================================");
            Debug.WriteLine("Error Description Message Caught: ");
            Debug.WriteLine(message.ExceptionMessage);
            Debug.WriteLine(message.ExceptionInnerMessage);
            Debug.WriteLine(message.ExceptionStackTrace);
            Debug.WriteLine("==================================");
            return System.Threading.Tasks.Task.CompletedTask;
        }
        #endregion
    }
}
