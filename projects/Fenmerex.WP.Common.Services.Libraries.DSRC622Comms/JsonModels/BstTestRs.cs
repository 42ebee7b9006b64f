/*
 * Response body for the BST test: an "id" plus a nested "data" object, filled by Newtonsoft.Json
 * from the "BstTest-Rs" section of BstTestRsRoot.
 */
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;


// ReSharper disable ArrangeTypeModifiers
namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class BstTestRs
    {
        #region Data Members

        private int _id;
        private BstTestRsData _bstTestRsData;

        #endregion


        #region Properties

        [JsonProperty("id")]
        public int Id { get => _id; set => _id = value; }

        
        /// <summary>
        /// Null if the JSON omits "data".
        /// </summary>
        [JsonProperty("data")]
        public BstTestRsData BstTestRsDataElement { get => _bstTestRsData; set => _bstTestRsData = value; }

		#endregion
    }
}
