/*
 * Builds a five-page rolling-road wizard over an IRollingRoadFrenchModel and hands keyboard and
 * speed-verification requests to sub-wizards. The model is resolved from the container when the
 * pages are initialised, keyed by the tachograph type that the tacho data provider reads, and
 * every page gets that instance. The constructor subscribes to the event aggregator so the
 * HandleAsync methods receive published messages. Each request handler starts a sub-wizard with
 * this definition as parent, and a done message resumes the main wizard. Home cleanup disposes the
 * model, and Dispose unsubscribes.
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
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{

    [RollingRoad("FrenchRR")]
	public class FrenchRollingRoadWizardDefinition : WizardDefinitionBase, IHandleSubWizard<InvokeKeyboardSubWizardMessage>, IHandleSubWizard<SpeedVerificationFrWizardMessage>, IHandleSubWizard<SpeedVerificationWizardMessage>, IHandle<ISubWizardDoneMessage>
    {
		private readonly ITachoDataProvider _tachoDataProvider;
		/// <summary>
		/// Set only in InitialisePages, so it stays null until the pages are built;
		/// DoHomeActionCleanup relies on that having happened first.
		/// </summary>
		private IRollingRoadFrenchModel _model;

		public FrenchRollingRoadWizardDefinition(WizardDefinitionBase previousDefinition, ITachoDataProvider tachoDataProvider)
            : base(previousDefinition)
        {
			_tachoDataProvider = tachoDataProvider;
            // Subscribing here lets the handlers below run from construction until Dispose
            // unsubscribes; without it none of them is called.
            EA.Subscribe(this);
            HelpFileSection = EnumHelpFileSection.Translations;
        }

        protected override IList<System.Lazy<IPageViewModel>> InitialisePages()
        {
			// The tacho type is read again each time the pages are initialised, and the newly
			// resolved model replaces any earlier one.
			_model = DetermineModelFromTachoType(_tachoDataProvider.GetTachoTypeFromDB().TachoId);
			return MakeWizard()
					.WithModelOfType<IRollingRoadFrenchModel>(_model)
					.AddPageOfType<RollingRoadFrenchViewModel>().WithDescription("")
					.AddPageOfType<RollingRoadFrenchAcceptLFactorViewModel>().WithDescription("")
					.AddPageOfType<RollingRoadFrenchCalculateViewModel>().WithDescription("")
					.AddPageOfType<RollingRoadFrenchResultsViewModel>().WithDescription("")
					.EndsWithPageOfType<RollingRoadFrenchConfirmationViewModel>().WithDescription("");
        }

		/// <summary>
		/// Determine the model from the model of the tachograph.
		/// </summary>
		private IRollingRoadFrenchModel DetermineModelFromTachoType(EnumSupportedTachographModel tachoModel)
		{
			// Only the two listed tachograph models map to the "2400" registration key. For
			// example, DTCO3283 gives "2400", and any other value gives "Default".
			var modelType = tachoModel == EnumSupportedTachographModel.DTCO3283 || tachoModel == EnumSupportedTachographModel.DTCO2400_Stretch_3283 ? "2400" : "Default";
			// Resolves the model by that key, so each key needs a matching IRollingRoadFrenchModel
			// registration in the container.
			return IoC.Get<IRollingRoadFrenchModel>(modelType);
		}

		public override void DoHomeActionCleanup()
		{
			// The model is disposed before the base cleanup runs.
			_model.Dispose();
			base.DoHomeActionCleanup();
		}

		public override void Dispose(bool disposeManagedObjects)
	        {
	            // The disposing flag makes later calls return at once, so unsubscribing happens at
	            // most once.
	            if (disposing)
			return;

	            disposing = true;

	            // Called with false, Dispose only sets the flag and leaves the subscription in
	            // place.
	            if (!disposeManagedObjects)
			return;

            	EA.Unsubscribe(this);
        }

        #region Sub Wizards Handlers
        public Task HandleAsync(InvokeKeyboardSubWizardMessage message, CancellationToken cancellationToken)
        {
            (message.Model as ParameterEx).IntEnumHelpFileSection = Convert.ToInt32(EnumHelpFileSection.Translations);
            InvokeSubWizard<KeypadSubWizardDefintion>(this, message);
            return Task.CompletedTask;
        }

        public Task HandleAsync(ISubWizardDoneMessage message, CancellationToken cancellationToken)
        {
            // Any ISubWizardDoneMessage triggers the resume, whichever sub-wizard sent it.
            ResumeMainWizard();
            return Task.CompletedTask;
        }

		#endregion

		public Task HandleAsync(SpeedVerificationFrWizardMessage message, CancellationToken cancellationToken)
		{
			// The French speed-verification message starts its own sub-wizard definition, separate
			// from the generic one below.
			InvokeSubWizard<SpeedVerificationFrWizardDefinition>(this, message);
			return Task.CompletedTask;
		}

		public Task HandleAsync(SpeedVerificationWizardMessage message, CancellationToken cancellationToken)
		{
			// The generic speed-verification message starts SpeedVerificationWizardDefinition,
			// with the message passed on as it is.
			InvokeSubWizard<SpeedVerificationWizardDefinition>(this, message);
			return Task.CompletedTask;
		}

	}
}
