using System.Collections.Generic;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
  /// <summary>
  /// Holds the count of faults and the fault records that go with it.
  /// </summary>
  public class VuFaultDataDefinition : IVuFaultDataDefinition
  {
    private byte noOfVuFaults;
    private List<VuFaultRecordDefinition> vuFaultRecords;

    /// <summary>
    /// Nothing ties this byte count to the list, so the caller keeps them in step.
    /// </summary>
    public byte NoOfVuFaults
    {
      get { return noOfVuFaults; }
      set { noOfVuFaults = value; }
    }

    // There is no range check here as this field is an explicit count field
    public List<VuFaultRecordDefinition> VuFaultRecords
    {
      get { return vuFaultRecords; }
      set { vuFaultRecords = value; }
    }

    // Fully populating constructor
    public VuFaultDataDefinition(byte number, List<VuFaultRecordDefinition> records)
    {
      // The list is kept by reference, not copied.
      noOfVuFaults = number;
      vuFaultRecords = records;
    }

    // Default constructor
    public VuFaultDataDefinition()
    {
      // An empty record starts with a count of zero and an empty list.
      NoOfVuFaults = 0;
      VuFaultRecords = new List<VuFaultRecordDefinition>();
    }
  }
}
