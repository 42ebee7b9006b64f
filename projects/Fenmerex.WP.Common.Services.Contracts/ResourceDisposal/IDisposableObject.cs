using System;

namespace Fenmerex.WP.Common.Services.Contracts.ResourceDisposal
{
    /// <summary>
    /// A disposable object that reports whether it is being disposed (implemented by part 045's DisposableObject).
    /// </summary>
    public interface IDisposableObject : IDisposable
    {
        bool Disposing { get; }
    }
}
