/*
 * Shows the final confirmation of a French rolling road run. It takes the W, K and L factors and
 * the sent-to text straight from the shared model whenever the view reads them. Next starts
 * disabled, and the model is disposed whenever the page deactivates.
 */
#region -----i n c l u d e s-----
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using System;
using System.ComponentModel.Composition;
using System.Windows;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using System.Threading.Tasks;
using System.Threading;
using Caliburn.Micro;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Resources.Properties;
using DataCaptureForThirdParty;
#endregion
#region -----d e f i n i t i o n-----
namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class RollingRoadFrenchConfirmationViewModel : PageViewModel, IRollingRoadFrenchConfirmationViewModel
    {
        #region -----f i e l d s-----

        IRollingRoadFrenchModel myModel;

        #endregion
        #region -----m e t h o d s-----
        #region -----p u b l i c-----

        public RollingRoadFrenchConfirmationViewModel(IRollingRoadFrenchModel model)
        {
            myModel = model;
            Description = myModel.Description;
            CanNext = false;
        }
        protected override async Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            // Disposes on every deactivation with no CanNext check, unlike the earlier pages of
            // this flow.
            myModel.Dispose();

            await base.OnDeactivateAsync(close, cancellationToken);
        }
        #endregion
        #endregion
        #region -----p r o p e r t i e s-----
        #region -----p u b l i c-----

        #region --UI--
        public string InfoSentText 
        {
            get 
            { 
                // M1N1 units get the unit wording, and every other tachograph gets the tachograph
                // wording.
                if (myModel.CurrentTachographIsM1N1)
                {
                    return WPResources.WPInfoSentToUnit;
                }
                else 
                { 
                    return WPResources.InformationSentToTheTachograph;
                }                
            } 
        }
        #endregion
        #region --Backing Variables--
        public string WFactor => string.Format(WPResources.WEqualsParam, myModel.AverageWFactor);
        /// <summary>
        /// Asks the model to calculate the K factor on every read, not once.
        /// </summary>
        public string KFactor => string.Format(WPResources.KEquals, myModel.CalculateKFactor());
        public Visibility ShowKFactorText => myModel.CurrentTachographIsM1N1 ? Visibility.Collapsed : Visibility.Visible;
        /// <summary>
        /// Uses the model's default number formatting, with no unit added.
        /// </summary>
        public string LFactor => "l = " + myModel.LFactor.ToString();
        public Visibility ShowLFactorText => myModel.CurrentTachographIsM1N1 ? Visibility.Collapsed : Visibility.Visible;

        #endregion

        #endregion
        #endregion
    }
}
#endregion
