namespace Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels
{
    // The typed tacho parameter contracts that part 051 registers and resolves (PluginBootstrapper,
    // TachoParameterHelpers) and that its TachoParameter<T> implements; no part holds them. Each is the typed
    // ITachoParameter<T> for one parameter data type.

    public interface ITachoByteParameter<T> : ITachoParameter<T> { }
    public interface ITachoShortIntParameter<T> : ITachoParameter<T> { }
    public interface ITachoIntParameter<T> : ITachoParameter<T> { }
    public interface ITachoByteArrayParameter<T> : ITachoParameter<T> { }
    public interface ITachoAsciiParameter<T> : ITachoParameter<T> { }
    public interface ITachoDateByteArray3V4Parameter<T> : ITachoParameter<T> { }
    public interface ITachoTimeDateOffsetByteArray8Parameter<T> : ITachoParameter<T> { }
    public interface ITachoDateAscii6Parameter<T> : ITachoParameter<T> { }
    public interface ITachoTimeDateIntParameter<T> : ITachoParameter<T> { }
    public interface ITachoTimeOffsetIntParameter<T> : ITachoParameter<T> { }

    /// <summary>All the per-type parameter contracts at once, as TachoParameter&lt;T&gt; implements them.</summary>
    public interface ITachoParameterBaseSet<T> : ITachoByteParameter<T>, ITachoShortIntParameter<T>, ITachoIntParameter<T>,
        ITachoByteArrayParameter<T>, ITachoAsciiParameter<T>, ITachoDateByteArray3V4Parameter<T>,
        ITachoTimeDateOffsetByteArray8Parameter<T>, ITachoDateAscii6Parameter<T>, ITachoTimeDateIntParameter<T>,
        ITachoTimeOffsetIntParameter<T>
    {
    }
}
