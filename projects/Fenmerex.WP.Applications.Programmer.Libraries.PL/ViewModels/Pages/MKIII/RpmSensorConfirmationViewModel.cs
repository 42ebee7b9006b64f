/*
 * Shows the pulses-per-revolution reading of an RPM sensor test on a page that can finish but not
 * go next. The model is disposed whenever the page deactivates.
 */
using System;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using System.Threading;
using System.Threading.Tasks;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
  public class RpmSensorConfirmationViewModel : PageViewModel, IRpmSensorConfirmationViewModel
  {
    #region Constructor

    public RpmSensorConfirmationViewModel(IRpmSensorModel model)
    {
      myModel = model;
      CanNext = false;
      CanFinish = true;
      Description = WPResources.REVSSensorTest;
    }

    #endregion

    #region Overriden Methods

    protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
    {
      myModel.Dispose();
      return base.OnDeactivateAsync(close, cancellationToken);
    }
    #endregion

    #region Public Properties

    public string PulsePerRevText
    {
      get
      {
        double pulsesPerRev = myModel.PulsesPerRev;
        // A value of -1 means there is no reading, so the label is formatted with an empty value.
        if(pulsesPerRev == -1)
        {
          return string.Format(WPResources.PPREqualsParam, string.Empty);
        }
        else
        {
          // The value is divided by 1000 and shown with three decimals in the current culture; for
          // example, 8500 gives 8.500.
          double pulsesPerRevNoThousandSep = pulsesPerRev / 1000;
          return string.Format(WPResources.PPREqualsParam, string.Format("{0:0.000}", Math.Round(pulsesPerRevNoThousandSep, 3)));
        }
      }
    }

    #endregion

    private IRpmSensorModel myModel;
  }
}
