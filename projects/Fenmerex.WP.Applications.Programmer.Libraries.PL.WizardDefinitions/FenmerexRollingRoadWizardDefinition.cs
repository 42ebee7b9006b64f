using Caliburn.Micro;
using Unity;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewContexts;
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
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
    /// <summary>
    /// Wizard Definition class for the Fenmerex Rolling Road test/calibration.
    /// </summary>
    [RollingRoad("FenmerexRR")]
    public class FenmerexRollingRoadWizardDefinition : WizardDefinitionBase, IHandleSubWizard<InvokeKeyboardSubWizardMessage>, IHandle<ISubWizardDoneMessage>,
                                                        IHandle<IUnregisterWizardFromEA>, IHandle<SpeedVerificationWizardMessage>


    {
        /// <summary>
        /// Null when the single-argument constructor is used; DetermineModelFromTachoType falls
        /// back to 0 in that case.
        /// </summary>
        private readonly ICorrectionFactorModel _chainedModel;
        /// <summary>
        /// Only set by the injection constructor; InitialisePages dereferences it, so the
        /// single-argument constructor leaves this definition unable to build pages.
        /// </summary>
        private readonly ITachoDataProvider _tachoDataProvider;
        private readonly IWizardDefinition _previousWizardDefinition;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="FenmerexRollingRoadWizardDefinition"/> class.
        /// </summary>
        /// <param name="previousDefinition">The previous wizard definition.</param>
        public FenmerexRollingRoadWizardDefinition(WizardDefinitionBase previousDefinition) : base(previousDefinition)
        {
            // The injection constructor chains through here, so the help section is set on both
            // paths.
            HelpFileSection = Common.XCut.Enum.EnumHelpFileSection.RollingRoadFenmerex;
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="FenmerexRollingRoadWizardDefinition"/> class.
        /// </summary>
        /// <param name="previousDefinition">The previous definition.</param>
        /// <param name="chainedModel">The chained model.</param>
        /// <param name="tachoDataProvider">The tacho data provider.</param>
        [InjectionConstructor]
        public FenmerexRollingRoadWizardDefinition(WizardDefinitionBase previousDefinition, 
                                                     ICorrectionFactorModel chainedModel,
                                                     ITachoDataProvider tachoDataProvider) : this(previousDefinition)
        {
            _chainedModel = chainedModel;
            _tachoDataProvider = tachoDataProvider;
            _previousWizardDefinition = previousDefinition;
        }

        /// <summary>
        /// The method that has to be overriden in order to initialize and fill up the Pages property of BL wizard definition class.
        /// Order of pages in the wizard is the order in which they are added into the Pages property, through calls
        /// of AddPageOfType method of the wizard model.
        /// </summary>
        /// <returns>Enumeration of pages to be inserted into the Pages property.</returns>
        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            // The subscription begins when pages are built rather than at construction, so
            // messages sent before that are not handled.
            EA.Subscribe(this);
            var tacho = _tachoDataProvider.GetTachoTypeFromDB();
            var model = DetermineModelFromTachoType(tacho.TachoId);
            
            var builder = MakeWizard().WithModelOfType<IFenmerexRollingRoadModel>(model);
            // Arriving from the Portuguese wizard swaps the speed check choice and standard
            // calculation for the Portuguese calculation page and its view context.
            if (_previousWizardDefinition is FenmerexRollingRoadPtWizardDefinition)
            {
                builder = builder.AddPageOfType<FenmerexRollingRoadCalculatePortugueseViewModel>().WithPageViewContextOfType<FenmerexRollingRoadPtCalculatePageViewContext>();
            }
            else
            {
                builder = builder.AddPageOfType<FenmerexRollingRoadSpeedVerificationChoiceViewModel>()
                        .WithDescription("");

                builder = builder.AddPageOfType<FenmerexRollingRoadCalculateViewModel>().
                        WithPageViewContextOfType<FenmerexRollingRoadCalculatePageViewContext>();
            }
            
            // Results, confirmation and print details follow on both paths and always end the
            // sequence.
            return builder.AddPageOfType<FenmerexRollingRoadResultsViewModel>()
                            .WithDescription("")
                        .AddPageOfType<FenmerexRollingRoadConfirmationViewModel>()
                            .WithDescription("")
                        .EndsWithPageOfType<FenmerexRollingRoadPrintDetailsViewModel>()
                            .WithDescription("");
        }

        private IFenmerexRollingRoadModel DetermineModelFromTachoType(EnumSupportedTachographModel tachoModel)
        {
            string modelName;

            if (tachoModel == EnumSupportedTachographModel.Siemens1325 || tachoModel == EnumSupportedTachographModel.SiemensVd1325)
                modelName = "2400";
            else
                modelName = "Default";

            // Every path except the Portuguese one uses the chained correction factor; without a
            // chained model it is 0.
            var factor = _chainedModel?.LFactorCorrectionFactor ?? 0;
            if (_previousWizardDefinition is FenmerexRollingRoadPtWizardDefinition)
            {
                // The Portuguese path keeps the same Siemens 1325 split, but with the Portuguese
                // model names in its place.
                modelName = tachoModel == EnumSupportedTachographModel.Siemens1325 || tachoModel == EnumSupportedTachographModel.SiemensVd1325 ? "Portuguese2400" : "Portuguese";
                var value = _chainedModel?.LFactorTrackValue ?? 0;
                // For the Portuguese path the L factor track value replaces the correction factor,
                // even though it is still passed under the "lFactorCorrectionFactor" name.
                factor = value;
            }

            return IoC.Get<IFenmerexRollingRoadModel>(modelName, "lFactorCorrectionFactor", factor);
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
        /// Invoke the subwizard for the Keyboard.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="cancellationToken"> The Cancellation Token.</param>
        /// <returns>A task object.</returns>
        public Task HandleAsync(InvokeKeyboardSubWizardMessage message, CancellationToken cancellationToken)
        {
            ((ParameterEx)message.Model).IntEnumHelpFileSection = Convert.ToInt32(Common.XCut.Enum.EnumHelpFileSection.RollingRoadFenmerex);
            InvokeSubWizard<KeypadSubWizardDefintion>(message);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Invokes the SubWizard.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="cancellationToken">The Cancellation Token.</param>
        /// <returns>A task object.</returns>
        public Task HandleAsync(ISubWizardDoneMessage message, CancellationToken cancellationToken)
        {
            ResumeMainWizard();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Method to Handle and unsubscribe from EA when the rr is quit from the QuitPopUp
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="cancellationToken">The Cancellation Token.</param>
        /// <returns>A Task Object.</returns>
        public Task HandleAsync(IUnregisterWizardFromEA message, CancellationToken cancellationToken)
        {
            // A quit message with no invoking page can't be matched to this wizard, so it is
            // ignored.
            if (message.InvokingPage == null)
                return Task.CompletedTask;

            // IsValueCreated is checked first so the test never forces a lazy page into being; the
            // wizard unsubscribes only when the quit came from one of its own pages that already
            // exists.
            if (Pages.Any(page => page.IsValueCreated && page.Value == message.InvokingPage))
                EA.Unsubscribe(this);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Opens a subwizard for the Speed Verification test
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="cancellationToken">The Cancellation Token.</param>
        /// <returns>A Task Object.</returns>
        public Task HandleAsync(SpeedVerificationWizardMessage message, CancellationToken cancellationToken)
        {
            // The speed check sub wizard is opened while this wizard stays subscribed, so the done
            // message can resume it afterwards.
            InvokeSubWizard<SpeedVerificationWizardDefinition>(message);
            return Task.CompletedTask;
        }
    }
}
