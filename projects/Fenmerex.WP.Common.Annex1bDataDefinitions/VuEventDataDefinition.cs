using System.Collections.Generic;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
  /// <summary>
  /// Holds the count of events and the event records that go with it.
  /// </summary>
  public class VuEventDataDefinition : IVuEventDataDefinition
  {
    private byte noOfVuEvents;
    private List<VuEventRecordDefinition> vuEventRecords;

    /// <summary>
    /// Nothing ties this byte count to the list, so the caller keeps them in step.
    /// </summary>
    public byte NoOfVuEvents
    {
      get { return noOfVuEvents; }
      set { noOfVuEvents = value; }
    }

    // There is no range check here as this field is an explicit count field
    public List<VuEventRecordDefinition> VuEventRecords
    {
      get { return vuEventRecords; }
      set { vuEventRecords = value; }
    }

    // Fully populating constructor
    public VuEventDataDefinition(byte number, List<VuEventRecordDefinition> records)
    {
      // The list is kept by reference, not copied.
      noOfVuEvents = number;
      vuEventRecords = records;
    }

    // Default constructor
    public VuEventDataDefinition()
    {
      // An empty record starts with a count of zero and an empty list.
      NoOfVuEvents = 0;
      VuEventRecords = new List<VuEventRecordDefinition>();
    }
  }
}
