/*
 * Holds the single integer "sid" of a BST test response; it stays 0 when the key is missing from
 * the JSON.
 */
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;


// ReSharper disable ArrangeTypeModifiers
namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class BstTestRsData
    {
        #region Data Members

        private int _sid;

        #endregion


        #region Properties

        [JsonProperty("sid")]
        public int Sid { get => _sid; set => _sid = value; }

		#endregion
    }
}
