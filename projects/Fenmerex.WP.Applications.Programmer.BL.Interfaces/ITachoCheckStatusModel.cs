using System;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces
{
    /// <summary>
    /// Tacho Check Status model interface
    /// </summary>
    public interface ITachoCheckStatusModel : IDisposable
    {
        /// <summary>
        /// Starts the timer.
        /// </summary>
        /// <param name="duration">The duration.</param>
        void StartTimer(object duration);

        /// <summary>
        /// Disposes of the timer.
        /// </summary>
        void DisposeOfTimer();
    }
}
