/*
 * Shows a confirmation of the values held by the shared rolling road model. It formats the model's
 * calculated W, K and L factors, the next calibration date and model.UtcTimeDate for display; the
 * results page sets UtcTimeDate before it sends. K and L are hidden for M1N1 tachographs and the
 * UTC line is hidden for 1C tachographs. Next is disabled on activation, and the model's
 * calculated values are cleared on deactivation, so these properties show real values only while
 * the page is active.
 */
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using System;
using System.Diagnostics;
using System.Windows;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class RollingRoadIxladexConfirmationViewModel :
       PageViewModel,
       Interfaces.IRollingRoadIxladexConfirmationViewModel
    {
        public string Title { get; set; }

        /// <summary>
        /// Shared model instance that every property reads on each get, so values reflect the
        /// model's state at binding time rather than a copy.
        /// </summary>
        private IRollingRoadIxladexModel model;

        /// <summary>
        /// Rejects a null model at once, because every property getter dereferences it without
        /// checks.
        /// </summary>
        public RollingRoadIxladexConfirmationViewModel(IRollingRoadIxladexModel model)
        {
            Trace.WriteLine(GetType().Name + " Constructor");
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            this.model = model;
            Description = Resources.Utils.Translate("WPIxladexConfirmation");
            // The home button acts as a simulated home press rather than a plain one, matching the
            // results page.
            HomeButtonAction = EnumHomeButtonAction.SimulatedHome;
        }


        protected async override System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            Trace.WriteLine(GetType().Name + " OnActivate()");
            // Next is turned off before the base activation runs, so the page cannot be advanced
            // from until something else enables it.
            CanNext = false;
            await base.OnActivateAsync(cancellationToken);


        }

        protected async override System.Threading.Tasks.Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
        {
            // Clearing happens before base deactivation, so any binding refreshed after leaving
            // the page sees the cleared values, not the sent ones.
            model.ClearCalculatedValues();
            await base.OnDeactivateAsync(close, cancellationToken);
        }



        public string InfoSentText
        {
            get
            {
                // M1N1 units get unit wording; every other tachograph gets the tachograph wording.
                if (model.CurrentTachographIsM1N1) return Resources.Properties.WPResources.WPInfoSentToUnit;
                return Resources.Properties.WPResources.InformationSentToTheTachograph;
            }
        }


        public string WFactor
        {
            get
            {
                return string.Format(Resources.Properties.WPResources.WEqualsParam, model.CalculatedWFactor);
            }
        }
        public string KFactor
        {
            get
            {
                return string.Format(Resources.Properties.WPResources.KEquals, model.CalculatedKFactor);
            }
        }
        public Visibility ShowKFactorText
        {
            get
            {
                // K is meaningless for M1N1 units here, so its line is collapsed and takes no
                // layout space.
                return model.CurrentTachographIsM1N1 ? Visibility.Collapsed : Visibility.Visible;
            }
        }
        public string LFactor
        {
            get
            {
                return "l = " + model.CalculatedLFactor.ToString();
            }
        }
        public Visibility ShowLFactorText
        {
            get
            {
                return model.CurrentTachographIsM1N1 ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public string NextCalibDate
        {
            get
            {
                return Resources.Properties.WPResources.NextCalibrationDate + " = " + model.GetNextCalibDate;
            }
        }

        public string UtcTimeDate
        {
            get
            {
                // Long time comes first, then short date, both in the current culture's formats,
                // for example "14:05:32 - 03/04/2021" under a UK culture.
                return Resources.Properties.WPResources.WPIxladexTimeAndDateUTC + " = " + model.UtcTimeDate.ToLongTimeString() + " - "
                    + model.UtcTimeDate.ToShortDateString();
            }
        }

        public Visibility ShowUTCTimeDate
        {
            // Uses the 1C flag, not the M1N1 flag used for K and L, so the UTC line and the K and
            // L lines are hidden independently.
            get => model.CurrentTachographIs1C ? Visibility.Collapsed : Visibility.Visible;
        }
    }
}
