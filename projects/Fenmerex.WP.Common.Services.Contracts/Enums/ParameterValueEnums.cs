/*
 * Lists customer type byte codes; 0x47 is 71, so the last three run consecutively.
 */
namespace Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Enums
{
    public class ParameterValueEnums
    {
        public enum CustomerType : byte
        {
            CustomerDc = 0x04,
            
            CustomerTypeDc = 0x47,
            ATG_GS = 72,
            Continental = 73,
        }
    }
}
