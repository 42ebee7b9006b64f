/*
 * Links to the tachograph only around each exchange instead of when comms are first requested,
 * using a comms helper supplied at construction. Reading the existing W factor opens comms with a
 * false argument, runs the inherited read and then stops comms resources. Sending results opens
 * comms with a true argument, then sends the W factor and then the K factor, each only when its
 * capability flag allows. A small holder class for per-run values also lives here.
 */
using System;

using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Utils;

using System.Diagnostics;
namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
  public class FixedDistance12400Model : FixedDistance1Model
  {
    public FixedDistance12400Model(
      ISettingsDataProvider dataProvider
      , IFixedDistance1ModelCommsHelper commsHelper
      , IDILHandlerModel dilHelper) :
        base(dataProvider, commsHelper, dilHelper)
    {
    }

    public override void InitiateComms()
    {
      // Only traces; the overrides below open and stop comms themselves.
      Trace.WriteLine("[FixedDistance12400Model][InitiateComms] - Comms NOT Being Opened");
    }

    public override void GetExistingWFactorFromTachograph()
    {
      myCommsHelper.InitiateComms(false);
      base.GetExistingWFactorFromTachograph();
      myCommsHelper.StopCommsResources();
    }

    public override void SendResultsToTachograph()
    {
      ITachoType theTacho = myDataProvider.CurrentTacograph;

      try
      {
        // If opening throws, resources are stopped and the sends below still run.
        myCommsHelper.InitiateComms(true);
      }
      catch (Exception)
      {
        myCommsHelper.StopCommsResources();
      }

      // These delegates let each send stop and reopen comms through PerformRetryableAction.
      Func<bool> cleanUp = () => myCommsHelper.StopCommsResources();
      Func<bool> startComms = () => myCommsHelper.InitiateComms(true);

      // The W factor is always attempted before the K factor.
      SendWFactor(theTacho, cleanUp, startComms);
      SendKFactor(theTacho, cleanUp, startComms);
    }

    private void SendWFactor(
      ITachoType theTacho
      , Func<bool> cleanUp
      , Func<bool> startComms)
    {
      // When this flag is false, no W-factor send is made.
      if (CurrentTachographCanBeUpdatedWithWFactor)
        RollingRoadUtil.PerformRetryableAction(() => myCommsHelper.SendWFactorToTachograph(theTacho, GetAveragedWFactor()), cleanUp, startComms);
    }

    private void SendKFactor(
      ITachoType theTacho
     , Func<bool> cleanUp
     , Func<bool> startComms)
    {
      // The K factor value comes from GetCalculatedKFactor at the moment of sending.
      if (CurrentTachographCanBeUpdatedWithKFactor)
        RollingRoadUtil.PerformRetryableAction(() => myCommsHelper.SendKFactorToTachograph(theTacho, GetCalculatedKFactor()), cleanUp, startComms);
    }
  }

  internal class FixedDistance1RunMetric
  {
    /// <summary>
    /// All four values start at -1 until assigned.
    /// </summary>
    private int myWFactor = -1;
    private int myDistance1 = -1;
    private int myDistance2 = -1;
    private int myPulseCount = -1;

    public int WFactor {get {return myWFactor;} set {myWFactor = value;}}
    public int Distance1 { get { return myDistance1; } set { myDistance1 = value; } }
    public int Distance2 { get { return myDistance2; } set { myDistance2 = value; } }
    public int PulseCount { get { return myPulseCount; } set { myPulseCount = value; } }
  }
}
