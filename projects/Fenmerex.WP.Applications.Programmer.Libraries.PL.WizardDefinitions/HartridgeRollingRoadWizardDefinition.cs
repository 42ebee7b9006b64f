using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using System;
using System.Collections.Generic;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
    /// <summary>
    /// Wizard Definition class for the Hartridge's variation of the Rolling Road test/calibration.
    /// </summary>
    [RollingRoad("HartridgeRR")]
    public class HartridgeRollingRoadWizardDefinition : WizardDefinitionBase
    {
        /// <summary>
        /// Read when pages are built, so the tacho type reflects the recorder stored at that
        /// moment.
        /// </summary>
        private readonly ITachoDataProvider _tachoDataProvider;
        /// <summary>
        /// Set only by InitialisePages; DoHomeActionCleanup depends on it being set.
        /// </summary>
        private IRollingRoadHartridgeModel _model;

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="previousDefinition">The previous wizard definition.</param>
        /// <param name="tachoDataProvider">The tacho data provider.</param>
        public HartridgeRollingRoadWizardDefinition(WizardDefinitionBase previousDefinition, ITachoDataProvider tachoDataProvider) : base(previousDefinition)
        {
            _tachoDataProvider = tachoDataProvider;
            HelpFileSection = Common.XCut.Enum.EnumHelpFileSection.RollingRoadFenmerex;
        }

        /// <summary>
        /// Initializes the pages.
        /// </summary>
        /// <returns>The array of Pages.</returns>
        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            _model = DetermineModelFromTachoType(_tachoDataProvider.GetTachoTypeFromDB().TachoId);

            return MakeWizard()
                .WithModelOfType<IRollingRoadHartridgeModel>(_model)
                .AddPageOfType<RollingRoadHartridgeRunViewModel>()
                    .WithDescription("")
                .AddPageOfType<RollingRoadHartridgeResultsViewModel>()
                    .WithDescription("")
                .EndsWithPageOfType<RollingRoadHartridgeConfirmationViewModel>()
                    .WithDescription("");
        }

        private IRollingRoadHartridgeModel DetermineModelFromTachoType(EnumSupportedTachographModel tachoModel)
        {
            string modelName;

            // The same Siemens 1325 split as the Fenmerex definitions, but this resolves the
            // Hartridge model and passes no correction factor.
            if (tachoModel == EnumSupportedTachographModel.Siemens1325 || tachoModel == EnumSupportedTachographModel.SiemensVd1325)
                modelName = "2400";
            else
                modelName = "Default";

            return IoC.Get<IRollingRoadHartridgeModel>(modelName);
        }

        /// <summary>
        /// Handle what to do after cancellation of Rolling road.
        /// </summary>
        public override void DoHomeActionCleanup()
        {
            // The model is disposed before the base cleanup, so nothing in the base cleanup may
            // use it.
            _model.Dispose();
            base.DoHomeActionCleanup();
        }
    }
}
