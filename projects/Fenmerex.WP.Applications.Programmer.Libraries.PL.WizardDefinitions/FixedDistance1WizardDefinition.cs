/*
 * Builds the first fixed-distance wizard, whose page sequence depends on the tachograph type and
 * on the method type reported by a controller view model made over the chosen model. The tacho
 * type is read once in the constructor. Each InitialisePages call subscribes to the event
 * aggregator, resolves a model by key and branches to one of four builders, two of which swap the
 * first model for a Dutch or Ixladex one. While pages run, keyboard requests go to a keypad
 * sub-wizard, and its completion resumes this wizard. DoHomeActionCleanup undoes per-method state
 * using the same method type and then unsubscribes.
 */
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Enums;
using Fenmerex.WP.Resources.Properties;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
    [TachoMenu(DescriptionKey = "FIXEDDIST1", ButtonGroup = ButtonGroup.Button2, ImagePath = "/Images/T5/T5", IconActive = "svg_dist1_btn_up", IconClicked = "svg_dist1_btn_down", IconDisabled = "svg_dist1_btn_disabled", Priority = 4)]
    public class FixedDistance1WizardDefinition : WizardDefinitionBase,
        IHandleSubWizard<InvokeKeyboardSubWizardMessage>, Caliburn.Micro.IHandle<ISubWizardDoneMessage>
    {
        /// <summary>
        /// Used only in the constructor, to read the tacho type.
        /// </summary>
        private readonly ITachoDataProvider _tachoDataProvider;
        /// <summary>
        /// Resolved on every page build. It is kept for the Staged, StagedCurrent and
        /// SwedishNonRadio pages, and disposed when the Dutch or Ixladex path replaces it.
        /// </summary>
        private IFixedDistance1Model _model;
        private IFixedDistance1DutchModel _dutchModel;
        private IIxladexFixedDistanceModel _ixladexModel;
        /// <summary>
        /// Read once from the database at construction; every later key choice and hybrid-warning
        /// choice uses this cached value.
        /// </summary>
        private EnumSupportedTachographModel tachoModel;
        /// <summary>
        /// Made over the fixed-distance model with each build of the pages; the method type it
        /// reports selects both the page sequence and the cleanup path.
        /// </summary>
        IFixedDistanceControllerViewModel viewModel = null;

        public FixedDistance1WizardDefinition(WizardDefinitionBase previousDefinition, ITachoDataProvider tachoDataProvider) : base(previousDefinition)
        {
            _tachoDataProvider = tachoDataProvider;

            Trace.WriteLine($"{GetType().Name} Constructor : Entered.");
            // A tacho type changed in the database after this point is not seen by this
            // definition.
            tachoModel = _tachoDataProvider.GetTachoTypeFromDB().TachoId;
            HelpFileSection = EnumHelpFileSection.FixedDistance1;
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            // The subscription is made here rather than in the constructor, and it is removed in
            // DoHomeActionCleanup.
            EA.Subscribe(this);
            ((IWarningMessagesModel)IoC.GetInstance(typeof(IWarningMessagesModel), null)).Message = WPResources.GNSSFixDisclaimer + ".";

            // The fixed-distance model gives the method: its states wait for that method's pages.
            _model = DetermineModelFromTachoType(tachoModel);
            // The method type below comes from this controller over _model. So the first model is
            // always resolved, even when the Dutch or Ixladex branch then disposes it.
            viewModel = new FixedDistanceControllerViewModel(_model);
            switch (viewModel.GetFixedDistance1MethodType())
            {
                // Staged and StagedCurrent share the same page sequence.
                case EnumFixedDistanceMethodType.Staged:
                case EnumFixedDistanceMethodType.StagedCurrent:
                    return CreateFixedDistance1StagedWizard();
                case EnumFixedDistanceMethodType.Dutch:
                    return CreateFixedDistanceDutchWizard();
                case EnumFixedDistanceMethodType.SwedishNonRadio:
                    return CreateSwedishNonRadioStyleFixedDistance1StagedWizard();
                case EnumFixedDistanceMethodType.IxladexFixedDistance:
                    return CreateIxladexManualFixedDistanceWizard();
                // Any other method type stops the build with an InvalidOperationException, so no
                // pages are made.
                default:
                    throw new InvalidOperationException("Unsupported EnumFixedDistance1MethodType.");
            }
        }

        private IFixedDistance1Model DetermineModelFromTachoType(EnumSupportedTachographModel tachoModel)
        {
            // T5 and T5_2_3_Legacy resolve the model registered under key 2400. Every other type,
            // for example MKIIIHybrid, resolves the one under Default. The parameter hides the
            // field of the same name.
            string modelString = (tachoModel == EnumSupportedTachographModel.T5 || tachoModel == EnumSupportedTachographModel.T5_2_3_Legacy )? "2400" : "Default";
            return IoC.Get<IFixedDistance1Model>(modelString);
        }
        private IFixedDistance1DutchModel DetermineDutchModelFromTachoType(EnumSupportedTachographModel tachoModel)
        {
            // Same key rule as DetermineModelFromTachoType, applied to the Dutch model contract.
            string modelString = (tachoModel == EnumSupportedTachographModel.T5 || tachoModel == EnumSupportedTachographModel.T5_2_3_Legacy) ? "2400" : "Default";
            return IoC.Get<IFixedDistance1DutchModel>(modelString);
        }

        /// <summary>
        /// Same key selection as DetermineModelFromTachoType, applied to the Ixladex model
        /// contract.
        /// </summary>
        private IIxladexFixedDistanceModel DetermineIxladexModelFromTachoType(EnumSupportedTachographModel tachoModel)
        {
            string modelString = (tachoModel == EnumSupportedTachographModel.T5 || tachoModel == EnumSupportedTachographModel.T5_2_3_Legacy) ? "2400" : "Default";
            return IoC.Get<IIxladexFixedDistanceModel>(modelString);
        }

        private IList<Lazy<IPageViewModel>> CreateFixedDistance1StagedWizard()
        {
            // Reuses the model already resolved in InitialisePages rather than resolving a new
            // one.
            var wizard = MakeWizard()
                .WithModelOfType<IFixedDistance1Model>(_model);

            // Only MKIIIHybrid gets a leading warning page, which gives five pages here against
            // four for other types.
            wizard = (tachoModel == EnumSupportedTachographModel.MKIIIHybrid) ?
                        wizard.AddPageOfType<WarningMessageViewModel>()
                               .WithDescription(WPResources.WARNING) : wizard;

            // The run page is named by its interface, unlike the concrete run page of the
            // SwedishNonRadio path.
            return
                wizard.AddPageOfType<FixedDistance1CheckConnViewModel>()
                        .WithDescription(string.Empty)
                    .AddPageOfType<IFixedDistance1RunViewModel>()
                        .WithDescription("Fixed Distance #1")
                    .AddPageOfType<FixedDistance1ResultsViewModel>()
                        .WithDescription("Fixed Distance #1")
                    .EndsWithPageOfType<FixedDistance1ConfirmationViewModel>()
                        .WithDescription("Fixed Distance #1");
        }

        private IList<Lazy<IPageViewModel>> CreateFixedDistanceDutchWizard()
        {
            _model.Dispose(); // frees the port its comms helper holds
            // The Dutch model follows the same 2400/Default key rule, and _model is not used again
            // on this path.
            _dutchModel = DetermineDutchModelFromTachoType(tachoModel);

            var wizard = MakeWizard()
                .WithModelOfType<IFixedDistance1DutchModel>(_dutchModel);

            wizard = (tachoModel == EnumSupportedTachographModel.MKIIIHybrid) ?
                        wizard.AddPageOfType<WarningMessageViewModel>()
                               .WithDescription(WPResources.WARNING) : wizard;

            // Same frame as the staged sequence; only the run page differs.
            return
                wizard.AddPageOfType<FixedDistance1CheckConnViewModel>()
                        .WithDescription(string.Empty)
                    .AddPageOfType<IFixedDistance1DutchRunViewModel>()
                        .WithDescription("Fixed Distance #1")
                    .AddPageOfType<FixedDistance1ResultsViewModel>()
                        .WithDescription("Fixed Distance #1")
                    .EndsWithPageOfType<FixedDistance1ConfirmationViewModel>()
                        .WithDescription("Fixed Distance #1");
        }

        private IList<Lazy<IPageViewModel>> CreateSwedishNonRadioStyleFixedDistance1StagedWizard()
        {
            // _model stays live on this path, and DoHomeActionCleanup disposes it when leaving via
            // Home.
            var wizard = MakeWizard()
                .WithModelOfType<IFixedDistance1Model>(_model);

            wizard = (tachoModel == EnumSupportedTachographModel.MKIIIHybrid) ?
                        wizard.AddPageOfType<WarningMessageViewModel>()
                               .WithDescription(WPResources.WARNING) : wizard;

            // Adds the FixedDistance1GetWFactorViewModel page before the run page. The run page is
            // the only one here that passes EnumHomeButtonAction.BackToSubtask with its
            // description.
            return
                wizard.AddPageOfType<FixedDistance1CheckConnViewModel>()
                        .WithDescription(string.Empty)
                    .AddPageOfType<FixedDistance1GetWFactorViewModel>()
                        .WithDescription("Fixed Distance #1")
                    .AddPageOfType<FixedDistance1RunViewModel>()
                        .WithDescription("Fixed Distance #1", EnumHomeButtonAction.BackToSubtask)
                    .AddPageOfType<FixedDistance1ResultsViewModel>()
                        .WithDescription("Fixed Distance #1")
                    .EndsWithPageOfType<FixedDistance1ConfirmationViewModel>()
                        .WithDescription("Fixed Distance #1");
        }

        private IList<Lazy<IPageViewModel>> CreateIxladexManualFixedDistanceWizard()
        {
            // Printing is enabled before the pages are built. DoHomeActionCleanup disables it
            // again only when the method type is still IxladexFixedDistance.
            EA.Publish(new DigiPrintEnableMessage(true));
            // As on the Dutch path, the first model is released before its replacement is
            // resolved.
            _model.Dispose();
            _ixladexModel = DetermineIxladexModelFromTachoType(tachoModel);

            var wizard = MakeWizard()
                .WithModelOfType<IIxladexFixedDistanceModel>(_ixladexModel);

            wizard = (tachoModel == EnumSupportedTachographModel.MKIIIHybrid) ?
                            wizard.AddPageOfType<WarningMessageViewModel>()
                                  .WithDescription(WPResources.WARNING) : wizard;

            // Unlike the other sequences, every page here has a literal per-step description, and
            // the results and confirmation pages are Ixladex-specific.
            return
                wizard.AddPageOfType<FixedDistance1CheckConnViewModel>()
                          .WithDescription("Check Connection")
                      .AddPageOfType<IxladexManualFixedDistanceCalculateViewModel>()
                          .WithDescription("Calculate")
                      .AddPageOfType<IxladexFixedDistanceResultsViewModel>()
                          .WithDescription("Results")
                       .EndsWithPageOfType<IxladexFixedDistanceConfirmationViewModel>()
                          .WithDescription("Confirmation");
        }


        /// <summary>
        /// Handles keyboard requests raised while pages run. message.Model must be a ParameterEx,
        /// or the cast throws InvalidCastException. The model is stamped with this wizard's help
        /// section as an int before the keypad sub-wizard is invoked with this definition passed
        /// first.
        /// </summary>
        public Task HandleAsync(InvokeKeyboardSubWizardMessage message, CancellationToken cancellationToken)
        {
            ((ParameterEx)message.Model).IntEnumHelpFileSection = Convert.ToInt32(EnumHelpFileSection.FixedDistance1);
            InvokeSubWizard<KeypadSubWizardDefintion>(this, message);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Any ISubWizardDoneMessage received resumes this wizard, whichever sub-wizard sent it.
        /// The work is synchronous, so a completed task is returned.
        /// </summary>
        public Task HandleAsync(ISubWizardDoneMessage message, CancellationToken cancellationToken)
        {
            Trace.WriteLine("Resuming Main Wizard");
            ResumeMainWizard();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Relies on InitialisePages having set viewModel. Only the SwedishNonRadio path disposes
        /// _model here, because the Dutch and Ixladex paths already disposed it while building
        /// their pages.
        /// </summary>
        public override void DoHomeActionCleanup()
        {
            if (viewModel.GetFixedDistance1MethodType() == EnumFixedDistanceMethodType.SwedishNonRadio)
            {
                _model.Dispose();
            }
             else if (viewModel.GetFixedDistance1MethodType() == EnumFixedDistanceMethodType.IxladexFixedDistance)
            {
                // Turns off the printing that was enabled when the Ixladex pages were built.
                EA.Publish(new DigiPrintEnableMessage(false));
            }

            // Unsubscribing before the base cleanup stops this definition from handling further
            // messages once Home is taken.
            EA.Unsubscribe(this);
            base.DoHomeActionCleanup();
        }
    }
}
