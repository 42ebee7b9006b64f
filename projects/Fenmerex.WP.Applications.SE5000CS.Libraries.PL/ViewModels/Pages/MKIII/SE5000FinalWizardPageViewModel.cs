/*
 * Final wizard page that shows the message left in the shared final-page model, such as the text
 * the write page sets after saving parameters. The message is copied once in the constructor, so a
 * later change to the model's Message is not shown unless MessageToUser is set again. Next is
 * disabled and the home button returns home.
 */
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SE5000CS.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;
using System;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.PL.ViewModels.Pages.MKIII
{
    public class SE5000FinalWizardPageViewModel : PageViewModel, ISE5000FinalWizardPageViewModel
    {
        private ISE5000FinalPageModel _finalPageModel;

        #region Properties

        private string _messageToUser;
        public string MessageToUser
        {
            get => _messageToUser;
            set
            {
                _messageToUser = value;
                NotifyOfPropertyChange(() => MessageToUser);
            }
        }

        #endregion Properties

        public SE5000FinalWizardPageViewModel(ISE5000FinalPageModel finalPageModel)
        {
            _finalPageModel = finalPageModel;
            MessageToUser = _finalPageModel.Message;
            this.HomeButtonAction = EnumHomeButtonAction.Home;
            EA.Subscribe(this);
            this.CanNext = false;
            Description = WPResources.Completed;
        }

        public override void Populate()
        {
            // Populate only asks the parent wizard view to refresh.
            this.ParentRefresh();
        }
    }
}
