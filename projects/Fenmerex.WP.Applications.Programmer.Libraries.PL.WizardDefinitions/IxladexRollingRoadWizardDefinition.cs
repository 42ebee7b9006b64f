/*
 * Builds a four-page rolling-road wizard over an IRollingRoadIxladexModel, which is resolved by
 * tachograph type when the pages are initialised and shared with the sub-wizards it opens.
 * Building the pages publishes a message that enables digital printing, and disposing publishes
 * the matching disable. Each sub-wizard request sets the model's flag and then starts the matching
 * definition, and the done message clears the flag and resumes. The Home override compares the
 * page index before and after the base step to decide between subscribing again and disposing. A
 * simulated home message drives the same path.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
    /// <summary>
    /// Rolling-road wizard for the Ixladex method. A sub-menu page opens the tyre size, vehicle
    /// weight and speed sub-wizards, and the model's InSubWizard flag tracks which wizard is
    /// active.
    /// </summary>
    [RollingRoad("IxladexRR")]
	public class IxladexRollingRoadWizardDefinition : WizardDefinitionBase, IHandle<ISubWizardDoneMessage>, IHandle<TyreSizeIxladexWizardMessage>, IHandle<VehicleWeightIxladexWizardMessage>, IHandle<SpeedVerificationIxladexWizardMessage>, IHandle<WizardSimulatedHomePressedMessage>
    {
		private readonly ITachoDataProvider _tachoDataProvider;
		/// <summary>
		/// Null until InitialisePages runs. The handlers, the sub-wizards and the Home-driven
		/// Dispose all use this one instance.
		/// </summary>
		private IRollingRoadIxladexModel _model;

		public IxladexRollingRoadWizardDefinition(WizardDefinitionBase previousDefinition, ITachoDataProvider tachoDataProvider)
            : base(previousDefinition)
         {
			_tachoDataProvider = tachoDataProvider;
            // Subscribed once here. Home may subscribe again, depending on the page index.
            EA.Subscribe(this);
        }

	      protected override IList<System.Lazy<IPageViewModel>> InitialisePages()
	        {
			// Same mapping as the French wizard: the two listed tachograph models resolve the
			// "2400" registration, and every other model resolves "Default".
			_model = DetermineModelFromTachoType(_tachoDataProvider.GetTachoTypeFromDB().TachoId);
			// Paired with the DigiPrintEnableMessage(false) that Dispose publishes.
			EA.Publish(new DigiPrintEnableMessage(true));

			return MakeWizard()
					.WithModelOfType<IRollingRoadIxladexModel>(_model)
					.AddPageOfType<RollingRoadIxladexSubMenuViewModel>().WithDescription("Sub Menu")
					.AddPageOfType<RollingRoadIxladexCalculateViewModel>().WithDescription("Calculate")
					.AddPageOfType<RollingRoadIxladexResultsViewModel>().WithDescription("Results")
					.EndsWithPageOfType<RollingRoadIxladexConfirmationViewModel>().WithDescription("Confirmation");
        }

		/// <summary>
		/// Determine the model from the model of the tachograph.
		/// </summary>
		private IRollingRoadIxladexModel DetermineModelFromTachoType(EnumSupportedTachographModel tachoModel)
		{
			// For example, DTCO2400_Stretch_3283 gives "2400", and any model not listed gives
			// "Default".
			var modelType = tachoModel == EnumSupportedTachographModel.DTCO3283 || tachoModel == EnumSupportedTachographModel.DTCO2400_Stretch_3283 ? "2400" : "Default";
			return IoC.Get<IRollingRoadIxladexModel>(modelType);
		}

        #region Sub Wizards Handlers
        public Task HandleAsync(ISubWizardDoneMessage message, CancellationToken cancellationToken)
        {
            // Cleared before ResumeMainWizard, so the flag is already false when the main wizard's
            // pages are active again.
            _model.InSubWizard = false;
            ResumeMainWizard();
            return Task.CompletedTask;
        }

        public Task HandleAsync(TyreSizeIxladexWizardMessage message, CancellationToken cancellationToken)
        {
            // The flag is set before the sub-wizard starts. The other two request handlers keep
            // the same order, and the done handler resets the flag.
            _model.InSubWizard = true;
            InvokeSubWizard<TyreSizeIxladexWizardDefinition>(this, message);
            return Task.CompletedTask;
        }

        public Task HandleAsync(VehicleWeightIxladexWizardMessage message, CancellationToken cancellationToken)
        {
            _model.InSubWizard = true;
            InvokeSubWizard<VehicleWeightIxladexWizardDefinition>(this, message);
            return Task.CompletedTask;
        }

        public Task HandleAsync(SpeedVerificationIxladexWizardMessage message, CancellationToken cancellationToken)
        {
            _model.InSubWizard = true;
            InvokeSubWizard<SpeedVerificationIxladexWizardDefinition>(this, message);
            return Task.CompletedTask;
        }
        #endregion

		public Task HandleAsync(WizardSimulatedHomePressedMessage message, CancellationToken cancellationToken)
		{
			// Goes home as if pressed on this wizard rather than on the last page of a previous
			// one, with no chain action. The resulting definition and page pair is then published
			// in a WizardInvokedMessage.
			var result = Home(false, EnumWizardHomeChainAction.NoChain);
			EA.Publish(new WizardInvokedMessage(result));
			return Task.CompletedTask;
		}

		public override Tuple<IWizardDefinition, IPageViewModel> Home(bool homeButtonActionIsLastPageOfPreviousWizard, EnumWizardHomeChainAction enumWizardHomeChnAct)
		{
			// Captured before base.Home, because the choice below compares the index before and
			// after that call.
			var previousCurrentPageIndex = CurrentPageIndex;
			var result = base.Home(homeButtonActionIsLastPageOfPreviousWizard, enumWizardHomeChnAct);

			// If the index after the base step is still above zero, the wizard subscribes again
			// and stays open.
			if (CurrentPageIndex > 0)
			{
				EA.Subscribe(this);
			}
			else
			{
				// The index is zero now. If it was already zero, for example when Home is pressed
				// on the sub-menu page, the definition disposes itself. If it was 2 before, this
				// call only moved back to the first page, so the definition subscribes again.
				if (previousCurrentPageIndex == 0)
				{
					Dispose(true);
				}
				else
				{
					EA.Subscribe(this);
				}
			}
			return result;
		}

		public override void Dispose(bool disposeManagedObjects)
		{
            // Later calls return at once, so the model is disposed and the disable message is
            // published at most once.
            if (disposing)
                return;

            disposing = true;

            // Called with false, Dispose only sets the flag.
            if (!disposeManagedObjects)
                return;

			// The model is disposed first, and then digital printing is turned off again.
			_model.Dispose();
            EA.Publish(new DigiPrintEnableMessage(false));
        }
    }
}
