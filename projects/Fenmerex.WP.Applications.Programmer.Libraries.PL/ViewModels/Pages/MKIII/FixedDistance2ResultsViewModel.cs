/*
 * Results page for the second fixed-distance method, reading everything from the shared
 * IFixedDistance2Model: the per-run w-factors, the averaged w-factor and calculated k-factor, the
 * error or tolerance message, the DIL switch pattern and the send-button text. The method type
 * decides how tolerance is judged. Specific run length and distance count round the percentage
 * test error and compare it with RunTolerance, the distance-count synchronised trip asks
 * IsWFactorOverTolerance, and the other types skip the check. M1N1 tachographs get texts without
 * the k-factor. Sending advances to the next page and keeps the model; declining finishes the
 * wizard, and deactivation then disposes the model.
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
    public class FixedDistance2ResultsViewModel : PageViewModel, IFixedDistance2ResultsViewModel
    {
        #region local data

        private IFixedDistance2Model myModel;
        /// <summary>
        /// Set only by SendResultsToTachograph; while it is false, OnDeactivateAsync disposes the
        /// model.
        /// </summary>
        private bool changingPage = false;

        #endregion local data

        #region construction and initialisation

        public FixedDistance2ResultsViewModel(IFixedDistance2Model model)
        {
            this.myModel = model;
            // Next stays disabled, and the page moves on only through its send and decline
            // handlers.
            CanNext = false;
            
                Description = string.Format(Resources.Properties.WPResources.WPFixedDistance2ParamM, myModel.TrackLength);
            
        }


        protected override void OnViewLoaded(object view)
        {
            // The calculated k-factor is stored when the view loads, but only for tachographs with
            // DIL switches.
            if (myModel.CurrentTachographHasDilSwitches)
            {
                myModel.StoreCalculatedKFactor();
            }

            base.OnViewLoaded(view);
        }

        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            // The percentage error is captured with two decimals in the current culture, for
            // example 0.5 as "0.50". The average and k-factor use the default ToString.
            DataCaptureForThirdParty.XmlBuilder.AddParameter(XmlBuilder.ProcessName.FixedDistance2, "Percentage Error", this.myModel.GetPercentageError().ToString("0.00"));
            DataCaptureForThirdParty.XmlBuilder.AddParameter(XmlBuilder.ProcessName.FixedDistance2, "WFactor Average", this.myModel.GetAveragedWFactor().ToString());
            DataCaptureForThirdParty.XmlBuilder.AddParameter(XmlBuilder.ProcessName.FixedDistance2, "KFactor", this.myModel.GetCalculatedKFactor().ToString());

            // Declining never sets changingPage, so finishing the wizard that way disposes the
            // model here.
            if (!changingPage)
            {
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
                // Each read of this getter calls CreateNew for FixedDistance2 before adding the
                // runs, which are numbered from 1 as "WFactor Run1", "WFactor Run2" and so on. The
                // summary values are added later by OnDeactivateAsync.
                DataCaptureForThirdParty.XmlBuilder.CreateNew(XmlBuilder.ProcessName.FixedDistance2);
                var runs = myModel.WFactors;
                var list = new List<IWFactorRunListViewModel>();

                for (int i = 0; i < runs.Count; i++)
                {
                    int runNumber = i + 1;

                    DataCaptureForThirdParty.XmlBuilder.AddParameter(XmlBuilder.ProcessName.FixedDistance2, string.Format("WFactor Run{0}", runNumber.ToString()), runs[i].ToString());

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
                // Visible only when the model reports DIL switches; the same flag decides whether
                // OnViewLoaded stores the k-factor.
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
                // For specific run length and distance count, the test error is rounded to two
                // places before the comparison. With RunTolerance 2, an error of 2.004 becomes
                // 2.00 and passes, while 2.006 becomes 2.01 and hides the buttons.
                if (this.myModel.GetFixedDistanceMethodType() == EnumFixedDistanceMethodType.FixedDistanceWUsingSpecificRunLength ||
                    myModel.GetFixedDistanceMethodType() == EnumFixedDistanceMethodType.FixedDistanceWUsingDistanceCount)
                {
                    double percentageTestError = System.Math.Round(myModel.GetPercentageTestError(), 2);
                    if (percentageTestError > myModel.RunTolerance)
                    {
                        return Visibility.Collapsed;
                    }
                    else
                    {
                        // Within tolerance, the buttons still appear only if the tachograph can be
                        // updated.
                        return myModel.CurrentTachographCanBeUpdated ?
                                   Visibility.Visible :
                                   Visibility.Collapsed;
                    }
                }
                else if (this.myModel.GetFixedDistanceMethodType() == EnumFixedDistanceMethodType.FixedDistanceWUsingDistanceCountSynchronisedTrip)
                {
                    // For the synchronised distance-count trip, the model itself makes the
                    // tolerance decision.
                    bool isWFactorOverTolerance = myModel.IsWFactorOverTolerance();
                    if (isWFactorOverTolerance)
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
                    // All remaining method types show the buttons purely on
                    // CurrentTachographCanBeUpdated.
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
                if (this.myModel.GetFixedDistanceMethodType() == EnumFixedDistanceMethodType.FixedDistanceWUsingSpecificRunLength ||
                  myModel.GetFixedDistanceMethodType() == EnumFixedDistanceMethodType.FixedDistanceWUsingDistanceCount)
                {
                    // Uses the same rounding and comparison as ShowSendToTachographButtons, so for
                    // these method types the tolerance message appears in exactly the cases where
                    // the buttons are hidden for being over tolerance.
                    double percentageTestError = System.Math.Round(myModel.GetPercentageTestError(), 2);
                    if (percentageTestError > myModel.RunTolerance)
                    {
                        // RunTolerance is formatted in the current UI culture, so the decimal
                        // separator follows the user's language.
                        return string.Format(Resources.Properties.WPResources.FixedDistanceToleranceError, myModel.RunTolerance.ToString(CultureInfo.CurrentUICulture));
                    }
                    else
                    {
                        // Within tolerance, the new average is compared with the existing
                        // w-factor, with the percentage difference rounded to two places.
                        return string.Format(Resources.Properties.WPResources.MeasuredAverageFactorPulPerKmDiffers,
                                   "w",
                                   myModel.GetAveragedWFactor(),
                                   System.Math.Round(myModel.GetPercentageDifferenceError(), 2),
                                   myModel.GetExistingWFactor()
                                  );
                    }
                }
                else if (this.myModel.GetFixedDistanceMethodType() == EnumFixedDistanceMethodType.FixedDistanceWUsingDistanceCountSynchronisedTrip)
                {
                    bool isWFactorOverTolerance = myModel.IsWFactorOverTolerance();
                    if (isWFactorOverTolerance)
                    {
                        return string.Format(Resources.Properties.WPResources.FixedDistanceToleranceError, myModel.RunTolerance.ToString(CultureInfo.CurrentUICulture));

                    }
                    else
                    {
                        // The percentage error is pre-formatted to two decimals, so 3.456 is shown
                        // as "3.46".
                        return string.Format(Resources.Properties.WPResources.WPPercentageError, myModel.GetPercentageError().ToString("0.00"));

                    }
                }
                else if (this.myModel.GetFixedDistanceMethodType() == EnumFixedDistanceMethodType.FixedDistanceWUsingAlreadyRecordedSynchronisedTrip)
                {
                    // The already recorded synchronised trip and the final fallback produce the
                    // same percentage-error text.
                    return string.Format(Resources.Properties.WPResources.WPPercentageError, myModel.GetPercentageError().ToString("0.00"));
                }
                else
                {
                    return string.Format(Resources.Properties.WPResources.WPPercentageError, myModel.GetPercentageError().ToString("0.00"));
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
                if (this.myModel.GetFixedDistanceMethodType() == EnumFixedDistanceMethodType.FixedDistanceWUsingSpecificRunLength ||
                  myModel.GetFixedDistanceMethodType() == EnumFixedDistanceMethodType.FixedDistanceWUsingDistanceCount)
                {
                    // Same rounded test against RunTolerance as above; over tolerance, the average
                    // line is left empty.
                    double percentageTestError = System.Math.Round(myModel.GetPercentageTestError(), 2);
                    if (percentageTestError > myModel.RunTolerance)
                    {
                        return string.Format(string.Empty);
                    }
                    else
                    {
                        // M1N1 tachographs show only the average w through WPAverageWPulKm, and
                        // others get both the average w and the k-factor through WPAvgwpulKM.
                        if (myModel.CurrentTachographIsM1N1)
                        {
                            return string.Format(Resources.Properties.WPResources.WPAverageWPulKm, myModel.GetAveragedWFactor());
                        }
                        return string.Format(Resources.Properties.WPResources.WPAvgwpulKM,
                            myModel.GetAveragedWFactor(), myModel.GetCalculatedKFactor());
                    }
                }
                else if (this.myModel.GetFixedDistanceMethodType() == EnumFixedDistanceMethodType.FixedDistanceWUsingDistanceCountSynchronisedTrip)
                {
                    // For the synchronised distance-count trip, the model decides tolerance, and
                    // over tolerance the text is empty.
                    bool isWFactorOverTolerance = myModel.IsWFactorOverTolerance();
                    if (isWFactorOverTolerance)
                    {
                        return string.Format(string.Empty);
                    }
                    else
                    {
                        // The text is built from the Average label and WEqualsParam, with the
                        // KEquals part added only when the tachograph is not M1N1.
                        if (myModel.CurrentTachographIsM1N1)
                        {
                            return Resources.Properties.WPResources.Average + " " + string.Format(Resources.Properties.WPResources.WEqualsParam, myModel.GetAveragedWFactor());
                        }
                        else
                        {
                            return Resources.Properties.WPResources.Average + " " + string.Format(Resources.Properties.WPResources.WEqualsParam, myModel.GetAveragedWFactor()) + " " +
                                   string.Format(Resources.Properties.WPResources.KEquals, myModel.GetCalculatedKFactor());
                        }
                    }
                }
                else if (this.myModel.GetFixedDistanceMethodType() == EnumFixedDistanceMethodType.FixedDistanceWUsingAlreadyRecordedSynchronisedTrip)
                {
                    // The already recorded synchronised trip and every remaining type share this
                    // same layout, again dropping the k-factor for M1N1.
                    if (myModel.CurrentTachographIsM1N1)
                    {
                        return Resources.Properties.WPResources.Average + " " + string.Format(Resources.Properties.WPResources.WEqualsParam, myModel.GetAveragedWFactor());
                    }
                    else
                    {
                        return Resources.Properties.WPResources.Average + " " + string.Format(Resources.Properties.WPResources.WEqualsParam, myModel.GetAveragedWFactor()) + " " +
                                   string.Format(Resources.Properties.WPResources.KEquals, myModel.GetCalculatedKFactor());
                    }
                }
                else
                {
                    if (myModel.CurrentTachographIsM1N1)
                    {
                        return Resources.Properties.WPResources.Average + " " + string.Format(Resources.Properties.WPResources.WEqualsParam, myModel.GetAveragedWFactor());
                    }
                    else
                    {
                        return Resources.Properties.WPResources.Average + " " + string.Format(Resources.Properties.WPResources.WEqualsParam, myModel.GetAveragedWFactor()) + " " +
                                    string.Format(Resources.Properties.WPResources.KEquals, myModel.GetCalculatedKFactor());
                    }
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
                // One entry per switch, in index order, as on the first fixed-distance results
                // page.
                var switchSettings = myModel.GetDilSwitchSettings();
                var settings = "";

                for (int i = 0; i < switchSettings.Length; i++)
                {
                    // An off switch shows " _ " and an on switch shows its zero-based index, so
                    // [false, true] gives " _  1 ".
                    settings += (!switchSettings[i]) ? " _ " : string.Format(" {0} ", i.ToString(CultureInfo.InvariantCulture));
                }

                var strResult = string.Format(Resources.Properties.WPResources.DILSWSettings,
                settings);

                return strResult;
            }
        }

        public string SendDataText
        {
            get
            {
                // M1N1 tachographs get the unit wording for the send button, and all others get
                // the tachograph wording.
                if (myModel.CurrentTachographIsM1N1)
                {
                    return Resources.Properties.WPResources.WPSendSettingToUnit;
                }

                return Resources.Properties.WPResources.SendTheseSettingsToTheTachograph;
            }
        }

        #endregion properties

        #region functions

        public void DoNotSendResultsToTachograph()
        {
            // Declining ends the wizard: CanFinish is set and WizardFinishedMessage is published,
            // while changingPage stays false so deactivation disposes the model.
            this.CanFinish = true;
            EA.Publish(new WizardFinishedMessage());
        }


        public void SendResultsToTachograph()
        {
            // Results are sent first. Only then are CanNext and changingPage set, before the
            // auto-advance message, so the model survives into the next page.
            this.myModel.SendResultsToTachograph();
            this.CanNext = true;
            changingPage = true;
            EA.Publish(new AutoAdvanceWizardMessage());
        }


        #endregion functions
    }
}
