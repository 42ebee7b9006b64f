using System.Collections.Generic;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models
{
    public interface ISE5000UserConfigsModel
    {
        string UserConfigsFolderPath { get; }
        /// <summary>
        /// Loads all UserConfig(.ugc) files from UserConfigs folder.
        /// </summary>
        IList<ISE5000UserConfig> LoadUserConfigs();
        /// <summary>
        /// Imports UserConfig(.ugc) files from the specified file paths to UserConfigs folder.
        /// </summary>
        /// <param name="ugcPaths">The full paths of the ugc files to be imported.</param>
        /// <returns>Returns list of UserConfigs successfully imported.</returns>
        IEnumerable<ISE5000UserConfig> ImportUserConfigs(IList<string> ugcPaths);
        /// <summary>
        /// Removes one user configuration that was loaded from the UserConfigs folder.
        /// </summary>
        void DeleteUserConfig(ISE5000UserConfig ugc);
    }
}
