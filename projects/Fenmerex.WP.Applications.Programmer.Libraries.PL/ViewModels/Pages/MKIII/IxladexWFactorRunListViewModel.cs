/*
 * Builds one read-only row of the W-factor list, holding its display text and whether it is the
 * current run.
 */
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources;
using Caliburn.Micro;
using System.Globalization;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class IxladexWFactorRunListViewModel : PageViewModel, IWFactorRunListViewModel
    {
        public IxladexWFactorRunListViewModel(int run, int wFactor, bool wFactorCurrent = false)
        {
            // Run 2 with wFactor 8100 gives "W 2 = 8100"; a wFactor of -1 gives "W 2 = _______" as
            // a blank.
            myWFactorText = "W " + run + " = " + (wFactor == -1 ? "_______" : wFactor.ToString(CultureInfo.InvariantCulture));
            myCurrentFlag = wFactorCurrent;
        }

        private string myWFactorText;
        public string WFactorText
        {
            get { return myWFactorText; }
        }

        private bool myCurrentFlag;
        public bool WFactorCurrent
        {
            get { return myCurrentFlag; }
        }
    }
}
