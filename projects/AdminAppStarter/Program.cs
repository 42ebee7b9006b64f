/*
 * Maps a numeric first command-line argument to an executable in the launcher's own folder and
 * starts it under a fixed domain account. The process exit code is 0 once the start succeeds and
 * -1 for a missing or unknown key. Init must run first because the argument lookup reads the table
 * it fills.
 */
using System.Diagnostics;
using System.Security;
using System.Collections.Generic;
using System.Reflection;
using System.IO;

namespace AdminAppStarter
{
    public class Program
    {
        private const string UnknownAppKey = "UnknownAppKey";
        /// <summary>
        /// Keys are launch codes; 0 cannot be used, since a failed parse also yields 0.
        /// </summary>
        private static Dictionary<int, string> ExecutableAdminApps;

        private static void Main(string[] args)
        {
            Init();
            System.Environment.ExitCode = RunApplication(GetAppNameAndParseCommandLineArgs(args));
        }

        private static void Init()
        {
            ExecutableAdminApps = new Dictionary<int, string>() {
                {1, "Fenmerex.WP.Applications.PowerManagementIcon.exe"}
            };
        }

        private static string GetAppNameAndParseCommandLineArgs(string[] args)
        {
            int appKey;
            // TryParse leaves appKey at 0 for missing or non-numeric input such as "abc", which
            // then maps to UnknownAppKey.
            int.TryParse(args != null && args.Length > 0 ? args[0] : null, out appKey);

            if (appKey == 0 || !ExecutableAdminApps.ContainsKey(appKey))
            {
                return UnknownAppKey;
            }

            return ExecutableAdminApps[appKey];
        }

        private static int RunApplication(string appName)
        {
            if (appName == UnknownAppKey) return -1;

            var exePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            exePath = exePath + "\\" + appName;

            SecureString securePassword = new SecureString();
            foreach (char c in "<password>")
                securePassword.AppendChar(c);

            // create argument matching the UAC-client interface
            ProcessStartInfo info = new ProcessStartInfo();
            info.Verb = "runas";
            // Supplying UserName and Password requires UseShellExecute to be false.
            info.UseShellExecute = false;
            info.FileName = exePath;
            info.UserName = "FENMEREX";
            info.Password = securePassword;
            info.Domain = "EXAMPLEDOMAIN";
            info.CreateNoWindow = true;

            try
            {
                Process.Start(info);
                // The launcher returns 0 once the start succeeds and does not observe the child's
                // exit status.
                System.Threading.Thread.Sleep(1000);
                return 0;
            }
            catch (System.ComponentModel.Win32Exception)
            {
                // Start failures, such as rejected credentials or a missing file, propagate out of
                // Main instead of becoming an exit code.
                throw;
            }
        }
    }
}
