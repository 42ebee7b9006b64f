/*
 * Runs a manual Hartridge rolling-road measurement: activation opens communications and starts the
 * test, and the model's StateChanged event moves the page through its steps. Every state except
 * TestComplete is reported to the view as a change of CurrentRollingRoadHartridgeStep, which maps
 * the model state to a view step. TestComplete instead enables Next and asks the wizard to
 * advance. The user confirms the stop step through StopStepCompleted.
 */
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using System;
using System.ComponentModel;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using System.Threading;
using System.Threading.Tasks;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Common.Helpers.UI_Utils.ViewEnums;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
  public class RollingRoadHartridgeRunViewModel : PageViewModel, IRollingRoadHartridgeRunViewModel, INotifyPropertyChanged
  {
    #region Constructor

    public RollingRoadHartridgeRunViewModel(IRollingRoadHartridgeModel model)
    {
      myModel = model;
      // The handler reads CurrentState from the model rather than from the event arguments.
      myModel.StateChanged += myModel_StateChanged;
      CanNext = false;
      Description = string.Format(WPResources.ParamRollingRoad, WPResources.Manual);
    }

    private void myModel_StateChanged(object sender, EventArgs e)
    {
      if (myModel.CurrentState == EnumRollingRoadHartridgeState.TestComplete)
      {
        CanNext = true;
        EA.Publish(new AutoAdvanceWizardMessage());
      }
      else
      {
        // Raised through this class's own PropertyChanged event so the bound step view is read
        // again.
        NotifyPropertyChanged("CurrentRollingRoadHartridgeStep");
      }
    }
    #endregion

    #region Property Changed

    public event PropertyChangedEventHandler PropertyChanged;

    private void NotifyPropertyChanged(String info)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
    }

    #endregion
    #region Public Methods

    public EnumRollingRoadHartridgeStep CurrentRollingRoadHartridgeStep
    {
      get
      {
        // The mapping is one-to-one, and a state with no case throws, so any new model state needs
        // a matching step here.
        var currentState = myModel.CurrentState;
        switch(currentState)
        {
          case EnumRollingRoadHartridgeState.Initial:
            return EnumRollingRoadHartridgeStep.Initial;
          case EnumRollingRoadHartridgeState.PulsesAccumulating:
            return EnumRollingRoadHartridgeStep.PulsesAccumulating;
          case EnumRollingRoadHartridgeState.StopReached:
            return EnumRollingRoadHartridgeStep.StopReached;
          case EnumRollingRoadHartridgeState.TestComplete:
            return EnumRollingRoadHartridgeStep.TestComplete;
          default:
            throw new InvalidOperationException("Unknown EnumRollingRoadHartridgeState not handled!");
        }
      }
    }

    public string DriveAtInstruction
    {
      get
      {
        // Formatted with the model's current speed each time it is read; this class raises no
        // change notification for it.
        return string.Format(WPResources.DriveAtKmPerH,
                             myModel.CurrentRollingRoadTestSpeed);
      }
    }

    public void StopStepCompleted()
    {
      myModel.StopStepCompleted();
    }

    public override bool Cancel()
    {
      myModel.StopComms();
      return base.Cancel();
    }
    protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
    {
      // Once TestComplete has set CanNext, the model survives the advance; leaving earlier
      // disposes it.
      if(!CanNext)
        myModel.Dispose();
      return base.OnDeactivateAsync(close, cancellationToken);
    }

    protected override Task OnActivateAsync(CancellationToken cancellationToken)
    {
      // Comms are opened before the test starts, and the method returns a completed task at once;
      // progress reaches the page only through StateChanged.
      myModel.InitiateComms();
      myModel.StartRollingRoadHartridgeTest();
      return Task.CompletedTask;
    }

    #endregion

    private IRollingRoadHartridgeModel myModel;
  }
}
