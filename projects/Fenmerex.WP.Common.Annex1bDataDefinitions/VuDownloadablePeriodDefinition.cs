/*
 * Holds the time span a vehicle unit can download as two TimeRealDefinition values, the earliest
 * and the latest. Neither constructor checks that the minimum is at or before the maximum. The
 * default constructor creates two new times, and the other stores the two values it is given.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
  public class VuDownloadablePeriodDefinition : IVuDownloadablePeriodDefinition
  {
    private TimeRealDefinition minDownloadableTime;
    private TimeRealDefinition maxDownloadableTime;

    public TimeRealDefinition MinDownloadableTime
    {
      get { return minDownloadableTime; }
      set { minDownloadableTime = value; }
    }

    public TimeRealDefinition MaxDownloadableTime
    {
      get { return maxDownloadableTime; }
      set { maxDownloadableTime = value; }
    }

    // Fully populating constructor
    public VuDownloadablePeriodDefinition(TimeRealDefinition minTime, TimeRealDefinition maxTime)
    {
      minDownloadableTime = minTime;
      maxDownloadableTime = maxTime;
    }

    // Default constructor
    public VuDownloadablePeriodDefinition()
    {
      minDownloadableTime = new TimeRealDefinition();
      maxDownloadableTime = new TimeRealDefinition();
    }
  }
}
