/*
 * An Exception subclass with only message constructors, so handlers must catch it by this type or
 * as Exception.
 */
namespace Fenmerex.WP.Common.Services.Libraries.CardDldAPI.Exceptions
{
    using System;

    public class DownloadNotCompleteException : Exception
    {
        public DownloadNotCompleteException()
        {
        }

        public DownloadNotCompleteException(string message)
            : base(message)
        {
        }
    }
}
