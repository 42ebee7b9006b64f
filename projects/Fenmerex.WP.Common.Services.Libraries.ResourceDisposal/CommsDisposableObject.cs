namespace Fenmerex.WP.Common.Services.Libraries.ResourceDisposal
{
    using Contracts.ComPort;
    using Contracts.ResourceDisposal;
    using Helpers.CaliburnMicroExtensions;

    /// <summary>
    /// Base implementation element for ICommsDisposableObject.
    /// </summary>
    public abstract class CommsDisposableObject : DisposableObject, ICommsDisposableObject
    {
        private readonly IAllocationManager _allocMan;

        /// <summary>
        /// Builds a new Disposable instance of CommsDisposableObject.
        /// </summary>
        protected CommsDisposableObject()
        {
            // The manager is resolved once, at construction, so disposal does not depend on the
            // container still resolving it later.
            _allocMan = IoC.Get<IAllocationManager>();
        }

        /// <summary>
        /// Gets the AllocationManager IoC singleton/instance. 
        /// </summary>
        public IAllocationManager CommsAllocationManager
        {
            get { return _allocMan; }
        }

        /// <summary>
        /// Returns comms allocation mgmt for this object.
        /// </summary>
        protected override void DisposeOfUnmanagedObjects()
        {
            // The port is released only when no port instance is available and no release has been
            // requested. Either flag being true skips the call, so a port is not handed back
            // twice.
            if (!((CommsAllocationManager.PortInstanceAvailable == true) || (CommsAllocationManager.PortReleaseRequested == true)))
            {
                CommsAllocationManager.ReleaseComPort(this);
            }
        }
    }
}
