/*
 * Builds one read-only row of the L-factor list. The run number picks one of four resource labels,
 * the value or a blank follows an equals sign, and a flag marks the row as current.
 */
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Resources.Properties;
using Caliburn.Micro;
using System.Globalization;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class IxladexLFactorRunListViewModel : PageViewModel, IIxladexLFactorRunListViewModel
    {
        public IxladexLFactorRunListViewModel(int run, int lFactor, bool lFactorCurrent = false)
        {
            // Only runs 1 to 4 set the text; any other run leaves LFactorText null.
            switch (run)
            {
                case 1:
                    // An lFactor of -1 is shown as a blank underline. Other values are written
                    // with invariant-culture formatting, so 250 becomes the label followed by " =
                    // 250".
                    myLFactorText = WPResources.WPIxladexLFrontLeftAve + " = " + (lFactor == -1 ? "_______" : lFactor.ToString(CultureInfo.InvariantCulture));
                    break;

                case 2:
                    myLFactorText = WPResources.WPIxladexLFrontRightAve + " = " + (lFactor == -1 ? "_______" : lFactor.ToString(CultureInfo.InvariantCulture));
                    break;

                case 3:
                    myLFactorText = WPResources.WPIxladexLRearLeftAve + " = " + (lFactor == -1 ? "_______" : lFactor.ToString(CultureInfo.InvariantCulture));
                    break;

                case 4:
                    myLFactorText = WPResources.WPIxladexLRearRightAve + " = " + (lFactor == -1 ? "_______" : lFactor.ToString(CultureInfo.InvariantCulture));
                    break;
            }

            myCurrentFlag = lFactorCurrent;
        }

        private string myLFactorText;
        public string LFactorText
        {
            get { return myLFactorText; }
        }

        private bool myCurrentFlag;
        public bool LFactorCurrent
        {
            get { return myCurrentFlag; }
        }
    }
}
