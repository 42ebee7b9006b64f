// Stand-in for the Windows API Code Pack's CommonOpenFileDialog, the members ScreenCamSettingsViewModel (191) uses:
// a folder picker, shown with Windows Forms' FolderBrowserDialog.
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        None,
        Ok,
        Cancel
    }

    public class CommonOpenFileDialog
    {
        public bool IsFolderPicker { get; set; }
        public string DefaultDirectory { get; set; }
        public string InitialDirectory { get; set; }
        public string FileName { get; private set; }

        public CommonFileDialogResult ShowDialog()
        {
            using (var dialog = new FolderBrowserDialog { SelectedPath = InitialDirectory ?? DefaultDirectory })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return CommonFileDialogResult.Cancel;
                FileName = dialog.SelectedPath;
                return CommonFileDialogResult.Ok;
            }
        }
    }
}
