/*
 * Carries a user name and password as two settable string properties, with no logic of its own.
 */
namespace Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Libraries.BL.Models
{
    public class User
    {
        #region Properties

        public string UserName { get; set; }
        public string Password { get; set; }

        #endregion
    }
}
