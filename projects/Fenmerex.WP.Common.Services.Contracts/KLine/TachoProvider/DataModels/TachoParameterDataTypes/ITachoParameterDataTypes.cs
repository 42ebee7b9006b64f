using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;

namespace Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels.TachoParameterDataTypes
{
    // Per-type parameter data type contracts that part 051's TachoParameterDataType<T> implements (no part holds them).
    /// <summary>Parameter data type bound to the Byte format providers.</summary>
    public interface ITachoByteParameterDataType<T> : ITachoParameterDataTypeBase<T>
    {
    }

    /// <summary>Parameter data type bound to the ShortInt format providers.</summary>
    public interface ITachoShortIntParameterDataType<T> : ITachoParameterDataTypeBase<T>
    {
    }

    /// <summary>Parameter data type bound to the Int format providers.</summary>
    public interface ITachoIntParameterDataType<T> : ITachoParameterDataTypeBase<T>
    {
    }

    /// <summary>Parameter data type bound to the ByteArray format providers.</summary>
    public interface ITachoByteArrayParameterDataType<T> : ITachoParameterDataTypeBase<T>
    {
    }

    /// <summary>Parameter data type bound to the Ascii format providers.</summary>
    public interface ITachoAsciiParameterDataType<T> : ITachoParameterDataTypeBase<T>
    {
    }

    /// <summary>Parameter data type bound to the DateByteArray3V4 format providers.</summary>
    public interface ITachoDateByteArray3V4ParameterDataType<T> : ITachoParameterDataTypeBase<T>
    {
    }

    /// <summary>Parameter data type bound to the TimeDateOffsetByteArray8 format providers.</summary>
    public interface ITachoTimeDateOffsetByteArray8ParameterDataType<T> : ITachoParameterDataTypeBase<T>
    {
    }

    /// <summary>Parameter data type bound to the DateAscii6 format providers.</summary>
    public interface ITachoDateAscii6ParameterDataType<T> : ITachoParameterDataTypeBase<T>
    {
    }

    /// <summary>Parameter data type bound to the TimeDateInt format providers.</summary>
    public interface ITachoTimeDateIntParameterDataType<T> : ITachoParameterDataTypeBase<T>
    {
    }

    /// <summary>Parameter data type bound to the TimeOffsetInt format providers.</summary>
    public interface ITachoTimeOffsetIntParameterDataType<T> : ITachoParameterDataTypeBase<T>
    {
    }
}
