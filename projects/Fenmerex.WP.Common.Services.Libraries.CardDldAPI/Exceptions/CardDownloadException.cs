/*
 * Exception type for card download failures, offering only a parameterless constructor and one
 * that takes a message.
 */
namespace Fenmerex.WP.Common.Services.Libraries.CardDldAPI.Exceptions
{
    using System;

    public class CardDownloadException : Exception
    {
        public CardDownloadException()
        {
        }

        public CardDownloadException(string message)
            : base(message)
        {
        }
    }

}
