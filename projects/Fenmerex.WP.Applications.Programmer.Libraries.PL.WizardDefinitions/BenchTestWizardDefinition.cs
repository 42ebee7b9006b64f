/*
 * Builds the bench test wizard, which sits in the test menu group. It has three content pages and
 * a finish page, all built on one model chosen from the tachograph type stored in the database.
 * The constructor subscribes to EA and sets a default help section. The first
 * SetHelpFileSectionMessage replaces that section, and the handler then unsubscribes.
 * InitialisePages creates the model that DoHomeActionCleanup later disposes, before that cleanup
 * also unsubscribes and calls the base cleanup.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
    [TachoMenu("BENCHTEST", Frameworks.WizardFramework.Libraries.PL.Enums.ButtonGroup.TestGroup, "/Images/T5/T5", "svg_bench_btn_up", "svg_bench_btn_down", "svg_bench_btn_disabled", menuOrder: 3)]
    public class BenchTestWizardDefinition : WizardDefinitionBase, IHandle<SetHelpFileSectionMessage>
    {
        private readonly ITachoDataProvider _tachoDataProvider;
        /// <summary>
        /// Set only in InitialisePages and disposed in DoHomeActionCleanup. It stays null until the
        /// pages have been initialised, which is why cleanup checks it.
        /// </summary>
        private IBenchTestModel _model;

        public BenchTestWizardDefinition(WizardDefinitionBase previousDefinition, ITachoDataProvider tachoDataProvider)
            : base(previousDefinition)
        {
            _tachoDataProvider = tachoDataProvider;
            // Default section. HandleAsync may overwrite it once.
            HelpFileSection = Common.XCut.Enum.EnumHelpFileSection.BenchTest;
            EA.Subscribe(this);
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            var tacho = _tachoDataProvider.GetTachoTypeFromDB();
            // Only DSCT2000V2 resolves the model registered under "2400". Every other tacho type,
            // including any added later, resolves "Default".
            var modelName = tacho.TachoId == Common.XCut.Enum.EnumSupportedTachographModel.DSCT2000V2
                ? "2400"
                : "Default";
            // Kept in a field so that cleanup disposes the same instance the pages were built on.
            _model = Common.Helpers.CaliburnMicroExtensions.IoC.Get<IBenchTestModel>(modelName);

            return BuildPages(_model);
        }

        public override void DoHomeActionCleanup()
        {
            // Covers a home action taken before InitialisePages has run, when there is no model to
            // dispose.
            if (_model != null)
            {
                _model.Dispose();
            }
            // Needed even though HandleAsync unsubscribes, because that message may never arrive.
            EA.Unsubscribe(this);

            base.DoHomeActionCleanup();
        }

        private IList<Lazy<IPageViewModel>> BuildPages(IBenchTestModel model)
        {
            // Binds the wizard to the instance already resolved here, not just to a model type.
            var wizard = MakeWizard().WithModelOfType(model);

            // Page order is tacho information, then driver chart, then crew chart, then a finish
            // page with an empty description.
            return wizard
               .AddPageOfType<IBenchTestViewModel>().WithDescription("Tacho Information")
               .AddPageOfType<BenchTestDriverChartViewModel>().WithDescription("Driver chart")
               .AddPageOfType<BenchTestCrewChartViewModel>().WithDescription("Crew chart")
               .EndsWithFinishPageWithDescription(string.Empty, false);
        }

        /// <summary>
        /// After this unsubscribes, a later SetHelpFileSectionMessage no longer reaches the
        /// instance, so the first message's section is kept.
        /// </summary>
        public Task HandleAsync(SetHelpFileSectionMessage message, CancellationToken cancellationToken)
        {
            // Once we've handled this message we no longer need to listen
            HelpFileSection = message.HelpFileSection;
            EA.Unsubscribe(this);
            return Task.CompletedTask;
        }
    }
}
