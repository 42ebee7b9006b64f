/*
 * An exception type that adds no state of its own to the base Exception.
 */
using System;

namespace Fenmerex.WP.Common.Services.Libraries.TachoDldAPI.Exceptions
{
    public class DownloadNotCompleteException :Exception
    {
        public DownloadNotCompleteException ()
        {
        }

        /// <summary>
        /// The base Exception stores the text and exposes it through Message.
        /// </summary>
        public DownloadNotCompleteException(string message)
            :base (message)
        {
        }
    }
}
