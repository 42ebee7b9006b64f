/*
 * Holds the session id of a file cancel message. The JSON key "sid" maps to SessionId, which stays
 * 0 if the key is missing.
 */
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;


// ReSharper disable ArrangeTypeModifiers
namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class FileCancelData
    {
        #region Data Members

        private int _sid;

        #endregion


        #region Properties

        [JsonProperty("sid")]
        public int SessionId { get => _sid; set => _sid = value; }

		#endregion
    }
}
