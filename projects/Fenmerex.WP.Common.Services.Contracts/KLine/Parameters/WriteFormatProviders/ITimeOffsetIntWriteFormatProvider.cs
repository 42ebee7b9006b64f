namespace Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.WriteFormatProviders
{
    /// <summary>
    /// Write format provider for the TimeOffsetInt parameter data type, implemented in part 085 (no part holds the contract).
    /// </summary>
    public interface ITimeOffsetIntWriteFormatProvider : IWriteDataTypeFormatProviderBase<uint>
    {
    }
}
