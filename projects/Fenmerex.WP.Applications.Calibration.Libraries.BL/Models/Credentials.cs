using System.Linq;
using Fenmerex.WP.Applications.Calibration.Libraries.BL.Interfaces.Models;

namespace Fenmerex.WP.Applications.Calibration.Libraries.BL.Models
{
   /// <summary>
   /// A class that will hold our credentials from the api
   /// </summary>
   public class Credentials : ICredentials
   {
      #region Private Members

      private string _username;
      private string _domainname;
      private string _password;
      #endregion
      #region Constructor

      /// <summary>
      /// initialises the credential object
      /// </summary>
      /// <param name="userName"></param>
      /// <param name="domainName"></param>
      /// <param name="password"></param>
      public Credentials(string userName, string domainName, string password)
      {
         // Values are stored as given; null or empty strings are not rejected here, so callers
         // must validate before constructing.
         UserName = userName;
         DomainName= domainName;
         Password = password;
      }
      #endregion
      #region Public Properties

      /// <summary>
      /// The username
      /// </summary>
      public string UserName
      {
         // No trimming or case folding is applied, so comparisons see the exact string passed in.
         get { return _username; }
         // Setters are private so the object is immutable after construction; a change of
         // credentials needs a new instance.
         private set { _username = value; }
      }

      /// <summary>
      /// The domain name.
      /// </summary>
      public string DomainName
      {
         get { return _domainname; }
         private set { _domainname = value; }
      }

      /// <summary>
      /// The password
      /// </summary>
      public string Password
      {
         get { return _password; }
         private set { _password = value; }
      }
      #endregion
   }
}
