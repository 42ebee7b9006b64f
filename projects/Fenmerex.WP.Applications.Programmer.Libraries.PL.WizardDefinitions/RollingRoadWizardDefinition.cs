using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;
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
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Enums;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
    /// <summary>
    /// Wizard Definition class for the Rolling Road test/calibration.
    /// </summary>

    [TachoMenu(nameof(EnumMenuChainItems.WPRollingRoad), ButtonGroup.Calibrations, "/Images/T5/T5",
               "svg_rr_btn_up", "svg_rr_btn_down", "svg_rr_btn_disabled",
               translationIdNumb: 11)]
    public class RollingRoadWizardDefinition : ChainableWizardDefinitionBase<IRollingRoadMenuChainNextWizardMessage>
    {        
        /// <summary>
        /// Set only in InitialisePages; DoHomeActionCleanup needs pages to have been built first.
        /// </summary>
        private IRollingRoadControllerModel _model;
        private EnumSupportedTachographModel tachoModel;
        /// <summary>
        /// Initializes a new instance of the <see cref="RollingRoadWizardDefinition"/> class.
        /// </summary>
        /// <param name="previousDefinition">The previous definition.</param>
        /// <param name="tachoDataProvider">The tacho data provider.</param>
        public RollingRoadWizardDefinition(WizardDefinitionBase previousDefinition, ITachoDataProvider tachoDataProvider) : base(previousDefinition)
        {
            // The subscription is taken at construction and only dropped in DoHomeActionCleanup.
            EA.Subscribe(this);
            // The tacho type is read once here, so pages built later use the recorder stored at
            // construction.
            tachoModel = tachoDataProvider.GetTachoTypeFromDB().TachoId;
            HelpFileSection = Common.XCut.Enum.EnumHelpFileSection.RollingRoadFenmerex;
            ((IWarningMessagesModel)IoC.GetInstance(typeof(IWarningMessagesModel), null)).Message = WPResources.DonglePulsesDisclaimer + ".\n" + WPResources.GNSSFixDisclaimer + ".";           
        }

        /// <summary>
        /// The method that has to be overriden in order to initialize and fill up the Pages property of BL wizard definition class.
        /// Order of pages in the wizard is the order in which they are added into the Pages property, through calls 
        /// of AddPageOfType method of the wizard model.
        /// </summary>
        /// <returns>Enumeration of pages to be inserted into the Pages property.</returns>
        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            // A fresh controller model is resolved every time pages are built.
            _model = IoC.Get<IRollingRoadControllerModel>();
            var wizardPagesBuilder = MakeWizard().WithModelOfType<IRollingRoadControllerModel>(_model);

            // Only the Toshiba 1314 gets the warning page ahead of the controller; every other
            // recorder goes straight to the controller.
            wizardPagesBuilder = tachoModel == EnumSupportedTachographModel.Toshiba1314
                                ? wizardPagesBuilder.AddPageOfType<WarningMessageViewModel>()
                                    .WithDescription(WPResources.WARNING)
                                : wizardPagesBuilder;

            return wizardPagesBuilder.EndsWithPageOfType<RollingRoadControllerViewModel>()
                            .WithDescription("");
        }

        /// <summary>
        /// Does any cleanup before doing home action. In this case, the EA needs to be cleared.
        /// </summary>
        public override void DoHomeActionCleanup()
        {
            // The model is disposed and the aggregator subscription dropped before the base
            // cleanup runs.
            _model.Dispose();
            EA.Unsubscribe(this);
            base.DoHomeActionCleanup();
        }
    }
}
