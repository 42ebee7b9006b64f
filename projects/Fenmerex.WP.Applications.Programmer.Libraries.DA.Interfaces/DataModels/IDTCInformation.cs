/*
 * DTC entry with a read-only code, description and instance count; LastInstance is the only member
 * a holder can set.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels
{
    public interface IDTCInformation
    {
        string DTCCode { get; }
        string DTCDescription { get; }
        int InstanceCount { get; }
        string LastInstance { get; set; }
    }
}
