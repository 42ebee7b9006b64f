using System.Windows.Forms;

namespace Fenmerex.WP.Common.Services.Libraries.InterfaceFirmwareUpgrader
{
    /// <summary>
    /// The progress window C8051FirmwareUpgrader shows while it streams the image: one step for
    /// the start request, one for the parsed file, one per 256-byte block (252) and one at the end.
    /// </summary>
    public class C8051ProgressForm : Form
    {
        private const int Steps = 255;

        private readonly ProgressBar progressBar = new ProgressBar();

        public C8051ProgressForm()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ControlBox = false;
            ClientSize = new System.Drawing.Size(320, 40);
            progressBar.Dock = DockStyle.Fill;
            progressBar.Minimum = 0;
            progressBar.Maximum = Steps;
            progressBar.Step = 1;
            Controls.Add(progressBar);
        }

        public void PerformStep() => progressBar.PerformStep();

        public int Value() => progressBar.Value;
    }
}
