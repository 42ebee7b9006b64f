/*
 * Presents the results of the French rolling road runs and lets the user send them to the
 * tachograph or finish without sending. The constructor flags a zero average W factor, and that
 * flag hides the send buttons. Loading the view stores the calculated K factor for tachographs
 * with DIL switches. Deactivation records the average W factor through XmlBuilder and disposes the
 * model unless the page advanced. The factor, run list and DIL texts are rebuilt from the model on
 * every read.
 */
#region -----i n c l u d e s-----
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using System.Threading.Tasks;
using System.Threading;
using Caliburn.Micro;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using DataCaptureForThirdParty;
using System.Globalization;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Resources.Properties;
#endregion
#region -----d e f i n i t i o n-----
namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class RollingRoadFrenchResultsViewModel : PageViewModel,
                                                   IRollingRoadFrenchResultsViewModel
    {
        #region -----f i e l d s-----

        IRollingRoadFrenchModel myModel;

        /// <summary>
        /// A readonly field can still be assigned in the constructor, so it is fixed once the page
        /// is built.
        /// </summary>
        private readonly Visibility _noPulsesExceptionVisibility = Visibility.Collapsed;

        #endregion
        #region -----m e t h o d s-----
        #region -----p u b l i c-----

        public RollingRoadFrenchResultsViewModel(IRollingRoadFrenchModel model)
        {
            myModel = model;

            // Only an average of exactly 0 raises the no-pulses notice.
            if (myModel.AverageWFactor == 0) 
                _noPulsesExceptionVisibility = Visibility.Visible;

            Description = myModel.Description;
            CanNext = false;
        }
        protected override void OnViewLoaded(object view)
        {
            // For DIL switch tachographs the calculated K factor is stored as the page loads,
            // since the send buttons stay hidden for these units.
            if (myModel.CurrentTachographHasDilSwitches)
            {
                myModel.StoreCalculatedKFactor();
            }
            base.OnViewLoaded(view);
        }
        /// <summary>
        /// Stops comms and idles the photocell. Disposal happens in OnDeactivateAsync once CanNext
        /// is still false.
        /// </summary>
        public override bool Cancel()
        {
            myModel.StopCommsResources();
            myModel.SetPhotocellToIdleMode();
            return base.Cancel();
        }

        protected override async Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            // Runs on every deactivation, including cancel, so the average is recorded whichever
            // way the page is left.
            XmlBuilder.AddParameter(XmlBuilder.ProcessName.WFactor, "WFactor Average", myModel.AverageWFactor.ToString());

            if (CanNext == false)
            {
                myModel.Dispose();
            }
            await base.OnDeactivateAsync(close, cancellationToken);
        }

        /// <summary>
        /// Ends the wizard through the finished message without calling the model's send method.
        /// </summary>
        public void DoNotSendResultsToTachograph()
        {
            // Close the wizard
            this.CanFinish = true;
            EA.Publish(new WizardFinishedMessage());
        }
        /// <summary>
        /// The model's send runs before the advance, so the next page starts after the send call
        /// has returned.
        /// </summary>
        public void SendResultsToTachograph()
        {
            myModel.SendResultsToTachograph();
            this.CanNext = true;
            EA.Publish(new AutoAdvanceWizardMessage());
        }
        #endregion
        #endregion
        #region -----p r o p e r t i e s-----
        #region -----p u b l i c-----

        #region --UI--

        public string SendDataText
        {
            get
            {
                if (myModel.CurrentTachographIsM1N1)
                {
                    return WPResources.WPSendSettingToUnit;
                }
                else
                {
                    return WPResources.SendTheseSettingsToTheTachograph;
                }
            }
        }
        #endregion
        #region --Backing Variables--

        public Visibility NoPulsesExceptionVisibility => _noPulsesExceptionVisibility;

        /// <summary>
        /// Builds a new list on each read and marks every run, because all runs are complete on
        /// this page.
        /// </summary>
        public List<IWFactorRunListViewModel> WFactorRunList
        {
            get 
            {
                var wFactorRuns = myModel.WFactors;  
                var results = new List<IWFactorRunListViewModel>();

                for (int i = 0; i < wFactorRuns.Count; i++)
                {
                    results.Add(new WFactorRunListViewModel(i + 1, wFactorRuns[i], true));
                }

                return results;
            }
        }
        public string WFactorAve => string.Format(WPResources.WaveEqualsPulPerKm, myModel.AverageWFactor);
        public string KFactor => string.Format(WPResources.WPKParamPulKm, myModel.CalculateKFactor());
        public Visibility ShowKFactorText => myModel.CurrentTachographIsM1N1 ? Visibility.Collapsed : Visibility.Visible;
        public string LFactor => string.Format(WPResources.WPLParamMM, myModel.LFactor);
        public Visibility ShowLFactorText => myModel.CurrentTachographIsM1N1 ? Visibility.Collapsed : Visibility.Visible;

        /// <summary>
        /// Writes the zero-based index of each set switch and an underscore for each clear one. For
        /// example, [true, false, true] gives " 0  _  2 ".
        /// </summary>
        public string DilSettings
        {
            get
            {
                bool[] dilSettings = myModel.GetDilSwitchSettings();
                string settings = "";

                for(int i = 0; i < dilSettings.Length; i++)
                {
                    settings += (!dilSettings[i] ? " _ " : string.Format(" {0} ", i.ToString(CultureInfo.InvariantCulture)));
                }

                return string.Format(WPResources.DILSWSettings, settings);
            }
        }

        public Visibility ShowDilSettings
        {
            get
            {
                return myModel.CurrentTachographHasDilSwitches ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        
        public Visibility ShowSendToTachographButtons
        {
            get { return GetShowSendToTachographButtonsVisibility(); }
        }
        #endregion
        #region --Helper Methods--
        /// <summary>
        /// No pulses always hides the buttons. Otherwise they are hidden for DIL switch and Actia
        /// tachographs and shown for all others.
        /// </summary>
        private Visibility GetShowSendToTachographButtonsVisibility()
        {
            if (NoPulsesExceptionVisibility == Visibility.Visible)
                return Visibility.Collapsed;
            return myModel.CurrentTachographHasDilSwitches 
                || myModel.CurrentTachographIsActia 
                ? Visibility.Collapsed
                : Visibility.Visible;
        }
        #endregion

        #endregion
        #endregion
    }
}
#endregion
