/*
 * Body of a file get request: an integer "id" plus a nested "data" object holding the file path,
 * bound under "FileGet-Rq" in FileGetRqRoot.
 */
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;


// ReSharper disable ArrangeTypeModifiers
namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class FileGetRq
    {
        #region Data Members

        private int _id;
        private FileGetRqData _fileGetRqData;

        #endregion


        #region Properties

        [JsonProperty("id")]
        public int Id { get => _id; set => _id = value; }

        
        /// <summary>
        /// Null if the JSON omits "data".
        /// </summary>
        [JsonProperty("data")]
        public FileGetRqData FileGetRqDataElement { get => _fileGetRqData; set => _fileGetRqData = value; }

		#endregion
    }
}
