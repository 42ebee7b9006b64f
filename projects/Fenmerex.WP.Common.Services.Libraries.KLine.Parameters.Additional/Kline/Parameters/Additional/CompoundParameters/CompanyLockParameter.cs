/*
 * Groups the fields of one company lock entry: the lock-in time, card type and nation code, and
 * the owner identification with its card index strings and generation.
 */
using System;

namespace Kline.Parameters.Additional.CompoundParameters
{
    public class CompanyLockParameter
    {
        public DateTime LockInTime { get; set; }
        public byte CardType { get; set; }
        public byte NationNumeric { get; set; }
        public string OwnerIdentification { get; set; }
        public string CardConsecutiveIndex { get; set; }
        public string CardReplacementIndex { get; set; }
        public string CardRenewalIndex { get; set; }
        public string Generation { get; set; }
    }
}
