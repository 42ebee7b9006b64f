/*
 * Runs the create-new-configuration sub-wizard: read parameters, save the user configuration, then
 * a final page. The definition subscribes to the event aggregator as soon as it is constructed.
 * From then on, keyboard requests open a keypad sub-wizard and any sub-wizard-done message resumes
 * the main wizard. Leaving through Home unsubscribes it before the base Home runs.
 */
using System;
using System.Collections.Generic;
using Caliburn.Micro;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SE5000CS.Libraries.PL.Messages;
using Fenmerex.WP.Applications.SE5000CS.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using CaliburnMicroExtensions = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Resources.Properties;
using System.Threading.Tasks;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.PL.WizardDefinitions.MK
{
    [SE5000CS("CreateNewConfiguration")]
    public class SE5000CreateNewConfigurationWizardDefinition : SubWizardDefinitionBase<ISE5000CreateNewConfigurationModel>, IDefaultWizardDefinition, IHandleSubWizard<InvokeKeyboardSubWizardMessage>, IHandle<ISubWizardDoneMessage>
    {
    public SE5000CreateNewConfigurationWizardDefinition(ISE5000CreateNewConfigurationModel model)
        : base(model)
        {
         // Subscribing here, rather than in InitialisePages, means messages reach this instance
         // even before its pages are built.
         CaliburnMicroExtensions.EA.Subscribe(this);
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            return base.MakeWizard()
            .AddPageOfType<SE5000ReadParametersViewModel>()
            .WithDescription(WPResources.NoResource)            
            .AddPageOfType<SE5000SaveUserConfigViewModel>()
            .WithDescription(WPResources.NoResource)            
            .EndsWithPageOfType<SE5000FinalWizardPageViewModel>()
            .WithDescription(WPResources.NoResource);
        }
        
        public override Tuple<IWizardDefinition, IPageViewModel> Home(bool homeButtonActionIsLastPageOfPreviousWizard, EnumWizardHomeChainAction enumWizardHomeChnAct)
        {
         // Unsubscribed before base.Home so this finished flow no longer acts on keyboard or done
         // messages once the user has gone home.
         CaliburnMicroExtensions.EA.Unsubscribe(this);
            return base.Home(homeButtonActionIsLastPageOfPreviousWizard, enumWizardHomeChnAct);
        }

        public Task HandleAsync(InvokeKeyboardSubWizardMessage message, System.Threading.CancellationToken cancellationToken)
        {
            // Unlike the OEM part-number handler, this one writes no help section, so the keypad's
            // constructor uses whatever IntEnumHelpFileSection its model already carries.
            InvokeSubWizard<KeypadSubWizardDefintion>(this, message);
            return Task.CompletedTask;
        }

        public Task HandleAsync(ISubWizardDoneMessage message, System.Threading.CancellationToken cancellationToken)
        {
            ResumeMainWizard();
            return Task.CompletedTask;
        }
    }
}
