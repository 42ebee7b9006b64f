// Stand-in for the CredentialManager of Meziantou.Framework.Win32.CredentialManager (see the project file): generic
// Windows credentials read and written through advapi32, the prompt through credui.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Meziantou.Framework.Win32
{
    /// <summary>
    /// This stub offers only Session and LocalMachine; the library's enum also has Enterprise.
    /// </summary>
    public enum CredentialPersistence
    {
        Session = 1,
        LocalMachine = 2,
    }

    /// <summary>
    /// This stub lacks the library's Unselected option, so a caller can only pre-check the save box
    /// or hide it.
    /// </summary>
    public enum CredentialSaveOption
    {
        Selected,
        Hidden,
    }

    public class CredentialResult
    {
        internal CredentialResult(string userName, string password)
        {
            UserName = userName;
            Password = password;
        }

        public string UserName { get; }

        public string Password { get; }
    }

    /// <summary>A stored credential; the members Diagnostics reads are those of a prompt's result.</summary>
    public sealed class Credential : CredentialResult
    {
        internal Credential(string userName, string password) : base(userName, password)
        {
        }
    }

    public static class CredentialManager
    {
        private const int GenericType = 1;

        /// <summary>The generic credential stored under the name, or null when there is none.</summary>
        public static Credential ReadCredential(string applicationName)
        {
            if (!CredRead(applicationName, GenericType, 0, out IntPtr pointer))
            {
                return null;
            }

            try
            {
                var credential = (NativeCredential)Marshal.PtrToStructure(pointer, typeof(NativeCredential));
                string password = credential.CredentialBlob == IntPtr.Zero ? null : Marshal.PtrToStringUni(credential.CredentialBlob, credential.CredentialBlobSize / 2);
                return new Credential(credential.UserName, password);
            }
            finally
            {
                CredFree(pointer);
            }
        }

        public static void WriteCredential(string applicationName, string userName, string secret, CredentialPersistence persistence)
        {
            // The library rejects secrets longer than 2560 bytes with ArgumentOutOfRangeException;
            // this stub passes a secret of any length straight to CredWrite.
            IntPtr blob = Marshal.StringToCoTaskMemUni(secret);
            try
            {
                var credential = new NativeCredential
                {
                    Type = GenericType,
                    TargetName = applicationName,
                    UserName = userName,
                    CredentialBlob = blob,
                    CredentialBlobSize = secret.Length * 2,
                    Persist = (int)persistence,
                };
                if (!CredWrite(ref credential, 0))
                {
                    throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
                }
            }
            finally
            {
                Marshal.FreeCoTaskMem(blob);
            }
        }

        /// <summary>Asks the user for a name and password; null when the user cancels.</summary>
        public static CredentialResult PromptForCredentials(IntPtr owner, string messageText, string captionText, string userName, CredentialSaveOption saveCredential)
        {
            var info = new CredUiInfo { Size = Marshal.SizeOf(typeof(CredUiInfo)), Parent = owner, MessageText = messageText, CaptionText = captionText };
            var user = new StringBuilder(userName ?? string.Empty, 514);
            var password = new StringBuilder(256);
            bool save = saveCredential == CredentialSaveOption.Selected;
            // generic credentials, always show the dialog; "do not persist" hides the save box
            int flags = 0x40000 | 0x80 | (saveCredential == CredentialSaveOption.Hidden ? 0x2 : 0x40);
            int result = CredUIPromptForCredentials(ref info, captionText, IntPtr.Zero, 0, user, user.Capacity, password, password.Capacity, ref save, flags);
            return result == 0 ? new CredentialResult(user.ToString(), password.ToString()) : null;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct NativeCredential
        {
            public int Flags;
            public int Type;
            public string TargetName;
            public string Comment;
            public System.Runtime.InteropServices.ComTypes.FILETIME LastWritten;
            public int CredentialBlobSize;
            public IntPtr CredentialBlob;
            public int Persist;
            public int AttributeCount;
            public IntPtr Attributes;
            public string TargetAlias;
            public string UserName;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct CredUiInfo
        {
            public int Size;
            public IntPtr Parent;
            public string MessageText;
            public string CaptionText;
            public IntPtr Banner;
        }

        [DllImport("advapi32.dll", EntryPoint = "CredReadW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool CredRead(string target, int type, int flags, out IntPtr credential);

        [DllImport("advapi32.dll", EntryPoint = "CredWriteW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool CredWrite(ref NativeCredential credential, int flags);

        [DllImport("advapi32.dll")]
        private static extern void CredFree(IntPtr buffer);

        [DllImport("credui.dll", EntryPoint = "CredUIPromptForCredentialsW", CharSet = CharSet.Unicode)]
        private static extern int CredUIPromptForCredentials(ref CredUiInfo info, string targetName, IntPtr reserved, int authError,
            StringBuilder userName, int userNameMaxChars, StringBuilder password, int passwordMaxChars, ref bool save, int flags);
    }
}
