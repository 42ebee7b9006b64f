using System;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
  /// <summary>
  /// One block of per-second speeds starting at the given begin time.
  /// </summary>
  public class VuDetailedSpeedBlockDefinition : IVuDetailedSpeedBlockDefinition
  {
        private TimeRealDefinition speedBlockBeginDate;
        private SpeedDefinition[] speedsPerSecond;
        
        /// <summary>
        /// Speed block start time and date  
        /// </summary>
        public TimeRealDefinition SpeedBlockBeginDate
        { get { return speedBlockBeginDate; } set { speedBlockBeginDate = value; } }

        /// <summary>
        /// Every speed samples per second for one minute
        /// </summary>
        public SpeedDefinition[] SpeedsPerSecond
        { get { return speedsPerSecond; } set { speedsPerSecond = value; } }

    /// <summary>
    /// Fully populating constructor
    /// </summary>
    /// <param name="beginDate">Speed block start time and date</param>
    /// <param name="speeds">Every speed samples per second for one minute</param>
    public VuDetailedSpeedBlockDefinition(TimeRealDefinition beginDate, SpeedDefinition[] speeds)
    {
      // The begin time is stored by reference, but the speed array is copied below.
      speedBlockBeginDate = beginDate;

      // The copy keeps the length of the input rather than forcing 60, and a null array throws
      // here.
      speedsPerSecond = new SpeedDefinition[speeds.Length];
      // The copy is shallow, so the speed objects themselves stay shared with the caller.
      Array.Copy(speeds, speedsPerSecond, speedsPerSecond.Length);
    }

    /// <summary>
    /// Default constructor
    /// </summary>
    /// <remarks>
    /// Re-assignment via properties is possible.
    /// </remarks>
    public VuDetailedSpeedBlockDefinition()
    {
      speedBlockBeginDate = new TimeRealDefinition();
      // 60 slots, one per second for a minute, all null until they are filled.
      speedsPerSecond = new SpeedDefinition[60];
    }
  }
}
