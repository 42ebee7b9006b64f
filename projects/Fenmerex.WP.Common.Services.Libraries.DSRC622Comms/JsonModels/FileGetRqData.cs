/*
 * Holds the file path of a file get request, bound to the JSON key "path". Unlike the integer
 * fields, it is null rather than 0 when the key is missing.
 */
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;


// ReSharper disable ArrangeTypeModifiers
namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels
{
    public class FileGetRqData
    {
        #region Data Members

        private string _path;

        #endregion


        #region Properties

        [JsonProperty("path")]
        public string FilePath { get => _path; set => _path = value; }

		#endregion
    }
}
