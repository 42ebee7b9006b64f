/*
 * Shows the closing confirmation page of a manual Hartridge rolling-road run, with Next off and
 * Finish on. Its text properties are computed from the model on each read; they switch wording and
 * hide the K factor when the tachograph is M1N1. The model is disposed whenever the page
 * deactivates.
 */
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
  public class RollingRoadHartridgeConfirmationViewModel : PageViewModel, IRollingRoadHartridgeConfirmationViewModel
  {
    #region Constructor

    public RollingRoadHartridgeConfirmationViewModel(IRollingRoadHartridgeModel model)
    {
      myModel = model;
      CanNext = false;
      CanFinish = true;
      Description = string.Format(WPResources.ParamRollingRoad, WPResources.Manual);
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

    public string InfoSentText
    {
      get
      {
        // This class raises no change notification for these properties, so they reflect the model
        // as it is when the view reads them.
        if(myModel.CurrentTachographIsM1N1)
        {
          return WPResources.WPInfoSentToUnit;
        }
        else
        {
          return WPResources.InformationSentToTheTachograph;
        }
      }
    }

    public string WFactorText
    {
      get
      {
        return string.Format(WPResources.WEqualsParam, myModel.GetWFactor());
      }
    }

    public string KFactorText
    {
      get
      {
        return string.Format(WPResources.KEquals, myModel.GetCalculatedKFactor());
      }
    }

    public Visibility ShowKFactorText
    {
      get
      {
        // The K factor line is collapsed for M1N1 units; the W factor is shown either way.
        return myModel.CurrentTachographIsM1N1 ? Visibility.Collapsed : Visibility.Visible;
      }
    }

    #endregion

    private IRollingRoadHartridgeModel myModel;
  }
}
