/*
 * Builds the PIN wizard opened from the tacho menu. InitialisePages fetches a PIN function model
 * and picks the page sequence from whether a workshop card was detected. It keeps the model so
 * that Home can dispose it when the user leaves through the home action.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.Interfaces;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Enums;

#endregion

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
    [TachoMenu(nameResource: nameof(WPResources.PIN), buttonGroup: ButtonGroup.Group2, imagesPath: "/Images/T5/T5",
    buttonOnImageResource: "svg_pin_btn_up", buttonOffImageResource: "svg_pin_btn_down", buttonDisabledImageResource: "svg_pin_btn_disabled", order: 13)]
    public class PinFunctionWizardDefinition : WizardDefinitionBase, IWizardInitOnBackgroundThread
    {
        /// <summary>
        /// Assigned only in InitialisePages, so Home relies on that method having run before it is
        /// called.
        /// </summary>
        private IPinFunctionModel _model;

        public PinFunctionWizardDefinition(WizardDefinitionBase previousDefinition)
            : base(previousDefinition)
        {
            Trace.WriteLine("PIN Function Wizard constructor running on thread id = " + Thread.CurrentThread.ManagedThreadId);
            HelpFileSection = EnumHelpFileSection.PinFunction;
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            // A model is fetched through IoC.Get each time pages are initialised. The same
            // instance is stored in the field and handed to the page builder.
            _model = IoC.Get<IPinFunctionModel>();

            IWizardPagesBuilder wizard = MakeWizard().WithModelOfType<IPinFunctionModel>(_model);

            // Example: with no workshop card detected, four page types are added, starting with
            // the card-insertion instructions. With a card already detected there are three, and
            // the wizard opens on PIN entry.
            if (!_model.WorkshopCardDetected)
                wizard = wizard.AddPageOfType<TachoInsertCardInstructionViewModel>().WithDescription("WPCheckingTachographStatus");

            return wizard.AddPageOfType<PinFunctionViewModel>().WithDescription("EnterPin")
                .AddPageOfType<TachoCommsProgressViewModel>().WithDescription("WPCheckingTachographStatus")
                .EndsWithPageOfType<PinAcceptedViewModel>().WithDescription("WPPinAccepted");
        }

        public override Tuple<IWizardDefinition, IPageViewModel> Home(bool homeButtonActionIsLastPageOfPreviousWizard, EnumWizardHomeChainAction enumWizardHomeChnAct)
        {
            // The model is disposed before the base Home logic runs, whatever flags are passed in.
            _model.Dispose();
            return base.Home(homeButtonActionIsLastPageOfPreviousWizard, enumWizardHomeChnAct);
        }
    }
}
