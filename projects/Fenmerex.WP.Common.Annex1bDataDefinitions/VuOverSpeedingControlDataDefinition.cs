using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
  /// <summary>
  /// The last overspeeding control time, the first overspeeding since then and how many have
  /// occurred since.
  /// </summary>
  public class VuOverSpeedingControlDataDefinition : IVuOverSpeedingControlDataDefinition
  {
    private TimeRealDefinition lastOverspeedControlTime;
    private TimeRealDefinition firstOverspeedSince;
    private OverspeedNumberDefinition numberOfOverspeedSince;

    /// <summary>
    /// VU last time data encrypted for an overspeeding control
    /// </summary>
    public TimeRealDefinition LastOverspeedControlTime
    {
      get { return lastOverspeedControlTime; }
      set { lastOverspeedControlTime = value; }
    }

    /// <summary>
    /// VU first overspeeding occuring since last overspeeding control
    /// </summary>
    public TimeRealDefinition FirstOverspeedSince
    {
      get { return firstOverspeedSince; }
      set { firstOverspeedSince = value; }
    }

    /// <summary>
    /// VU number of overspeeding occurring since last overspeeding control
    /// </summary>
    public OverspeedNumberDefinition NumberOfOverspeedSince
    {
      get { return numberOfOverspeedSince; }
      set { numberOfOverspeedSince = value; }
    }

    /// <summary>
    /// Default constructor
    /// </summary>
    /// <remarks>
    /// Re-assignment via properties is possible.
    /// </remarks>
    public VuOverSpeedingControlDataDefinition()
    {
      // Three fresh defaults; here the default constructor comes before the filled one, the
      // reverse of most of these classes.
      lastOverspeedControlTime = new TimeRealDefinition();
      firstOverspeedSince = new TimeRealDefinition();
      numberOfOverspeedSince = new OverspeedNumberDefinition();
    }

    /// <summary>
    /// Fully populating constructor
    /// </summary>
    /// <param name="lastOsCtrlTime">VU last time data encrypted for an overspeeding control</param>
    /// <param name="firstOsSince">VU first overspeeding occuring since last overspeeding control</param>
    /// <param name="numberOsSince">VU number of overspeeding occurring since last overspeeding control</param>
    public VuOverSpeedingControlDataDefinition(TimeRealDefinition lastOsCtrlTime, TimeRealDefinition firstOsSince, OverspeedNumberDefinition numberOsSince)
    {
      // The arguments are stored by reference with no null checks.
      lastOverspeedControlTime = lastOsCtrlTime;
      firstOverspeedSince = firstOsSince;
      numberOfOverspeedSince = numberOsSince;
    }
  }
}
