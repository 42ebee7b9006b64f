/*
 * Body of a file cancel message: an integer "id" plus a nested "data" object holding the session
 * id, bound under the "FileCancel" key of FileCancelRoot.
 */
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;


// ReSharper disable ArrangeTypeModifiers
namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class FileCancel
    {
        #region Data Members

        private int _id;
        private FileCancelData _fileCancelData;

        #endregion


        #region Properties

        [JsonProperty("id")]
        public int Id { get => _id; set => _id = value; }

        
        /// <summary>
        /// Null when "data" is absent.
        /// </summary>
        [JsonProperty("data")]
        public FileCancelData FileCancelDataElement { get => _fileCancelData; set => _fileCancelData = value; }

		#endregion
    }
}
