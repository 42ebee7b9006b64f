/*
 * Defines a three-page wizard over a GnssModel and ties it to EA messages: it subscribes itself on
 * construction and again after every Home call. A simulated home press runs Home with no chain
 * action and publishes the resulting wizard and page in a WizardInvokedMessage. Error description
 * messages are only echoed to debug output.
 */
using System;
using Caliburn.Micro;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Applications.GNSS.PL.ViewModels;
using Fenmerex.WP.Applications.GNSS.BL;
using System.Collections.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
using System.ComponentModel.Composition;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Applications.GNSS.UI.Views;
using Fenmerex.WP.Applications.GNSS;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.GNSS.PL.WizardDefinitions
{
    public class GnssWizardDefinition : WizardDefinitionBase, IDefaultWizardDefinition, IHandle<ErrorDescriptionMessage>, IHandle<WizardSimulatedHomePressedMessage>
    {
        public GnssWizardDefinition()
            : base(null)
        {
            EA.Subscribe(this);
        }

        /// <summary>
        /// Pages run in this order: setup information, tachograph selection, then the location test
        /// as the closing page; the first and last pages share one description key.
        /// </summary>
        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            return MakeWizard()
                .WithModelOfType<GnssModel>()
                .AddPageOfType<GnssSetupInformationViewModel>().WithDescription("WPGnssLocationTest")
                .AddPageOfType<TachoSelectViewModel>().WithDescription(WPResources.TachographSelection)
                .EndsWithPageOfType<GnssLocationTestViewModel>().WithDescription("WPGnssLocationTest");
        }

        public override Tuple<IWizardDefinition, IPageViewModel> Home(bool homeButtonActionIsLastPageOfPreviousWizard, EnumWizardHomeChainAction enumWizardHomeChnAct)
        {
            Tuple<IWizardDefinition, IPageViewModel> result = base.Home(homeButtonActionIsLastPageOfPreviousWizard, enumWizardHomeChnAct);
            // The subscription is repeated after the base call, so it is renewed on every Home,
            // including the one run by the simulated home handler below.
            EA.Subscribe(this);
            return result;
        }

        public Task HandleAsync(WizardSimulatedHomePressedMessage message, CancellationToken cancellationToken)
        {
            // Passes false for the last-page flag, and the tuple returned is published unchanged.
            Tuple<IWizardDefinition, IPageViewModel> tupleResult = Home(false, EnumWizardHomeChainAction.NoAction);
            EA.Publish(new WizardInvokedMessage(tupleResult));
            return Task.CompletedTask;
        }
        public Task HandleAsync(ErrorDescriptionMessage message, CancellationToken cancellationToken)
        {
            // Debug.WriteLine calls are removed from builds without DEBUG defined, so there these
            // messages are ignored.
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
