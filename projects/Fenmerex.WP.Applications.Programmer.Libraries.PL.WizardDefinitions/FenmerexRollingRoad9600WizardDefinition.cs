using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewContexts;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
    /// <summary>
    /// A variation of the normal Fenmerex RR wizard definition that caters for 9600 tachos.
    /// Defined with the FenmerexRRSRE9600 RR Variant type.
    /// </summary>
    [RollingRoad("FenmerexRRSRE9600")]
    public class FenmerexRollingRoad9600WizardDefinition : WizardDefinitionBase, IHandle<ISubWizardDoneMessage>
    {
        /// <summary>
        /// The tacho type is read when pages are built, not in the constructor, so it reflects the
        /// recorder stored at that moment.
        /// </summary>
        private readonly ITachoDataProvider _tachoDataProvider;
        /// <summary>
        /// Set only by InitialisePages; DoHomeActionCleanup relies on pages having been built
        /// first, or it will hit a null model.
        /// </summary>
        private IFenmerexRollingRoadModel _model;

        /// <summary>
        /// Initializes a new instance of the <see cref="FenmerexRollingRoad9600WizardDefinition"/> class.
        /// </summary>
        /// <param name="previousDefinition">The previous definition.</param>
        /// <param name="tachoDataProvider">The tacho data provider.</param>
        public FenmerexRollingRoad9600WizardDefinition(WizardDefinitionBase previousDefinition, ITachoDataProvider tachoDataProvider) : base(previousDefinition)
        {
            _tachoDataProvider = tachoDataProvider;
            EA.Subscribe(this);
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
            // The calculation model has to exist before MakeWizard, because it is handed to the
            // builder as the shared model for every page.
            _model = DetermineModelFromTachoType(_tachoDataProvider.GetTachoTypeFromDB().TachoId);

            // This variant has a dual axle page ahead of the calculation and no print page after
            // the confirmation.
            return MakeWizard()
                        .WithModelOfType<IFenmerexRollingRoadModel>(_model)
                        .AddPageOfType<FenmerexRollingRoadDualAxleViewModel>()
                            .WithDescription("")
                        .AddPageOfType<FenmerexRollingRoadCalculateViewModel>()
                            .WithPageViewContextOfType<FenmerexRollingRoadCalculatePageViewContext>()
                        .AddPageOfType<FenmerexRollingRoadResultsViewModel>()
                            .WithDescription("")
                        .EndsWithPageOfType<FenmerexRollingRoadConfirmationViewModel>()
                            .WithDescription("");
        }

        private IFenmerexRollingRoadModel DetermineModelFromTachoType(EnumSupportedTachographModel tachoModel)
        {
            string modelName;

            // Both Siemens 1325 variants take the model registered as "2400" and every other
            // recorder takes "Default", so a new recorder type needing the 2400 model must be
            // added here.
            if (tachoModel == EnumSupportedTachographModel.Siemens1325 || tachoModel == EnumSupportedTachographModel.SiemensVd1325)
                modelName = "2400";
            else
                modelName = "Default";

            // The correction factor is always passed as 0.0 here, so this variant never carries
            // over an L factor correction from an earlier wizard.
            return IoC.Get<IFenmerexRollingRoadModel>(modelName, "lFactorCorrectionFactor", 0.0d);
        }

        /// <summary>
        /// Does any cleanup before doing home action. In this case, the EA needs to be cleared.
        /// </summary>
        public override void DoHomeActionCleanup()
        {
            // The model is disposed before the base cleanup, so nothing in the base cleanup may
            // use it.
            _model.Dispose();
            base.DoHomeActionCleanup();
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
        /// Invokes the SubWizard.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="cancellationToken">The Cancellation Token.</param>
        /// <returns>A task object.</returns>
        public Task HandleAsync(ISubWizardDoneMessage message, CancellationToken cancellationToken)
        {
            // Any sub wizard finishing brings the main wizard back, whichever sub wizard sent the
            // message.
            ResumeMainWizard();
            return Task.CompletedTask;
        }
    }
}
