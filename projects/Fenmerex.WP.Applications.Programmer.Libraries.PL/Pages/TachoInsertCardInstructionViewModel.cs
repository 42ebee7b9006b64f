using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    /// <summary>
    /// Written from its callers (no part holds it): the PIN wizard (part 097) shows it first when the tachograph
    /// holds no workshop card, and the host registers it with the PIN model and a page context. It asks for the
    /// card while the model checks for it once a second; when the model reports the card
    /// (TachoWorkshopCardDetectedMessage) the wizard moves on to the PIN entry.
    /// </summary>
    public sealed class TachoInsertCardInstructionViewModel : PageViewModel,
        IHandle<TachoWorkshopCardDetectedMessage>, IHandle<UpdateTimeMessage>
    {
        /// <summary>The card check's length; the model's timer stops checking after it.</summary>
        private const int CardCheckDurationInSeconds = 30;

        private readonly IPinFunctionModel _model;
        private int _secondsLeft;

        public TachoInsertCardInstructionViewModel(IPinFunctionModel model, IPageViewContext pageViewContext)
        {
            _model = model;
            Description = pageViewContext.Description;
            CanNext = false;
            CanPrevious = false;
        }

        public string Instruction => WPResources.InsertWSCard;

        /// <summary>Seconds left of the card check.</summary>
        public int SecondsLeft
        {
            get { return _secondsLeft; }
            private set
            {
                _secondsLeft = value;
                NotifyOfPropertyChange(() => SecondsLeft);
            }
        }

        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            EA.Subscribe(this);
            SecondsLeft = CardCheckDurationInSeconds;
            _model.StartAutoCardCheck(CardCheckDurationInSeconds);
            return base.OnActivateAsync(cancellationToken);
        }

        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            EA.Unsubscribe(this);
            _model.DisposeOfTimer();
            return base.OnDeactivateAsync(close, cancellationToken);
        }

        public Task HandleAsync(TachoWorkshopCardDetectedMessage message, CancellationToken cancellationToken)
        {
            CanNext = true;
            EA.Publish(new AutoAdvanceWizardMessage());
            return Task.CompletedTask;
        }

        public Task HandleAsync(UpdateTimeMessage message, CancellationToken cancellationToken)
        {
            SecondsLeft = CardCheckDurationInSeconds - message.SecondsPassed;
            return Task.CompletedTask;
        }
    }
}
