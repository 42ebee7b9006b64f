namespace Fenmerex.WP.Common.Services.Libraries.ResourceDisposal
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// A baseclass helper/implementation of IDisposableObject.
    /// </summary>
    public abstract class DisposableObject : Contracts.ResourceDisposal.IDisposableObject
    {

        private bool _disposing;

        /// <summary>
        /// Gets whether the object is disposing.
        /// </summary>
        public bool Disposing
        {
            get { return _disposing; }
        }

        /// <summary>
        /// Dispose this instance.
        /// </summary>
        public virtual void Dispose()
        {
            Dispose(true);
            // After a full dispose the finaliser is suppressed, so cleanup never runs twice
            // through that path.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Finalizes an instance of the DisposableObject class.
        /// </summary>
        ~DisposableObject()
        {
            Trace.WriteLine(GetType().Name + " Finaliser calling Dispose()");
            // Passing false skips DisposeOfManagedObjects, because other managed objects may
            // already have been finalised by this point.
            Dispose(disposeManagedObjects: false);
        }


        /// <summary>
        /// Disposes of managed objects.
        /// </summary>
        protected virtual void DisposeOfManagedObjects()
        {
            Trace.WriteLine(GetType() + ".DisposeOfManagedObjects() : No managed objects disposed of.");
        }

        /// <summary>
        /// Disposes of unmanaged objects.
        /// </summary>
        protected virtual void DisposeOfUnmanagedObjects()
        {
            Trace.WriteLine(GetType() + ".DisposeOfUnmanagedObjects() : No unmanaged objects disposed of.");
        }

        /// <summary>
        /// Dispose the specified disposeManagedObjects.
        /// </summary>
        /// <param name="disposeManagedObjects">If set to <c>true</c> dispose managed objects.</param>
        protected virtual void Dispose(bool disposeManagedObjects)
        {
            if (!Disposing)
            {
                // The flag is set before any cleanup runs, so a second call to Dispose, or the
                // finaliser, does nothing even if a cleanup override throws partway through.
                _disposing = true;

                if (disposeManagedObjects)
                {
                    DisposeOfManagedObjects();
                }

                DisposeOfUnmanagedObjects();
            }
        }        
    }
}
