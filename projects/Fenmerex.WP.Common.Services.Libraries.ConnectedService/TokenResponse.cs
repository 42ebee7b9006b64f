using System;
using System.Linq;

namespace Fenmerex.WP.Common.Services.Libraries.ConnectedService
{
    /// <summary>
    /// The data model that represents the response from the endpoint that gives access to our service.
    /// </summary>
    internal class TokenResponse
    {
        /***************************************************************
		* Public Properties
        ***************************************************************/
        public string Token { get; set; }
        /// <summary>
        /// Expiry time of the token; no time zone handling is done in this class.
        /// </summary>
        public DateTime ExpiresAt { get; set; }
    }
}
