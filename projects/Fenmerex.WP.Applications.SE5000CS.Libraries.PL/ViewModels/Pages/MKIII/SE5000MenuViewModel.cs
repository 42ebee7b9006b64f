/*
 * Entry menu of the SE5000 wizard with two paths: Fenmerex configurations continue in the main
 * wizard, and user configurations open a separate sub-wizard through a published message. On
 * activation it derives Aftermarket from the current tacho, keeps Next disabled and hides the
 * wizard busy indicator.
 */
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SE5000CS.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Messages;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.PL.ViewModels.Pages.MKIII
{
    public class SE5000MenuViewModel : PageViewModel, ISE5000MenuViewModel
    {


        #region Properties



        /// <summary>User Configurations button text</summary>
        public string UserConfigurations { get; set; } = WPResources.UserConfigurations;

        /// <summary>Fenmerex Configurations button text</summary>
        public string FenmerexConfigurations { get; set; } = WPResources.FenmerexConfigurations;

        #endregion





        private ISE5000CSModel model;


        public SE5000MenuViewModel(ISE5000CSModel model)
        {

            this.model = model;
            CanPrevious = false;
            this.HomeButtonAction = EnumHomeButtonAction.Back;
            Description = WPResources.WPSE5000CS;

        }

        private bool aftermarket = false;
        public bool Aftermarket
        {
            get => aftermarket;
            set
            {
                aftermarket = value;
                NotifyOfPropertyChange(() => Aftermarket);
            }
        }

        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            // Aftermarket is true only when IsOem is Yes and IsAdr is anything but No. Example:
            // IsOem Yes with IsAdr Yes gives true; IsOem Yes with IsAdr No gives false; IsOem with
            // any value other than Yes gives false.
            Aftermarket =
                model.CurrentTacho.IsOem ==
                Fenmerex.WP.Common.XCut.Enum.EnumTachoParameterValue.Yes &&
                model.CurrentTacho.IsAdr !=
                Fenmerex.WP.Common.XCut.Enum.EnumTachoParameterValue.No; ;

            CanNext = false;
            EA.Publish(new WizardContentBusyIndicatorMessage(false));
            return base.OnActivateAsync(cancellationToken);
        }

        /// <summary>
        /// Raises CanNext before publishing the auto-advance message. Activation resets CanNext to
        /// false, so this button is what opens the forward step.
        /// </summary>
        public void FenmerexConfigurationsPage()
        {
            CanNext = true;
            EA.Publish(new AutoAdvanceWizardMessage());
        }

        /// <summary>
        /// Leaves CanNext false and hands control to the user-configuration sub-wizard.
        /// </summary>
        public void UserConfigurationsPage()
        {
            EA.Publish(new InvokeSE5000UserConfigsSubWizardMessage()
            );
        }


    }

}
