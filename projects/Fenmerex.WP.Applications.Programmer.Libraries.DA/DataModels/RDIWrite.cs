/*
 * Plain settable holder for the values written as an RDI record: identification, hardware and
 * software numbers and versions, VIN and a From/To pair, with nothing validated or defaulted.
 */
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels
{
   public class RDIWrite : IRDIWrite
   {
      public string RDI { get; set; }
      public string HardwareNumber { get; set; }
      public string HardwareVersion { get; set; }
      public string SoftwareNumber { get; set; }
      public string SoftwareVersion { get; set; }
      public string VIN { get; set; }
      public string From { get; set; }
      public string To { get; set; }

      public RDIWrite()
      {
      }
   }
}
