/*
 * Shared base for the write-side formatters that turn a value of type T into the bytes sent to the
 * device. It builds its own helpers in the constructor and keeps the Config that they all read. It
 * also supplies DoPostFormatting, which subclasses call on their finished array. Members that a
 * subclass does not override throw NotSupportedException.
 */
using System;
using System.Linq;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.WriteFormatProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.FormatVariationProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Helpers;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Helpers;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.WriteFormatProviders
{
  public class DataTypeWriteFormatProviderBase<T> : IWriteDataTypeFormatProviderBase<T>
  {
    private IKLineMessageRoutines _kLine;
    private IDataTypeFormatVariationProvider _formatVariationProvider;
    private IFormatUtils _format;
    private IFormatConfig _config;

    /// <summary>
    /// Initializes a new instance of the <see cref="DataTypeWriteFormatProviderBase{T}" /> class.
    /// </summary>
    public DataTypeWriteFormatProviderBase(IFormatConfig config)
    {
      // Utils and KLine are created for every instance; Utils can be replaced later through its
      // public setter.
      Utils = new FormatUtils();
      Config = config;
      KLine = new KLineMessageRoutines();
    }

    protected IKLineMessageRoutines KLine
    {
      get { return _kLine; }
      private set { _kLine = value; }
    }

    public IDataTypeFormatVariationProvider FormatVariationProvider
    {
      get { return _formatVariationProvider; }
      private set { _formatVariationProvider = value; }
    }

    public IFormatUtils Utils
    {
      get { return _format; }
      set { _format = value; }
    }

    public IFormatConfig Config
    {
      get { return _config; }
      set { _config = value; }
    }

    public void DoPostFormatting(ref byte[] formattedData)
    {
      if(Config.IsReversedDataPacket)
      {
        // Reverse().ToArray() builds a new array and ref swaps it in, so [1,2,3] becomes [3,2,1]
        // while the array originally passed stays as it was.
        formattedData = formattedData.Reverse().ToArray();
      }
    }

    /// <summary>
    /// Throws unless a subclass overrides it for its own T.
    /// </summary>
    public virtual byte[] Format(T value)
    {
      throw new NotSupportedException();
    }

    public virtual object GetDbReverseFormattedValue(object value)
    {
      throw new NotSupportedException();
    }

    public virtual byte[] FormatFromUiString(string uiValue)
    {
      throw new NotSupportedException();
    }
  }
}
