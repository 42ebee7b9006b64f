/*
 * One lock record: a lock-in time and a lock-out time plus the company's name, address and card
 * number.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IVuCompanyLocksRecordDefinition
    {
        AddressDefinition CompanyAddress { get; set; }
        FullCardNumberDefinition CompanyCardNumber { get; set; }
        NameDefinition CompanyName { get; set; }
        TimeRealDefinition LockInTime { get; set; }
        TimeRealDefinition LockOutTime { get; set; }
    }
}
