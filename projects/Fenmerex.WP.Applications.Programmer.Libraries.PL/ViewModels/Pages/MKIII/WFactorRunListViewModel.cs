/*
 * Holds one row of the W-factor run list as text fixed at construction, plus a flag for the run in
 * progress; the fixed distance run pages rebuild these rows on every read, numbering runs from
 * one.
 */
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using System.Globalization;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class WFactorRunListViewModel : PageViewModel, IWFactorRunListViewModel
    {
        private string myWFactorText;
        private bool myCurrentFlag;

        public WFactorRunListViewModel(int run, int wFactor, bool wFactorCurrent = false)
        {
            // A W-factor of -1 marks a run with no result yet and shows underscores instead; other
            // values use invariant digits, e.g. run 2 with factor 3200.
            myWFactorText = string.Format(WPResources.Run, run) + ": " + string.Format(WPResources.WEqualsParam, wFactor == -1 ? "_______" : wFactor.ToString(CultureInfo.InvariantCulture));
            myCurrentFlag = wFactorCurrent;
        }

        /// <summary>
        /// Text containing W-Factor details. 
        /// </summary>
        public string WFactorText
        {
            get
            {
                return myWFactorText;
            }
        }

        /// <summary>
        /// Flag indicates if this is the current W-Factor being used.
        /// </summary>
        public bool WFactorCurrent
        {
            get
            {
                return myCurrentFlag;
            }
        }
    }
}
