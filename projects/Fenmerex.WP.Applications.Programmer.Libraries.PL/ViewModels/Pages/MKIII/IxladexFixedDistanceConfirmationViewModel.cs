using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;
using System;
using System.Windows;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    /// <summary>
    /// IxladexFixedDistanceConfirmationViewModel View Model Class
    /// </summary>
    public class IxladexFixedDistanceConfirmationViewModel : PageViewModel, IIxladexFixedDistanceConfirmationViewModel
    {
        private IIxladexFixedDistanceModel model;

        /// <summary>
        /// Initializes a new instance of the <see cref="IxladexFixedDistanceConfirmationViewModel" /> class.
        /// </summary>
        public IxladexFixedDistanceConfirmationViewModel(IIxladexFixedDistanceModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            this.model = model;

            // Next stays disabled on this page.
            this.CanNext = false;

            // Set the View Model Description Property
            this.Description = "Confirmation";
        }

        /// <summary>
        /// Gets the information sent text
        /// </summary>
        public string InfoSentText
        {
            get 
            {
                // M1N1 units get the "sent to unit" wording; every other tachograph gets the
                // tachograph wording.
                if (this.model.CurrentTachographIsM1N1)
                {
                    return WPResources.WPInfoSentToUnit;
                }
                else
                {
                    return WPResources.InformationSentToTheTachograph;
                }                
            }
        }

        /// <summary>
        /// Gets the W factor text
        /// </summary>
        public string WFactor
        {
            get
            {
                // WEqualsParam is a format string whose placeholder takes the calculated W factor.
                return String.Format(WPResources.WEqualsParam, this.model.CalculatedWFactor);
            }
        }

        /// <summary>
        /// Gets the K factor text
        /// </summary>
        public string KFactor
        {
            get
            {
                return String.Format(WPResources.KEquals, this.model.CalculatedKFactor);
            }
        }

        /// <summary>
        /// Gets the show W factor text visibility
        /// </summary>
        public Visibility ShowWFactorText
        {
            get 
            {
                return CalculateShowWFactor();
            }
        }

        /// <summary>
        /// Gets the show K factor text visibility
        /// </summary>
        public Visibility ShowKFactorText
        {
            get
            {
                return CalculateShowKFactor();
            }
        }

        /// <summary>
        /// Gets the l factor text
        /// </summary>
        public string LFactor
        {
            get
            {
                return "l = " + this.model.CalculatedLFactor;
            }
        }

        /// <summary>
        /// Gets the show l factor text visibility
        /// </summary>
        public Visibility ShowLFactorText
        {
            get
            {
                return CalculateShowLFactor();
            }
        }

        /// <summary>
        /// Gets the next calibration date text
        /// </summary>
        public string NextCalibDate
        {
            get
            {
                return WPResources.NextCalibrationDate + " = " + this.model.GetNextCalibDate;
            }
        }

        /// <summary>
        /// Gets the utc time and date
        /// </summary>
        public string UtcTimeDate
        {
            get
            {
                return WPResources.WPIxladexTimeAndDateUTC + " = " + this.model.UtcTimeDate.ToLongTimeString() + " - " + this.model.UtcTimeDate.ToShortDateString();
            }
        }

        /// <summary>
        /// Calculates if the W factor is displayed
        /// </summary>
        /// <returns>Visibility</returns>
        private Visibility CalculateShowWFactor()
        {
            Visibility value = Visibility.Visible;

            // With no runs captured there is no W factor to show.
            if (this.model.WFactors.Count == 0)
            {
                value = Visibility.Collapsed;
            }

            return value;
        }
        
        /// <summary>
        /// Calculates if the K factor is displayed
        /// </summary>
        /// <returns>Visibility</returns>
        private Visibility CalculateShowKFactor()
        {
            Visibility value = Visibility.Visible;

            // The K factor is hidden for M1N1 units, and also when no W runs exist.
            if (this.model.CurrentTachographIsM1N1 || this.model.WFactors.Count == 0)
            {
                value = Visibility.Collapsed;
            }

            return value;
        }

        /// <summary>
        /// Calculates if the L factor is displayed
        /// </summary>
        /// <returns>Visibility</returns>
        private Visibility CalculateShowLFactor()
        {
            Visibility value = Visibility.Visible;

            // A zero in the first L factor means no wheel measurement was made. This relies on the
            // list being seeded with four zeros on the calculate page.
            if (this.model.CurrentTachographIsM1N1 || this.model.LFactors[0] == 0)
            {
                value = Visibility.Collapsed;
            }

            return value;
        }

        /// <summary>
        /// Gets a value indicating whether Show UTC Time Date is shown
        /// </summary>
        public Visibility ShowUTCTimeDate
        {
            get 
            {
                // Only 1C tachographs hide the UTC time and date.
                return this.model.CurrentTachographIs1C ? Visibility.Collapsed : Visibility.Visible;
            }
        }
    }
}
