/*
 * Holds the integer "id" of a file cancel response. Unlike the request, it has no "data" object,
 * and Id stays 0 if the key is missing.
 */
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;


// ReSharper disable ArrangeTypeModifiers
namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class FileCancelRs
    {
        #region Data Members

        private int _id;

        #endregion


        #region Properties

        [JsonProperty("id")]
        public int Id { get => _id; set => _id = value; }

		#endregion
    }
}
