using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
    /// <summary>
    /// A sub wizard for doing speed verification with F&R
    /// </summary>
    public class SpeedVerificationFrWizardDefinition : XSubWizardDefinitionBase<IRollingRoadFrenchModel>, IHandleSubWizard<InvokeSpeedVerificationFrKeyboardSubWizardMessage>
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="SpeedVerificationFrWizardDefinition"/> class.
        /// </summary>
        /// <param name="model">The model for this page.</param>
        public SpeedVerificationFrWizardDefinition(IRollingRoadFrenchModel model) : base(model)
        {
            // Home from this sub wizard splits the chain action between going back and going home,
            // so it returns partly into the calling wizard rather than leaving it outright.
            WizardHomeChainAction = EnumWizardHomeChainAction.HalfBackAndHalfHome;
            // Subscribing here means the keypad message is handled from construction onward;
            // Dispose removes the subscription, so this instance stays on the aggregator until it
            // is disposed.
            EA.Subscribe(this);
            HelpFileSection = Common.XCut.Enum.EnumHelpFileSection.RollingRoadFenmerex;
            // The shared French model is flagged as being inside a sub wizard so its pages can
            // tell they run nested; nothing in this class clears the flag again.
            model.InSubWizard = true;
        }


        /// <summary>
        /// The method that has to be overriden in order to initialize and fill up the Pages property of BL wizard definition class.
        /// Order of pages in the wizard is the order in which they are added into the Pages property, through calls 
        /// of AddPageOfType method of the wizard model.
        /// </summary>
        /// <returns>Enumeration of pages to be inserted into the Pages property.</returns>
        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            // Entry comes first, then acceptance of the L factor, and the speed check page ends
            // the sequence; moving pages changes the order the user works through them.
            return MakeWizard()
                    .AddPageOfType<SpeedVerificationFrEntryViewModel>()
                        .WithDescription(string.Empty)
                    .AddPageOfType<RollingRoadFrenchAcceptLFactorViewModel>()
                        .WithDescription(string.Empty)
                    .EndsWithPageOfType<SpeedVerificationFrViewModel>()
                        .WithDescription(string.Empty);
        }

        /// <summary>
        /// Dispose any resources
        /// </summary>
        /// <param name="disposeManagedObjects">If true, dispose managed objects.</param>
        public override void Dispose(bool disposeManagedObjects)
        {
            // The disposing flag makes a second Dispose call a no-op, so the unsubscribe runs only
            // once. It runs whatever disposeManagedObjects says.
            if (!disposing)
            {
                disposing = true;
                EA.Unsubscribe(this);
            }
        }

        /// <summary>
        /// Invoke the subwizard for the Keyboard.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="cancellationToken"> The Cancellation Token.</param>
        /// <returns>A task object.</returns>
        public Task HandleAsync(InvokeSpeedVerificationFrKeyboardSubWizardMessage message, CancellationToken cancellationToken)
        {
            ((ParameterEx)message.Model).IntEnumHelpFileSection = Convert.ToInt32(Common.XCut.Enum.EnumHelpFileSection.RollingRoadFenmerex);
            // The help section is stamped on the keypad parameter before the sub wizard opens, so
            // the keypad shows rolling road help; this needs message.Model to be a ParameterEx or
            // the cast throws.
            InvokeSubWizard<KeypadSubWizardDefintion>(message);
            return Task.CompletedTask;
        }
    }
}
