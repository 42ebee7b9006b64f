/*
 * Presents the outcome of a manual Hartridge rolling-road run. The user can send the settings to
 * the tachograph and move to the next page, or finish without sending. A zero W factor at
 * construction marks a no-pulses case, which shows a warning and hides the send buttons. When the
 * view loads, a tachograph with DIL switches first has its calculated K factor stored. Cancel and
 * the finish path stop communications, and the model is disposed on deactivation unless sending
 * has enabled Next.
 */
using System.Windows;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Resources.Properties;
using System.Globalization;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
  public class RollingRoadHartridgeResultsViewModel : PageViewModel, IRollingRoadHartridgeResultsViewModel
  {
    #region Constructor

    public RollingRoadHartridgeResultsViewModel(IRollingRoadHartridgeModel model)
    {
      myModel = model;
      // Checked only once here. The visibility field is readonly, so a W factor that changes later
      // does not update the warning.
      if(myModel.GetWFactor() == 0)
        _noPulsesExceptionVisibility = Visibility.Visible;
      CanNext = false;
      Description = string.Format(WPResources.ParamRollingRoad, WPResources.Manual);
    }

    #endregion

    #region Overriden Methods

    protected override void OnViewLoaded(object view)
    {
      if(myModel.CurrentTachographHasDilSwitches)
      {
        // Runs each time a view is loaded, before the base handling.
        myModel.StoreCalculatedKFactor();
      }

      base.OnViewLoaded(view);
    }

    public override bool Cancel()
    {
      myModel.StopComms();
      return base.Cancel();
    }

    protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
    {
      if(!CanNext)
        myModel.Dispose();
      return base.OnDeactivateAsync(close, cancellationToken);
    }
    #endregion

    #region Public Properties

    public Visibility ShowDilSwitchSettings
    {
      get
      {
        return myModel.CurrentTachographHasDilSwitches ? Visibility.Visible : Visibility.Collapsed;
      }
    }

    public Visibility ShowSendToTachographButtons
    {
      get
      {
        return GetShowSendToTachographButtonsVisibility();
      }
    }

    private Visibility GetShowSendToTachographButtonsVisibility()
    {
      // The no-pulses case overrides the model: for example, W = 0 hides the buttons even when the
      // tachograph can be updated.
      if(NoPulsesExceptionVisibility == Visibility.Visible)
        return Visibility.Collapsed;
      return myModel.CurrentTachographCanBeUpdated ? Visibility.Visible : Visibility.Collapsed;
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
        return myModel.CurrentTachographIsM1N1 ? Visibility.Collapsed : Visibility.Visible;
      }
    }

    public string DilSwitchText
    {
      get
      {
        bool[] dipSwitchValues = myModel.GetDilSwitchSettings();

        // Each switch adds a three-character cell: its zero-based index when on, an underscore
        // when off. For example, [true, false, true] gives " 0  _  2 ".
        string dipSwitchOnSwitches = "";
        for(int dipSwitchVal = 0; dipSwitchVal < dipSwitchValues.Length; dipSwitchVal++)
        {
          dipSwitchOnSwitches += !dipSwitchValues[dipSwitchVal] ? " _ " : string.Format(" {0} ", dipSwitchVal.ToString(CultureInfo.InvariantCulture));
        }

        string retVal = string.Format(WPResources.DILSWSettings, dipSwitchOnSwitches);

        return retVal;
      }
    }

    public string SendDataText
    {
      get
      {
        if(myModel.CurrentTachographIsM1N1)
        {
          return WPResources.WPSendSettingToUnit;
        }
        else
        {
          return WPResources.SendTheseSettingsToTheTachograph;
        }
      }
    }

    public Visibility NoPulsesExceptionVisibility
    {
      get
      {
        return _noPulsesExceptionVisibility;
      }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Finishing without sending stops comms first and leaves CanNext false, so deactivation still
    /// disposes the model.
    /// </summary>
    public void DoNotSendResultsToTachograph()
    {
      myModel.StopComms();
      CanFinish = true;
      EA.Publish(new WizardFinishedMessage());
    }

    public void SendResultsToTachograph()
    {
      // CanNext is set after sending, which keeps the model undisposed when the page deactivates
      // on the advance.
      myModel.SendResultsToTachograph();
      CanNext = true;
      EA.Publish(new AutoAdvanceWizardMessage());
    }

    #endregion
    private readonly Visibility _noPulsesExceptionVisibility = Visibility.Collapsed;
    private IRollingRoadHartridgeModel myModel;
  }
}
