using System;
using System.Globalization;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    /// <summary>
    /// Written from its callers (no part holds it): the last page of the Fenmerex rolling road (part 097), reached
    /// from the confirmation page's print button where the country prints. It shows what the label holds: the
    /// date, the VIN and ECU serial number the model read from the tachograph, and the factors it calculated.
    /// </summary>
    public class FenmerexRollingRoadPrintDetailsViewModel : PageViewModel, IFenmerexRollingRoadPrintDetailsViewModel
    {
        public FenmerexRollingRoadPrintDetailsViewModel(IFenmerexRollingRoadModel model)
        {
            Description = WPResources.PrintDetails;
            CanNext = false;

            Date = DateTime.Now.ToString("d", CultureInfo.CurrentCulture);
            Vin = model.TachoVIN;
            EcuSerialNumber = model.TachoECUSerialNumber;
            WFactor = model.GetCalculatedWFactor();
            KFactor = model.GetCalculatedKFactor();
            LFactor = model.GetCalculatedLFactor();
        }

        public string Date { get; }

        public string Vin { get; }

        public string EcuSerialNumber { get; }

        public int WFactor { get; }

        public int KFactor { get; }

        public int LFactor { get; }
    }
}
