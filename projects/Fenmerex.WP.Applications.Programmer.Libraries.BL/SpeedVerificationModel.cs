/*
 * Thin disposable model that forwards roller and wheel pulse-capture requests to its comms helper.
 * For wheel capture it narrows its L-factor before passing it on. The model owns the helper and
 * disposes of it during its own managed disposal.
 */
#region

using System.Diagnostics;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;

#endregion

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public class SpeedVerificationModel : DisposableObject, ISpeedVerificationModel
    {
        #region Private Data Member(s)

        private readonly ISpeedVerificationModelCommsHelper _commsHelper;

        #endregion Private Data Member(s)

        #region Public Constructors

        public SpeedVerificationModel(ISpeedVerificationModelCommsHelper commsHelper)
        {
            Trace.WriteLine($"{GetType().Name} ctor entered.");
            _commsHelper = commsHelper;
        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// Stored as a long but narrowed to ushort when wheel capture starts.
        /// </summary>
        public long LFactor { get; set; }

        #endregion Public Properties

        #region Public Methods

        public void StartRollerPulseCapture()
        {
            _commsHelper.StartRollerPulseCapture();
        }

        public void StartWheelPulseCapture()
        {
            // The unchecked cast keeps only the low 16 bits, so an LFactor above 65535 wraps:
            // 70000 reaches the helper as 4464.
            _commsHelper.StartWheelPulseCapture((ushort) LFactor);
        }

        #endregion Public Methods

        #region Private Methods

        protected override void DisposeOfManagedObjects()
        {
            // The helper is disposed first, and then base disposal runs.
            _commsHelper.Dispose();
            base.DisposeOfManagedObjects();
        }

        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }

        #endregion Private Methods
    }
}
