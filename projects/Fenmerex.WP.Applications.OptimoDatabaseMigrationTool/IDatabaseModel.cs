namespace Fenmerex.WP.Applications.OptimoDatabaseMigrationTool
{
    #region Using Directives
    

    using Fenmerex.WP.Common.Services.Libraries.ProductValidationLibrary;
    using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
    #endregion

    /// <summary>
    /// Database model Interface
    /// </summary>
    public interface IDatabaseModel
    {
        #region Public Functions

        /// <summary>
        /// Gets the software build.
        /// </summary>
        /// <returns></returns>
        string GetSoftwareBuild();

        #endregion
    }
}
