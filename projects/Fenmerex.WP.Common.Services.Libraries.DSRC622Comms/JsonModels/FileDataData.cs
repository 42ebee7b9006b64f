/*
 * Three integers of a file data message, bound from the JSON keys "sid", "chunk" and "size" to
 * SessionId, Chunk and DataSize.
 */
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;


// ReSharper disable ArrangeTypeModifiers
namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class FileDataData
    {
        #region Data Members

        private int _sid;
        /// <summary>
        /// All three stay 0 when their key is missing, so an absent value reads the same as an
        /// explicit 0.
        /// </summary>
        private int _chunk;
        private int _size;

        #endregion


        #region Properties

        [JsonProperty("sid")]
        public int SessionId { get => _sid; set => _sid = value; }

        
        [JsonProperty("chunk")]
        public int Chunk { get => _chunk; set => _chunk = value; }

        
        [JsonProperty("size")]
        public int DataSize { get => _size; set => _size = value; }

		#endregion
    }
}
