/*
 * Builds the page sequence for the second fixed-distance calibration wizard and undoes its side
 * effects when the user goes home. The constructor reads the tachograph type once from the data
 * provider. InitialisePages uses that type to resolve a model from the container by key, wraps the
 * model in a controller view model, and lets the controller's method type pick one of four page
 * builders. Each builder puts a warning page first only for the UK_AL994XX tachograph. While
 * subscribed, the definition sends keyboard requests to a keypad sub-wizard and resumes itself
 * when a sub-wizard reports done; DoHomeActionCleanup ends that subscription.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Threading;
	using System.Threading.Tasks;

	using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
	using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
	using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
	using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces.WizardDefinitions;
	using Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages;
	using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
	using Fenmerex.WP.Common.Attributes;
	using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
	using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
	using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
	using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
	using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
	using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
	using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
	using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
	using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Enums;
	using Fenmerex.WP.Resources.Properties;
	using CommonHelpFile = Fenmerex.WP.Common.XCut.Enum.EnumHelpFileSection;
	using CommonTachographModel = Fenmerex.WP.Common.XCut.Enum.EnumSupportedTachographModel;

    [TachoMenu("FIXEDDIST2", ButtonGroup.Group1, "/Images/T5/T5", "svg_dist2_btn_up", "svg_dist2_btn_down", "svg_dist2_btn_disabled", 10)]
    public class FixedDistance2WizardDefinition
        : WizardDefinitionBase
        , IHandleSubWizard<InvokeKeyboardSubWizardMessage>
        , Caliburn.Micro.IHandle<ISubWizardDoneMessage>
    {
		/// <summary>
		/// Read only in the constructor, to fetch the tachograph type.
		/// </summary>
		private readonly ITachoDataProvider _tachoDataProvider;

		/// <summary>
		/// Resolved in InitialisePages and shared by the three staged builders. The Ixladex builder
		/// disposes it before switching to _ixladexModel, and DoHomeActionCleanup disposes it for
		/// the non-radio Swedish method.
		/// </summary>
		private IFixedDistance2Model _model;
        /// <summary>
        /// Assigned only when the Ixladex method is chosen; for every other method it stays null.
        /// </summary>
        private IIxladexFixedDistanceModel _ixladexModel;
        /// <summary>
        /// Fixed at construction. It picks the container key for both models and decides whether a
        /// warning page comes first.
        /// </summary>
        private CommonTachographModel tachoModel;

        /// <summary>
        /// Null until InitialisePages runs. DoHomeActionCleanup calls into it, so it relies on the
        /// pages having been built first.
        /// </summary>
        private IFixedDistanceControllerViewModel viewModel = null;
        #region Constructors
        /// <summary>
        /// The tachograph type is read once here, and every builder compares against this stored
        /// value instead of querying again.
        /// </summary>
        public FixedDistance2WizardDefinition(
            WizardDefinitionBase previousDefinition,
            ITachoDataProvider tachoDataProvider)
            : base(previousDefinition)
        {
            _tachoDataProvider = tachoDataProvider;
            tachoModel = _tachoDataProvider.GetTachoTypeFromDB().TachoId;
            HelpFileSection = CommonHelpFile.FIXED_DIST2_1;
        }
        #endregion

        /// <summary>
        /// Sets the disclaimer text, resolves the model and returns the pages for the selected
        /// method. A method type outside the five listed cases throws InvalidOperationException, so
        /// no pages are produced.
        /// </summary>
        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            EA.Subscribe(this); // Subscribe so as we can receive the wizard done message.
            var warningmodel = (IWarningMessagesModel)IoC.GetInstance(typeof(IWarningMessagesModel), null);
            // The text joins two resource strings, each followed by a period, with a newline
            // between them.
            warningmodel.Message = WPResources.DonglePulsesDisclaimer + ".\n" + WPResources.GNSSFixDisclaimer + ".";
            // The controller view model is made here over the fixed-distance model, whose states
            // wait for the pages of its method. Its method type picks the page sequence here and
            // the cleanup branch in DoHomeActionCleanup, so both follow the same selection.
            _model = this.DetermineModelFromTachoType(this.tachoModel);
            viewModel = new FixedDistanceControllerViewModel(_model);
            // SCANIA and VALEO share one builder; the two Swedish variants and Ixladex each have
            // their own.
            switch (viewModel.GetFixedDistance1MethodType())
            {
                case Common.XCut.Enum.EnumFixedDistanceMethodType.MK_3p1_SCANIA:
                case Common.XCut.Enum.EnumFixedDistanceMethodType.MK_3p1_VALEO:
                    return this.CreateFixedDistance2StagedWizard();
                case Common.XCut.Enum.EnumFixedDistanceMethodType.MK_3p1_SWED_RADIO:
                    return this.CreateSwedishRadioStyleFixedDistance2StagedWizard();
                case Common.XCut.Enum.EnumFixedDistanceMethodType.MK_3p1_SWED_NON_RADIO:
                    return this.CreateSwedishNonRadioStyleFixedDistance2StagedWizard();
                case Common.XCut.Enum.EnumFixedDistanceMethodType.MK_3p2_IXLADEX:
                    return this.CreateIxladexAutomaticFixedDistanceWizard();
                default:
                    throw new InvalidOperationException("Unsupported EnumFixedDistanceMethodType.");
            }
        }

        /// <summary>
        /// Maps the tachograph type to a container registration key. MkIIIModelSpanish and MkISS3
        /// resolve "2400", and every other type resolves "Default"; for example, UK_AL994XX falls
        /// to the default branch.
        /// </summary>
        private IFixedDistance2Model DetermineModelFromTachoType(CommonTachographModel tachoModel)
        {
            string key;

            switch (tachoModel)
            {
                case CommonTachographModel.MkIIIModelSpanish:
                case CommonTachographModel.MkISS3:
                    key = "2400";
                    break;
                default:
                    key = "Default";
                    break;
            }
            return IoC.Get<IFixedDistance2Model>(key);
        }

        /// <summary>
        /// Uses the same key rules as DetermineModelFromTachoType, but for the Ixladex model
        /// registrations.
        /// </summary>
        private IIxladexFixedDistanceModel DetermineIxladexModelFromTachoType(CommonTachographModel tachoModel)
        {
            string key;

            switch (tachoModel)
            {
                case CommonTachographModel.MkIIIModelSpanish:
                case CommonTachographModel.MkISS3:
                    key = "2400";
                    break;
                default:
                    key = "Default";
                    break;
            }
            return IoC.Get<IIxladexFixedDistanceModel>(key);
        }


        /// <summary>
        /// Used for the SCANIA and VALEO methods: an optional warning page, then run, results and
        /// confirmation, all with the same description. The run page is requested here by its
        /// interface type, while the Swedish builders name the concrete class.
        /// </summary>
        private IList<Lazy<IPageViewModel>> CreateFixedDistance2StagedWizard()
		{
			// The model is passed in explicitly, so the wizard works on the instance resolved in
			// InitialisePages.
			var wizard = MakeWizard().WithModelOfType<IFixedDistance2Model>(this._model);

			// The warning page is inserted only for UK_AL994XX; for any other type the builder
			// passes through unchanged.
			wizard = this.tachoModel == Common.XCut.Enum.EnumSupportedTachographModel.UK_AL994XX ? wizard
																											.AddPageOfType<WarningMessageViewModel>()
																											.WithDescription(WPResources.WARNING) : wizard;

			return wizard.AddPageOfType<IFixedDistance2RunViewModel>()
						 .WithDescription("Fixed Distance #2")
						 .AddPageOfType<FixedDistance2ResultsViewModel>()
						 .WithDescription("Fixed Distance #2")
						 .EndsWithPageOfType<FixedDistance2ConfirmationViewModel>()
						 .WithDescription("Fixed Distance #2");
		}

		/// <summary>
		/// Same page order as the SCANIA/VALEO builder, used for the Swedish radio method.
		/// </summary>
		private IList<Lazy<IPageViewModel>> CreateSwedishRadioStyleFixedDistance2StagedWizard()
		{
			var wizard = MakeWizard().WithModelOfType<IFixedDistance2Model>(this._model);

			wizard = this.tachoModel == Common.XCut.Enum.EnumSupportedTachographModel.UK_AL994XX ? wizard
																											.AddPageOfType<WarningMessageViewModel>()
																											.WithDescription(WPResources.WARNING) : wizard;

			return wizard.AddPageOfType<FixedDistance2RunViewModel>()
						 .WithDescription("Fixed Distance #2")
						 .AddPageOfType<FixedDistance2ResultsViewModel>()
						 .WithDescription("Fixed Distance #2")
						 .EndsWithPageOfType<FixedDistance2ConfirmationViewModel>()
						 .WithDescription("Fixed Distance #2");
		}

		/// <summary>
		/// Swedish non-radio method. It adds a FixedDistance2GetWFactorViewModel page before the
		/// run page, giving four pages, or five with the warning.
		/// </summary>
		private IList<Lazy<IPageViewModel>> CreateSwedishNonRadioStyleFixedDistance2StagedWizard()
		{
			var wizard = MakeWizard().WithModelOfType<IFixedDistance2Model>(this._model);

			wizard = this.tachoModel == Common.XCut.Enum.EnumSupportedTachographModel.UK_AL994XX ? wizard
																											.AddPageOfType<WarningMessageViewModel>()
																											.WithDescription(WPResources.WARNING) : wizard;

			return
				wizard
					.AddPageOfType<FixedDistance2GetWFactorViewModel>()
					.WithDescription("Fixed Distance #2")
					.AddPageOfType<FixedDistance2RunViewModel>()
					.WithDescription("Fixed Distance #2")
					.AddPageOfType<FixedDistance2ResultsViewModel>()
					.WithDescription("Fixed Distance #2")
					.EndsWithPageOfType<FixedDistance2ConfirmationViewModel>()
					.WithDescription("Fixed Distance #2");
		}

		/// <summary>
		/// Printing is switched on as soon as the Ixladex pages are built. DoHomeActionCleanup
		/// switches it off again, but only for this method type.
		/// </summary>
		private IList<Lazy<IPageViewModel>> CreateIxladexAutomaticFixedDistanceWizard()
		{
			EA.Publish(new DigiPrintEnableMessage(true));
			// Because the shared model is disposed here, DoHomeActionCleanup does not dispose it
			// again for the Ixladex method.
			this._model.Dispose();

			// Resolved with the same key rules as the fixed-distance model.
			this._ixladexModel = this.DetermineIxladexModelFromTachoType(this.tachoModel);
            
            var wizard = MakeWizard().WithModelOfType<IIxladexFixedDistanceModel>(this._ixladexModel);
            wizard = this.tachoModel == Common.XCut.Enum.EnumSupportedTachographModel.UK_AL994XX ? wizard
                                                                                                            .AddPageOfType<WarningMessageViewModel>()
                                                                                                            .WithDescription(WPResources.WARNING) : wizard;
            // Unlike the other builders, each page here gets its own description.
            return
				wizard.AddPageOfType<IxladexAutomaticFixedDistanceCalculateViewModel>()
					  .WithDescription("Calculate")
					  .AddPageOfType<IxladexFixedDistanceResultsViewModel>()
					  .WithDescription("Results")
					  .EndsWithPageOfType<IxladexFixedDistanceConfirmationViewModel>()
					  .WithDescription("Confirmation");
		}

		/// <summary>
		/// Tags the keyboard parameter with this wizard's help section number before the keypad
		/// sub-wizard opens. The cast requires message.Model to be a ParameterEx; any other type
		/// throws InvalidCastException.
		/// </summary>
		public Task HandleAsync(InvokeKeyboardSubWizardMessage message, CancellationToken cancellationToken)
        {
            ((ParameterEx)message.Model).IntEnumHelpFileSection = Convert.ToInt32(CommonHelpFile.FIXED_DIST2_1);
            this.InvokeSubWizard<KeypadSubWizardDefintion>(message);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Reached only while subscribed, that is, between InitialisePages and DoHomeActionCleanup.
        /// </summary>
        public Task HandleAsync(ISubWizardDoneMessage message, CancellationToken cancellationToken)
        {
			Trace.WriteLine("Resuming Main Wizard");

			// Resume the wizard as it was before the sub wizard was invoked. This will navigate back to the
			// previous page in that wizard.
			
            ResumeMainWizard();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Only the non-radio Swedish method disposes _model here, and only the Ixladex method
        /// turns printing off. The unsubscribe and the base cleanup run for every method.
        /// </summary>
        public override void DoHomeActionCleanup()
		{
            // The SCANIA, VALEO and Swedish radio methods take neither branch and go straight to
            // the unsubscribe.
            if (viewModel.GetFixedDistance1MethodType() == Common.XCut.Enum.EnumFixedDistanceMethodType.MK_3p1_SWED_NON_RADIO)
            {
                this._model.Dispose();
            }
            else if (viewModel.GetFixedDistance1MethodType() == Common.XCut.Enum.EnumFixedDistanceMethodType.MK_3p2_IXLADEX)
            {
                EA.Publish(new DigiPrintEnableMessage(false));
            }

			// Unsubscribing before the base cleanup stops further keyboard and done messages from
			// reaching this definition.
			EA.Unsubscribe(this); // Clean up.
			base.DoHomeActionCleanup();
        }
    }
}
