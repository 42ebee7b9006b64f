/*
 * Menu page for CAN tests that routes to the DSRC data test, the CAN bus data test or CAN logging.
 * The DSRC button is enabled only for the two digital tacho types checked in the constructor. The
 * DSRC and logging routes stop the model's comms and dispose the model before publishing their
 * wizard message. The bus data test keeps the model and advances the wizard by enabling Next and
 * publishing an auto-advance message.
 */
using System;
using System.Windows;
using Caliburn.Micro;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    /// <summary>
    /// CanTesterViewModel
    /// </summary>
    public class CanTesterViewModel : PageViewModel
    {
        private ICanBusDataTestModel myModel;
        private bool dsrcButtonIsEnabled;
        /// <summary>
        /// Init CanTesterViewModel
        /// </summary>
        /// <param name="model"></param>
        public CanTesterViewModel(ICanBusDataTestModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            myModel = model;
            Description = $"{WPResources.WPFenmerex} {WPResources.CANBUSDATAMENU}";
            // Hides the wizard busy indicator as soon as the page is created.
            EA.Publish(new WizardContentBusyIndicatorMessage(false, null, false));
            CanNext = false;
            // Only TachoDigital and TachoDigitalV3 get the DSRC test; every other tacho type
            // leaves the button disabled.
            if (model.TachoType.TachoId == EnumSupportedTachographModel.TachoDigital ||
                model.TachoType.TachoId == EnumSupportedTachographModel.TachoDigitalV3)
            {
                DsrcButtonIsEnabled = true;
            }
            else
            {
                DsrcButtonIsEnabled = false;
            }
        }

        public bool DsrcButtonIsEnabled
        {
            get
            {
                return dsrcButtonIsEnabled;
            }
            set
            {
                dsrcButtonIsEnabled = value;
                NotifyOfPropertyChange(() => DsrcButtonIsEnabled);
            }
        }
        #region methods

        /// <summary>
        /// call the wizard router
        /// </summary>
        public void CanDsrcDataTestButton()
        {
            // Comms are stopped before the model is disposed, and only after both steps is the
            // route message published.
            myModel.StopCommsResources();
            myModel.Dispose();
            EA.Publish(new CanDsrcDataTestWizardMessage(null));
        }

        /// <summary>
        /// call the wizard router
        /// </summary>
        public void CanBusDataTestButton()
        {
            // The model stays open on this route, unlike the DSRC and logging routes.
            CanNext = true;
            EA.Publish(new AutoAdvanceWizardMessage());
        }

        /// <summary>
        /// Call the wizard router
        /// </summary>
        public void CanLoggingButton()
        {
            myModel.StopCommsResources();
            myModel.Dispose();
            EA.Publish(new CanLoggingWizardMessage(null));
        }
        #endregion
    }
}
