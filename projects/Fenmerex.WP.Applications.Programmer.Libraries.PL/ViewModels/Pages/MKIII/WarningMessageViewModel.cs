/*
 * Shows a warning page whose text is read once, at construction, from the warning messages model
 * resolved through the IoC container; the page allows moving forward at once and, while
 * constructing, publishes a message turning the wizard's busy indicator off.
 */
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    // Must be Public to Success generic WarningMessages class
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Must be Public to Success generic WarningMessages class")]
    public class WarningMessageViewModel : PageViewModel, IWarningMessageViewModel
    {
        private string message;
        public string Message
        {
            get { return message; }
            private set
            {
                message = value;
                NotifyOfPropertyChange(() => Message);
            }
        }

        public WarningMessageViewModel()
        {
            // The constructor takes no parameters, so the model is fetched from the container; its
            // Message is copied once, and later changes to it do not reach this page.
            IWarningMessagesModel model = (IWarningMessagesModel)IoC.GetInstance(typeof(IWarningMessagesModel), null);
            Message = model.Message;
            this.CanNext = true;

            /// Without sending this message, the busy indicator shows on top of textbox.
            EA.Publish<WizardContentBusyIndicatorMessage>(new WizardContentBusyIndicatorMessage(false, null, false));
        }
    }
}
