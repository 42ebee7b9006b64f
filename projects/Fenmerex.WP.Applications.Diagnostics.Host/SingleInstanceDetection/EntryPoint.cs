/*
 * Gates start-up of the diagnostics application behind a machine-wide named mutex and a user
 * check. Main first tries to claim the mutex, and if another process already holds it, only a
 * trace line is written. Otherwise users named Fenmerex or Distributor skip login, and anyone else
 * gets a credential prompt checked against two credentials written just before. On success a
 * splash screen may show and SingleInstanceManager runs the app, and any exception ends Main after
 * tracing.
 */
namespace Fenmerex.WP.Applications.Diagnostics.Host.SingleInstanceDetection
{
    using System;
    using System.Diagnostics;
    using System.Threading;
    using System.Windows;
    using Meziantou.Framework.Win32;
    using Fenmerex.WP.Resources.Properties;

    public class EntryPoint
    {
        /// <summary>
        /// Created when the type loads, and Show is called with autoClose and topmost both true, so
        /// the splash closes itself once the app has loaded.
        /// </summary>
        private static SplashScreen ss = new SplashScreen("diagnostics.png");
        private static Mutex _m;
        private static bool IsSingleInstance()
        {
            try
            {
                // OpenExisting throws when no mutex of that name exists, and the catch then
                // creates and owns it; any exception at all is handled the same way.
                Mutex.OpenExisting("OPTIMO_APP_MUTEX");
            }
            catch
            {
                // Kept in a static field so the owned mutex stays referenced for the life of the
                // process.
                _m = new Mutex(true, "OPTIMO_APP_MUTEX");
                return true;
            }

            return false;//simply return false
        }

        /// <summary>
        /// WPF requires its UI thread to be a single-threaded apartment.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            Trace.WriteLine("[Diagnostics.EntryPoint.Main] entered ----------------------------------");
            try
            {
                SingleInstanceManager manager = new SingleInstanceManager();

                if (!IsSingleInstance())
                {
                    Trace.WriteLine("OPTIMO_APP_MUTEX instance detected - There is already an OPTIMO Application already running, activating existing Window...");
                }
                else
                {
                    //if process is already running as a known user skip the login and start diagnostics
                    if (string.Equals(Environment.UserName, "Fenmerex", StringComparison.InvariantCultureIgnoreCase) ||
                        string.Equals(Environment.UserName, "Distributor", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // The splash shows only when the primary screen is at least as wide as it
                        // is tall: 1920x1080 shows it, 1080x1920 does not.
                        if(!(SystemParameters.PrimaryScreenHeight>SystemParameters.PrimaryScreenWidth))
                        ss.Show(true, true);
                        manager.Run(args);
                        return;
                    }

                    // Writes both stored credentials with LocalMachine persistence on every login
                    // attempt, so the reads below find them.
                    SetCredentialsForDiagnosticsApp();

                    CredentialResult credentialResult = PromtForCredentialsFromUser();
                    // Null means the prompt closed without giving credentials, and Main just
                    // returns.
                    if (credentialResult == null)
                        return;

                    //Password check
                    Credential storedFenmerexCredential = CredentialManager.ReadCredential("Optimo Diagnostics Fenmerex");
                    Credential storedDistributorCredential = CredentialManager.ReadCredential("Optimo Diagnostics Distributor");
                    // User names match ignoring case, but passwords must match exactly; either
                    // stored pair grants access.
                    if ((string.Equals(credentialResult.UserName, storedFenmerexCredential.UserName, StringComparison.InvariantCultureIgnoreCase) &&
                       credentialResult.Password == storedFenmerexCredential.Password) ||
                           (string.Equals(credentialResult.UserName, storedDistributorCredential.UserName, StringComparison.InvariantCultureIgnoreCase) &&
                       credentialResult.Password == storedDistributorCredential.Password))
                    {
                        Trace.WriteLine("Starting Diagnostics...");

                        if(!(SystemParameters.PrimaryScreenHeight>SystemParameters.PrimaryScreenWidth))
                        ss.Show(true, true);
                        manager.Run(args);
                    }
                    else
                    {
                        MessageBox.Show(WPResources.InvalidCredentials + Environment.NewLine + WPResources.ClosingApp, WPResources.Diagnostics, MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                }
            }
            catch (Exception exp)
            {
                // Caught exceptions, including those that escape the running app, are only traced,
                // and Main then returns so the process ends.
                Trace.WriteLine("EXCEPTION-Diagnostics.EntryPoint.Main ----------------------------" +
                    "\nException details: message=" + exp.Message + "\nInner Exception message=" + exp.InnerException?.Message);
            }
        }

        private static CredentialResult PromtForCredentialsFromUser()
        {
            var result = CredentialManager.PromptForCredentials(
                                            IntPtr.Zero,
                                            "Authenticate yourself to use the diagnostics application",
                                            "Optimo Diagnostics",
                                            null,
                                            CredentialSaveOption.Hidden);

            return result;
        }

        private static void SetCredentialsForDiagnosticsApp()
        {
            CredentialManager.WriteCredential(
             "Optimo Diagnostics Fenmerex",
                "Fenmerex",
                "<DIAGNOSTICS_USER_PASSWORD>",
             CredentialPersistence.LocalMachine);

            CredentialManager.WriteCredential(
             "Optimo Diagnostics Distributor",
                "Distributor",
                "<DISTRIBUTOR_PASSWORD>",
             CredentialPersistence.LocalMachine);
        }
    }
}
