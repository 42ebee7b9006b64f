/*
 * Holds the "id" and nested "data" object of a BST test request, which Newtonsoft.Json fills from
 * or writes to the "BstTest-Rq" section of BstTestRqRoot.
 */
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;


// ReSharper disable ArrangeTypeModifiers
namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class BstTestRq
    {
        #region Data Members

        private int _id;
        private BstTestRqData _bstTestRqData;

        #endregion


        #region Properties

        [JsonProperty("id")]
        public int Id { get => _id; set => _id = value; }

        
        /// <summary>
        /// Null when the incoming JSON has no "data" key.
        /// </summary>
        [JsonProperty("data")]
        public BstTestRqData BstTestRqDataElement { get => _bstTestRqData; set => _bstTestRqData = value; }

		#endregion
    }
}
