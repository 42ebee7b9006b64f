/*
 * Holds a user name and password as plain settable string properties, with no validation or other
 * logic.
 */
namespace Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.BL.Models
{
    public class User
    {
        #region private fields

        private string _userName;
        private string _password;

        #endregion

        #region public properties

        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }
        /// <summary>
        /// The password is stored exactly as assigned, unchanged, until it is set again.
        /// </summary>
        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }
        #endregion
    }
}
