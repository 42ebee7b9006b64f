namespace Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.ReadFormatProviders
{
    /// <summary>
    /// Read format provider for the TimeDateOffsetByteArray8 parameter data type, implemented in part 085 (no part holds the contract).
    /// </summary>
    public interface ITimeDateOffsetByteArray8ReadFormatProvider<T> : IReadDataTypeFormatProviderBase<T>
    {
    }
}
