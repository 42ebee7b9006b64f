namespace Fenmerex.WP.Common.Services.Libraries.ConnectedService
{
    /// <summary>
    /// Data fields needed to contain company details when registering an optimo.
    /// </summary>
    public class CompanyDetails
    {
        /***************************************************************
        * Public Properties
        ***************************************************************/
        public string CompanyName { get; set; }
        /// <summary>
        /// Address of the workshop being registered; it corresponds to WorkshopAddress in the
        /// registration request.
        /// </summary>
        public string Address { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// Appears as DistributorName in the registration request.
        /// </summary>
        public string Distributor { get; set; }
    }
}
