using System.Collections.Generic;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
  /// <summary>
  /// Holds the count of overspeeding events and the records that go with it.
  /// </summary>
  public class VuOverSpeedingEventDataDefinition : IVuOverSpeedingEventDataDefinition
  { 
    
    private byte noOfVuOverSpeedingEvents;
    private List<VuOverSpeedingEventRecordDefinition> vuOverSpeedingEventRecords;

    /// <summary>
    /// Number of VuOverSpeedingEvents records following
    /// </summary>
    public byte NoOfVuOverSpeedingEvents
    {
      get { return noOfVuOverSpeedingEvents; }
      set { noOfVuOverSpeedingEvents = value; }
    }

    /// <summary>
    /// VU overspeeding event record
    /// </summary>
    public List<VuOverSpeedingEventRecordDefinition> VuOverSpeedingEventRecords
    {
      get { return vuOverSpeedingEventRecords; }
      set { vuOverSpeedingEventRecords = value; }
    }

    /// <summary>
    /// Default constructor
    /// </summary>
    public VuOverSpeedingEventDataDefinition()
    {
      // An empty record starts with a count of zero and an empty list.
      noOfVuOverSpeedingEvents = 0;
      vuOverSpeedingEventRecords = new List<VuOverSpeedingEventRecordDefinition>();
    }

    /// <summary>
    /// Fully populating constructor
    /// </summary>
    /// <param name="noOfEvents">Number of VuOverSpeedingEvents records following</param>
    /// <param name="records">VU overspeeding event record</param>
    public VuOverSpeedingEventDataDefinition(byte noOfEvents, List<VuOverSpeedingEventRecordDefinition> records)
    {
      // The list is kept by reference, not copied.
      noOfVuOverSpeedingEvents = noOfEvents;
      vuOverSpeedingEventRecords = records;
    }
  }
}
