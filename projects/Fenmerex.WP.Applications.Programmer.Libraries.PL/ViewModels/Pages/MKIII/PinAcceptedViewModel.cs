/*
 * Shows a fixed confirmation page after a PIN is accepted, with Previous and Next both disabled;
 * each activation rebuilds the message from the accepted text plus the hint about the home button.
 */
using System.Threading;
using System.Threading.Tasks;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public sealed class PinAcceptedViewModel : PageViewModel
    {
        private string _pinAcceptedMessage;
        public PinAcceptedViewModel()
        {
            CanPrevious = false;
            CanNext = false;
            Description = WPResources.WPPinAccepted;
        }
        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            // Joins the two resource strings with ". " so they read as two sentences.
            PinAcceptedMessage = WPResources.WPPinAccepted + ". " + WPResources.WPHomeBtnToTachoMenu;
            return base.OnActivateAsync(cancellationToken);
        }

        public string PinAcceptedMessage
        {
            get { return _pinAcceptedMessage; }
            set
            {
                _pinAcceptedMessage = value;
                // The property is named by a string here, so the literal must match the property
                // name for bindings to update.
                NotifyOfPropertyChange("PinAcceptedMessage");
            }
        }
    }
}
