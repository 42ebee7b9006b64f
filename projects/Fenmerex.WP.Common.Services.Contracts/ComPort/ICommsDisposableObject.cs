using System;

namespace Fenmerex.WP.Common.Services.Contracts.ComPort
{
    /// <summary>
    /// A com port lease holder: the allocation manager disposes of it when the port must be forced free.
    /// </summary>
    public interface ICommsDisposableObject : IDisposable
    {
    }
}
