/*
 * Derives directly from Exception, not CardDownloadException, so a catch of CardDownloadException
 * won't catch this abort.
 */
namespace Fenmerex.WP.Common.Services.Libraries.CardDldAPI.Exceptions
{
    using System;

    public class DownloadAbortedByUserException : Exception
    {
        public DownloadAbortedByUserException()
        {
        }

        public DownloadAbortedByUserException(string message)
            : base(message)
        {
        }
    }
}
