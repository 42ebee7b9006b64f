namespace Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.ReadFormatProviders
{
    /// <summary>
    /// Read format provider for the TimeDateInt parameter data type, implemented in part 085 (no part holds the contract).
    /// </summary>
    public interface ITimeDateIntReadFormatProvider<T> : IReadDataTypeFormatProviderBase<T>
    {
    }
}
