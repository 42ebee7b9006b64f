/*
 * Results page for the first fixed-distance method, reading everything from the shared
 * IFixedDistance1Model. It shows each run's w-factor, the averaged w-factor and calculated
 * k-factor, the percentage error or a tolerance message, and the DIL switch pattern, and the
 * model's method type picks which texts appear. The run list getter starts the FixedDistance1
 * capture in XmlBuilder and adds each run, and OnDeactivateAsync adds the error, average and
 * k-factor to it. Both button handlers set changingPage before auto-advancing. If the page is left
 * without either, deactivation stops the comms resources and disposes the model.
 */
using DataCaptureForThirdParty;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class FixedDistance1ResultsViewModel : PageViewModel, IFixedDistance1ResultsViewModel
    {
        #region local data

        private IFixedDistance1Model myModel;
        /// <summary>
        /// Set by either button handler so the model outlives this page for the next wizard step;
        /// while it is false, deactivation tears the model down.
        /// </summary>
        private bool changingPage = false;

        #endregion local data

        #region construction and initialisation

        public FixedDistance1ResultsViewModel(IFixedDistance1Model model)
        {
            this.myModel = model;
            // Next stays disabled until the user chooses whether to send the results.
            CanNext = false;
            
                Description = string.Format(Resources.Properties.WPResources.FixedDistance1M, myModel.TrackLength);
            
        }

        protected override void OnViewLoaded(object view)
        {
            // The calculated k-factor is stored as soon as the view loads, but only for
            // tachographs with DIL switches.
            if (myModel.CurrentTachographHasDilSwitches)
            {
                myModel.StoreCalculatedKFactor();
            }

            base.OnViewLoaded(view);
        }


        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            // These three entries are added on every deactivation, whichever way the page is left.
            DataCaptureForThirdParty.XmlBuilder.AddParameter(XmlBuilder.ProcessName.FixedDistance1, "Percentage Error", this.myModel.GetPercentageError().ToString());
            DataCaptureForThirdParty.XmlBuilder.AddParameter(XmlBuilder.ProcessName.FixedDistance1, "WFactor Average", this.myModel.GetAveragedWFactor().ToString());
            DataCaptureForThirdParty.XmlBuilder.AddParameter(XmlBuilder.ProcessName.FixedDistance1, "KFactor", this.myModel.GetCalculatedKFactor().ToString());
            // Only when neither button handler ran: the model stops its comms resources and is
            // disposed, and after that it must not be used again.
            if (!changingPage)
            {
                myModel.StopCommsResources();
                myModel.Dispose();

            }
            return base.OnDeactivateAsync(close, cancellationToken);
        }

        #endregion construction and initialisation

        #region properties

        /// <summary>
        /// A list of the acquired w-factors
        /// </summary>
        public List<IWFactorRunListViewModel> WFactorRunList
        {
            get 
            {
                // Each read of this getter calls CreateNew for FixedDistance1 before adding the
                // runs, so the run entries follow it and the summary entries come later from
                // OnDeactivateAsync.
                DataCaptureForThirdParty.XmlBuilder.CreateNew(XmlBuilder.ProcessName.FixedDistance1);
                var runs = myModel.WFactors;
                var list = new List<IWFactorRunListViewModel>();

                for (int i = 0; i < runs.Count; i++)
                {
                    // Runs are numbered from 1, so the first entry in WFactors is recorded as
                    // "WFactor Run1" and shown as run 1.
                    int runNumber = i + 1;

                    DataCaptureForThirdParty.XmlBuilder.AddParameter(XmlBuilder.ProcessName.FixedDistance1, string.Format("WFactor Run{0}", runNumber.ToString()), runs[i].ToString());

                    list.Add(new WFactorRunListViewModel(runNumber, runs[i], true));
                }

                return list;
            }
        }

        /// <summary>
        /// Indicated whether or not to display the tachograph d'il switch setting
        /// </summary>
        public Visibility ShowDilSwitchSettings
        {
            get
            {
                return this.myModel.CurrentTachographHasDilSwitches ? 
                    Visibility.Visible : 
                    Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Indicated whether or not to display the send results buttons
        /// </summary>
        public Visibility ShowSendToTachographButtons
        {
            get
            {
                // Only the distance-count synchronised trip checks tolerance. There, an
                // over-tolerance w-factor hides the send buttons even when the tachograph can be
                // updated, while every other method type depends only on
                // CurrentTachographCanBeUpdated.
                if(this.myModel.GetFixedDistanceMethodType() == EnumFixedDistanceMethodType.FixedDistanceWUsingDistanceCountSynchronisedTrip)
                {
                    bool isWFactorOverTolerance = myModel.IsWFactorOverTolerance();
                    if(isWFactorOverTolerance)
                    {
                        return Visibility.Collapsed;
                    }
                    else
                    {
                        return myModel.CurrentTachographCanBeUpdated ? 
                            Visibility.Visible :
                            Visibility.Collapsed;
                    }
                }
                else
                {
                    return myModel.CurrentTachographCanBeUpdated ? 
                    Visibility.Visible :
                    Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// The confirmation text displayed as the percentage error of the calculated average.
        /// </summary>
        public string ConfirmationText
        {
            get 
            {
                // GetFixedDistanceMethodType is called again for each comparison, so the branch
                // follows the model's method type at the moment the binding reads this property.
                if (this.myModel.GetFixedDistanceMethodType() == EnumFixedDistanceMethodType.FixedDistanceWUsingAlreadyRecordedTrip)
                {
                    return string.Format(Resources.Properties.WPResources.WPPercentageError,
                        myModel.GetPercentageError()
                       );
                }
                else if (this.myModel.GetFixedDistanceMethodType() == EnumFixedDistanceMethodType.FixedDistanceWUsingAlreadyRecordedSynchronisedTrip)
                {
                    return string.Format(Resources.Properties.WPResources.WPPercentageError,
                        myModel.GetPercentageError()
                       );
                }
                else if (this.myModel.GetFixedDistanceMethodType() == EnumFixedDistanceMethodType.FixedDistanceWUsingDistanceCountSynchronisedTrip)
                {
                    bool isWFactorOverTolerance = myModel.IsWFactorOverTolerance();
                    if(isWFactorOverTolerance)
                    {
                        // Over tolerance, the page shows the tolerance message with RunTolerance
                        // formatted in the current UI culture instead of the percentage error.
                        return string.Format(Resources.Properties.WPResources.FixedDistanceToleranceError, myModel.RunTolerance.ToString(CultureInfo.CurrentUICulture));
                    }
                    else
                    {
                        return string.Format(Resources.Properties.WPResources.WPPercentageError,
                        myModel.GetPercentageError()
                       );
                    }
                }
                else
                {
                    // Any other method type compares the new average with the existing w-factor,
                    // with the difference rounded to two places: a difference of 1.2371 is shown
                    // as 1.24.
                    return string.Format(Resources.Properties.WPResources.MeasuredAverageFactorPulPerKmDiffers,
                        "w",
                        myModel.GetAveragedWFactor(),
                        System.Math.Round(myModel.GetPercentageDifferenceError(), 2),
                        myModel.GetExistingWFactor()
                       );
                }
            }
        }

        /// <summary>
        /// The confirmation text displayed as the average w.
        /// </summary>
        public string AverageValueText
        {
            get
            {
                    if (this.myModel.GetFixedDistanceMethodType() == EnumFixedDistanceMethodType.FixedDistanceWUsingAlreadyRecordedTrip)
                    {
                        return Resources.Properties.WPResources.Average + " " + string.Format(Resources.Properties.WPResources.WEqualsParam, myModel.GetAveragedWFactor()) + " " +
                                string.Format(Resources.Properties.WPResources.KEquals, myModel.GetCalculatedKFactor());
                    }
                    else if (this.myModel.GetFixedDistanceMethodType() == EnumFixedDistanceMethodType.FixedDistanceWUsingAlreadyRecordedSynchronisedTrip)
                    {
                        return Resources.Properties.WPResources.Average + " " + string.Format(Resources.Properties.WPResources.WEqualsParam, myModel.GetAveragedWFactor()) + " " +
                                string.Format(Resources.Properties.WPResources.KEquals, myModel.GetCalculatedKFactor());
                    }
                    else if (this.myModel.GetFixedDistanceMethodType() == EnumFixedDistanceMethodType.FixedDistanceWUsingDistanceCountSynchronisedTrip)
                    {
                        bool isWFactorOverTolerance = myModel.IsWFactorOverTolerance();
                        if(isWFactorOverTolerance)
                        {
                            // Over tolerance, no average is shown, because string.Format with an
                            // empty format returns an empty string.
                            return string.Format(string.Empty);
                        }
                        else
                        {
                            return Resources.Properties.WPResources.Average + " " + string.Format(Resources.Properties.WPResources.WEqualsParam, myModel.GetAveragedWFactor()) + " " +
                                string.Format(Resources.Properties.WPResources.KEquals, myModel.GetCalculatedKFactor());
                        }
                    }
                    else
                    {
                        // Other method types use the single WPAvgwpulKM format, filled with both
                        // the average w and the calculated k.
                        return string.Format(Resources.Properties.WPResources.WPAvgwpulKM,
                            myModel.GetAveragedWFactor(), myModel.GetCalculatedKFactor());
                    }
            }
        }

        /// <summary>
        /// The confirmation text displayed as the DIL switch setting to be set before proceeding.
        /// </summary>
        public string DilSwitchText
        {
            get 
            {
                // Each array entry stands for one switch, in index order.
                var switchSettings = myModel.GetDilSwitchSettings();
                var settings = "";

                for(int i=0;i<switchSettings.Length;i++)
                {
                    // An off switch gives " _ " and an on switch gives its zero-based index padded
                    // with spaces, so [true, false, true] becomes " 0  _  2 ". An empty array
                    // gives an empty pattern.
                    settings += (!switchSettings[i]) ?  " _ " : string.Format(" {0} ", i.ToString(CultureInfo.InvariantCulture));
                }

                var strResult = string.Format(Resources.Properties.WPResources.DILSWSettings,
                settings);

                return strResult;
            }
        }

        #endregion properties

        #region functions

        public void DoNotSendResultsToTachograph()
        {
            // CanNext and changingPage are set before the auto-advance message so they are already
            // in place if deactivation follows from it. The model is kept alive, with ShowResults
            // set to false.
            this.CanNext = true;
            changingPage = true;
            this.myModel.ShowResults = false;
            EA.Publish(new AutoAdvanceWizardMessage());
        }


        public void SendResultsToTachograph()
        {
            // ShowResults is set before the results are sent, and the page flags change only after
            // SendResultsToTachograph returns.
            this.myModel.ShowResults = true;
            this.myModel.SendResultsToTachograph();
            this.CanNext = true;
            changingPage = true;
            EA.Publish(new AutoAdvanceWizardMessage());
        }


        #endregion functions
    }
}
