namespace Fenmerex.WP.Common.Services.Libraries.ConnectedService.DataModels
{
    /// <summary>
    /// Shape of the body returned when the service rejects a registration, with title, numeric
    /// status and error details.
    /// </summary>
    class BadRegistrationRequest
    {
        /// <summary>
        /// The title of the response
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// The response status code
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// The returned errors
        /// </summary>
        public Errors Errors { get; set; }
    }
}
