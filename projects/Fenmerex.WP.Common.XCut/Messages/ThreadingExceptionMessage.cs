using System;

namespace Fenmerex.WP.Common.XCut.Messages
{
	/// <summary>
	/// ThreadingExceptionMessage provides a notification format for anonymous threads to
	/// be able to alert the main thread without the main thread explicitly exposing a
	/// method (external) for the thread to call.
	/// </summary>
    public sealed class ThreadingExceptionMessage
    {
        #region Fields (2) 

        /// <summary>
        /// Both fields are set only through the private setters in the constructor, so a message is
        /// fixed once built; null for either is stored as given.
        /// </summary>
        private object _sender;
        private Exception _threadException;

        #endregion Fields 

        #region Constructors (1) 

		/// <summary>
		/// Constructs the message to be passed to listeners.
		/// </summary>
		/// <param name="sender">Object reference thrown into message.</param>
		/// <param name="threadException">Exception thrown into the message.</param>
        public ThreadingExceptionMessage(object sender, Exception threadException)
        {
            // The sender and the exception are passed through unchecked, so listeners must handle
            // a null sender or a null exception themselves.
            Sender = sender;
            ThreadException = threadException;
        }

        #endregion Constructors 

        #region Properties (2) 

		/// <summary>
		/// Property to retrive the message sender.
		/// </summary>
        public object Sender
        {
            get { return _sender; }
            private set { _sender = value; }
        }

		/// <summary>
		/// Property to retrive the exception reference provided.
		/// </summary>
        public Exception ThreadException
        {
            get { return _threadException; }
            private set { _threadException = value; }
        }

        #endregion Properties 
    }
}
