/*
 * Carries one RDI write as settable strings (the RDI, hardware and software numbers and versions,
 * the VIN, and From and To), in the form passed to InsertRDIWriteLog.
 */
using System.Diagnostics.CodeAnalysis;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels
{
    public interface IRDIWrite
    {
        string RDI { get; set; }
        string HardwareNumber { get; set; }
        string HardwareVersion { get; set; }
        string SoftwareNumber { get; set; }
        string SoftwareVersion { get; set; }
        string VIN { get; set; }
        string From { get; set; }
        string To { get; set; }
    }
}
