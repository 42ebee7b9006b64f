// Declared in no part: written from its callers (LanguageModel, CountryModel, RollingRoadSelectModel, part 057;
// DetectUsbViewModel, part 100), which wrap file work in "using (new ImpersonationModel(credentials))". It logs the
// given account on (Win32 LogonUser) and impersonates it until disposed.
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Principal;
using Fenmerex.WP.Common.Services.Contracts.UserImpersonation;

namespace Fenmerex.WP.Common.Services.Libraries.UserImpersonation
{
    /// <summary>
    /// Dispose undoes the impersonation before it closes the logon token handle, and it resets each
    /// field so that a second call does nothing. Everything done between construction and Dispose
    /// runs as the logged-on account.
    /// </summary>
    public sealed class ImpersonationModel : IDisposable
    {
        private const int Logon32LogonInteractive = 2;
        private const int Logon32ProviderDefault = 0;

        private IntPtr token = IntPtr.Zero;
        private WindowsImpersonationContext context;

        public ImpersonationModel(ICredentials credentials)
        {
            // SetLastError on the import keeps the Win32 error code readable here. When logon
            // fails, the constructor throws before any impersonation starts.
            if (!LogonUser(credentials.UserName, credentials.DomainName, credentials.Password,
                    Logon32LogonInteractive, Logon32ProviderDefault, out token))
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }

            // The impersonation applies to the calling thread, so Dispose should run on that same
            // thread.
            context = WindowsIdentity.Impersonate(token);
        }

        public void Dispose()
        {
            if (context != null)
            {
                context.Undo();
                context.Dispose();
                context = null;
            }

            // The token is closed only after Undo, because the impersonation context was built
            // from it.
            if (token != IntPtr.Zero)
            {
                CloseHandle(token);
                token = IntPtr.Zero;
            }
        }

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool LogonUser(string userName, string domain, string password, int logonType, int logonProvider, out IntPtr token);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);
    }
}
