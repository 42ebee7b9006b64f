/*
 * Body of a file cancel request: an integer "id" plus a nested "data" object carrying the session
 * id, bound under "FileCancel-Rq" in FileCancelRqRoot.
 */
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;


// ReSharper disable ArrangeTypeModifiers
namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class FileCancelRq
    {
        #region Data Members

        private int _id;
        private FileCancelRqData _fileCancelRqData;

        #endregion


        #region Properties

        [JsonProperty("id")]
        public int Id { get => _id; set => _id = value; }

        
        /// <summary>
        /// Null if the JSON omits "data".
        /// </summary>
        [JsonProperty("data")]
        public FileCancelRqData FileCancelRqDataElement { get => _fileCancelRqData; set => _fileCancelRqData = value; }

		#endregion
    }
}
