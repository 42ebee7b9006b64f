/*
 * Carries the two integer settings of a BST test request, read from and written to the JSON keys
 * "runs" and "bsts".
 */
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;


// ReSharper disable ArrangeTypeModifiers
namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class BstTestRqData
    {
        #region Data Members

        /// <summary>
        /// Both fields stay 0 when their key is absent from the JSON.
        /// </summary>
        private int _runs;
        private int _bsts;

        #endregion


        #region Properties

        [JsonProperty("runs")]
        public int Runs { get => _runs; set => _runs = value; }

        
        [JsonProperty("bsts")]
        public int Bsts { get => _bsts; set => _bsts = value; }

		#endregion
    }
}
