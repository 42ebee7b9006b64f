/*
 * Runs the OEM part-number step as a one-page sub-wizard that can open a keypad sub-wizard for
 * input. Once its pages are built it listens on the event aggregator. A keyboard request tags the
 * request's model with the OEM part-number help section and launches the keypad flow. Any done
 * message resumes the main wizard, and an unregister message from one of its own created pages
 * ends the subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using CaliburnMicroExtensions = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SE5000CS.Libraries.PL.Messages;
using Fenmerex.WP.Applications.SE5000CS.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Resources.Properties;
using System.Threading.Tasks;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.PL.WizardDefinitions.MK
{
    [SE5000CS("OEMPartNumber")]
    public class OEMPartNumberWizardDefinition : SubWizardDefinitionBase<IOEMPartNumberModel>, IHandleSubWizard<InvokeKeyboardSubWizardMessage>, IHandle<ISubWizardDoneMessage>, IHandle<IUnregisterWizardFromEA>
    {
    public OEMPartNumberWizardDefinition(IOEMPartNumberModel model)
        : base(model)
        {
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
         CaliburnMicroExtensions.EA.Subscribe(this);
            return base.MakeWizard()
            .EndsWithPageOfType<OEMPartNumberViewModel>()
            .WithDescription(WPResources.VerifyTachograph);
        }

        /// <summary>
        /// The cast throws InvalidCastException for a model that is not a ParameterEx. The enum is
        /// stored as its underlying int, which the keypad definition's constructor casts back to
        /// EnumHelpFileSection.
        /// </summary>
        public Task HandleAsync(InvokeKeyboardSubWizardMessage message, System.Threading.CancellationToken cancellationToken)
        {
            ((ParameterEx)message.Model).IntEnumHelpFileSection = Convert.ToInt32(EnumHelpFileSection.OEMPartNumber);
            InvokeSubWizard<KeypadSubWizardDefintion>(this, message);
            return Task.CompletedTask;
        }

        public Task HandleAsync(ISubWizardDoneMessage message, System.Threading.CancellationToken cancellationToken)
        {
            ResumeMainWizard();
            return Task.CompletedTask;
        }

        public Task HandleAsync(IUnregisterWizardFromEA message, System.Threading.CancellationToken cancellationToken)
        {
            // A null invoking page cannot match any of this wizard's pages, so the message is
            // ignored.
            if (message.InvokingPage == null)
             return Task.CompletedTask;
            // IsValueCreated is checked first so the test never forces a lazy page into being. A
            // message naming another wizard's page leaves the subscription in place.
            if (Pages.Any(page => page.IsValueCreated && page.Value == message.InvokingPage))
                CaliburnMicroExtensions.EA.Unsubscribe(this);
            return Task.CompletedTask;
        }
    }

    public class KeypadSubWizardDefintion : SubWizardDefinitionBase<ParameterEx>
    {
        public KeypadSubWizardDefintion(ParameterEx model)
            : base(model)
        {
            // Converts back the int written into the model by the OEM part-number keyboard
            // handler.
            base.HelpFileSection = (EnumHelpFileSection)model.IntEnumHelpFileSection;
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            return base.MakeWizard()
            .EndsWithPageOfType<KeyboardPageViewModel>()
            .WithDescription(string.Empty);
        }
    }
}
