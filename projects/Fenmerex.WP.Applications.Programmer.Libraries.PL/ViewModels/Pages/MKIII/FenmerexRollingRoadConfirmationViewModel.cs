/*
 * Builds the confirmation page that ends a rolling road run and optionally leads on to printing.
 * The constructor reads the model once to fill the W, K and L factor texts. It fills them only
 * when the model has results to show, and each one only when the current tachograph accepts that
 * factor. When there are no results, it cancels at once. Once the view is attached, the page may
 * advance by itself, and the print button advances it the same way. Visibility and text properties
 * read the model again each time the view asks for them.
 */
#region -----i n c l u d e s-----
using DataCaptureForThirdParty;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;
using System.Diagnostics;
using System.Windows;
#endregion
#region -----d e f i n i t i o n-----
namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{   
    /// <summary>
    /// Confirmation page for the Fenmerex rolling road. It shows only the factors the current
    /// tachograph can take, and it also offers printing.
    /// </summary>
    public class FenmerexRollingRoadConfirmationViewModel : PageViewModel, IFenmerexRollingRoadConfirmationViewModel
    {
        #region -----f i e l d s-----
        /// <summary>
        /// The model behind every property here; Cancel disposes it.
        /// </summary>
        IFenmerexRollingRoadModel myModel;
        private string confirmedDataSent = string.Empty;
        #endregion
        #region -----m e t h o d s-----
        #region -----p u b l i c-----

        /// <summary>
        /// A factor the tachograph cannot take keeps a null text, so the view shows nothing for it.
        /// </summary>
        public FenmerexRollingRoadConfirmationViewModel(IFenmerexRollingRoadModel model)
        {
            myModel = model;

            Description = string.Format(WPResources.ParamRollingRoad, WPResources.WPFenmerex);
            CanNext = false;
          
            if (myModel.ShowResults)
            {
                if (myModel.CurrentTachographCanBeUpdatedWithWFactor)
                {
                    WFactor = string.Format(WPResources.WEqualsParam, myModel.GetCalculatedWFactor());
                }

                if(myModel.CurrentTachographCanBeUpdatedWithKFactor)
                {
                    KFactor = string.Format(WPResources.KEquals, myModel.GetCalculatedKFactor());
                }

                if(myModel.CurrentTachographCanBeUpdatedWithLFactor)
                {
                    LFactor = string.Format(WPResources.LEquals, myModel.GetCalculatedLFactor());
                }
            }
            else
            {
                // Runs from within the constructor, so the model is disposed before the view is
                // ever attached.
                Cancel();
            }
        }
        /// <summary>
        /// The null check lets Cancel run even if the model was never set.
        /// </summary>
        public override bool Cancel()
        {
            Trace.WriteLine(GetType().Name + "Cancel()");
            if (myModel != null)
            {
                Trace.WriteLine(GetType().Name + "Disposing Model");
                myModel.Dispose();
            }
            return base.Cancel();
        }

        protected override void OnViewAttached(object view, object context)
        {
            // When printing is supported but nothing can be written to the tachograph, the page
            // does not wait for the user and moves straight on. CanNext is set first so the wizard
            // accepts the advance.
            if (myModel.CountrySupportsPrinting && !myModel.CurrentTachographCanBeUpdated)
            {
                CanNext = true;
                EA.Publish(new AutoAdvanceWizardMessage());
            }

            base.OnViewAttached(view, context);
        }
        #endregion
        #endregion

        #region -----p r o p e r t i e s-----
        #region -----p u b l i c-----
        #region --UI--
        /// <summary>
        /// Besides returning the headline, the getter sets the text behind ConfirmedDataSent. An
        /// M1N1 unit always gets the sent-to-unit text. Any other unit gets the sent-to-tachograph
        /// text when there are results, and otherwise a press-home prompt with an empty
        /// confirmation.
        /// </summary>
        public string InfoSentText
        {
            get
            {
                if (myModel.CurrentTachographIsM1N1)
                {
                    confirmedDataSent = WPResources.ConfirmedDataSent;
                    return WPResources.WPInfoSentToUnit;
                }
                else
                {
                    if (myModel.ShowResults)
                    {
                        confirmedDataSent = WPResources.ConfirmedDataSent;
                        return WPResources.InformationSentToTheTachograph;
                    }
                    else
                    {
                        confirmedDataSent = string.Empty;
                        return WPResources.WPPressHomeToExit;
                    }
                }
            }
        }
        /// <summary>
        /// Holds a value only after InfoSentText has been read, and it raises no change
        /// notification of its own.
        /// </summary>
        public string ConfirmedDataSent => confirmedDataSent;
        #endregion
        #region --Backing Variables--
        private string wFactor;

        public string WFactor { get { return wFactor; } set { wFactor = value; NotifyOfPropertyChange(() => WFactor); } }
        private string kFactor;

        public string KFactor { get { return kFactor; } set { kFactor = value; NotifyOfPropertyChange(() => KFactor); } }
        public Visibility ShowKFactorText => myModel.CurrentTachographIsM1N1 ? Visibility.Collapsed : Visibility.Visible;
        private string lFactor;

        public string LFactor { get { return lFactor; } set { lFactor = value; NotifyOfPropertyChange(() => LFactor); } }
        public Visibility ShowLFactorText => myModel.CurrentTachographIsM1N1 ? Visibility.Collapsed : Visibility.Visible;
        #endregion

        public Visibility ShowPrintOption => myModel.CountrySupportsPrinting ? Visibility.Visible : Visibility.Collapsed;
        /// <summary>
        /// Does no printing here; it only enables Next and asks the wizard to advance to the
        /// following page.
        /// </summary>
        public void PrintButton()
        {
            CanNext = true;
            EA.Publish(new AutoAdvanceWizardMessage());
        }

        #endregion
        #endregion
    }
}
#endregion
