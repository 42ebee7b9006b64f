using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewContexts;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
    /// <summary>
    /// Wizard Definition class for the Fenmerex Portuguese Rolling Road test/calibration.
    /// </summary>
    [RollingRoad("FenmerexRRPt")]
    public class FenmerexRollingRoadPtWizardDefinition : ChainableWizardDefinitionBase<IRollingRoadMenuChainNextWizardWithModelMessage>, IHandleSubWizard<SpeedVerificationWizardMessage>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FenmerexRollingRoadPtWizardDefinition"/> class.
        /// </summary>
        /// <param name="previousDefinition">The previous definition.</param>
        public FenmerexRollingRoadPtWizardDefinition(WizardDefinitionBase previousDefinition) : base(previousDefinition)
        {
            HelpFileSection = Common.XCut.Enum.EnumHelpFileSection.RollingRoadFenmerex;
        }

        /// <summary>
        /// The method that has to be overriden in order to initialize and fill up the Pages property of BL wizard definition class.
        /// Order of pages in the wizard is the order in which they are added into the Pages property, through calls
        /// of AddPageOfType method of the wizard model.
        /// </summary>
        /// <returns>Enumeration of pages to be inserted into the Pages property.</returns>
        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            // The taximeter choice model is created by the builder here, not injected, and the L
            // factor track page ends the sequence.
            return MakeWizard()
                        .WithModelOfType<FenmerexRollingRoadTaximeterChoiceModel>()
                        .AddPageOfType<FenmerexRollingRoadTaximeterChoiceViewModel>()
                            .WithDescription("")
                        .EndsWithPageOfType<LFactorTrackViewModel>()
                            .WithDescription("");
        }

        /// <summary>
        /// Does any cleanup before doing home action. In this case, the EA needs to be cleared.
        /// </summary>
        public override void DoHomeActionCleanup()
        {
            // Base cleanup runs first, then the unsubscribe, so a sub wizard left with Home does
            // not keep this definition on the aggregator.
            base.DoHomeActionCleanup();
            // Handles another edge case - in this case when you have entered one of the sub wizards and then pressed the Home button, 
            // the RR wizard definitions are still subscribed to messages, so this makes sure that they are unsubscribed when you go Home.
            Trace.WriteLine(GetType().Name + " is unsubscribing from Caliburn.Micro EventAggregator.");
            EA.Unsubscribe(this);
        }
        /// <summary>
        /// Dispose any resources
        /// </summary>
        /// <param name="disposeManagedObjects">If true, dispose managed objects.</param>
        public override void Dispose(bool disposeManagedObjects)
        {
            if (!disposing)
            {
                disposing = true;
                if (disposeManagedObjects)
                {
                    EA.Unsubscribe(this);
                }
            }
        }

        /// <summary>
        /// Exit the RR wizard by action required from HomeButton.
        /// </summary>
        /// <param name="homeButtonActionIsLastPageOfPreviousWizard">The home button action is last page of previous wizard.</param>
        /// <param name="enumWizardHomeChnAct">The enum wizard home CHN act.</param>
        /// <returns>The IWizardDefinition and IPageViewModel of the previous wizard definition and its page</returns>
        public override Tuple<IWizardDefinition, IPageViewModel> Home(bool homeButtonActionIsLastPageOfPreviousWizard, EnumWizardHomeChainAction enumWizardHomeChnAct)
        {
            // Dispose comes before the base Home so the unsubscribe happens before control goes
            // back to the previous wizard; the disposing flag keeps a later Dispose call harmless.
            Dispose(true);
            return base.Home(homeButtonActionIsLastPageOfPreviousWizard, enumWizardHomeChnAct);
        }

        /// <summary>
        /// Handles speed verification wizard message and opens the subwizard.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A task object.</returns>
        public Task HandleAsync(SpeedVerificationWizardMessage message, CancellationToken cancellationToken)
        {
            // Unsubscribing before opening the sub wizard keeps this definition from handling any
            // more speed check messages while the sub wizard runs.
            EA.Unsubscribe(this);
            InvokeSubWizard<SpeedVerificationWizardDefinition>(message);
            return Task.CompletedTask;
        }
    }
}
