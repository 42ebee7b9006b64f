/*
 * Loads, imports and deletes user configs through an ISE5000UserConfigsDataProvider, and keeps the
 * last loaded list in UserConfigs.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataProviders;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Models
{
    public class SE5000UserConfigsModel : ISE5000UserConfigsModel
    {
        ISE5000UserConfigsDataProvider _ugcDataProvider;

        public string UserConfigsFolderPath { get; private set; }

        public List<ISE5000UserConfig> UserConfigs { get; set; }

        public SE5000UserConfigsModel(ISE5000UserConfigsDataProvider ugcDataProvider)
        {
            this._ugcDataProvider = ugcDataProvider;
            // A null provider leaves the folder path as an empty string.
            this.UserConfigsFolderPath = _ugcDataProvider?.UserConfigsFolderPath ?? "";
        }

        public IList<ISE5000UserConfig> LoadUserConfigs()
        {
            UserConfigs = _ugcDataProvider.GetUserConfigs();

            return UserConfigs;
        }

        /// <summary>
        /// Imported configs are returned but not added to UserConfigs.
        /// </summary>
        public IEnumerable<ISE5000UserConfig> ImportUserConfigs(IList<string> ugcPaths)
        {
           return _ugcDataProvider.ImportUserConfigs(ugcPaths);
        }

        /// <summary>
        /// Call LoadUserConfigs first: the item is removed from the cached list after the provider
        /// deletes it, and a null list throws.
        /// </summary>
        public void DeleteUserConfig(ISE5000UserConfig ugc)
        {
            _ugcDataProvider.DeleteUserConfig(ugc);

            UserConfigs.Remove(ugc);
        }
    }
}
