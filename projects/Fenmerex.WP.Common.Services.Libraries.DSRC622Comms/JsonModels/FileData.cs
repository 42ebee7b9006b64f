/*
 * Body of a file data message: an integer "id" plus a nested "data" object with session id, chunk
 * and size, bound under the "FileData" key of FileDataRoot.
 */
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;


// ReSharper disable ArrangeTypeModifiers
namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class FileData
    {
        #region Data Members

        private int _id;
        private FileDataData _fileDataData;

        #endregion


        #region Properties

        [JsonProperty("id")]
        public int Id { get => _id; set => _id = value; }

        
        /// <summary>
        /// Null if "data" is absent.
        /// </summary>
        [JsonProperty("data")]
        public FileDataData FileDataDataElement { get => _fileDataData; set => _fileDataData = value; }

		#endregion
    }
}
