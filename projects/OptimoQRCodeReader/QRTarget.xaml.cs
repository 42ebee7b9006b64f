using System.Windows;
using System.Windows.Controls;
using OptimoQRCodeReader;
using OptimoQRCodeReader.Services;
using WebEye.Controls.Wpf;

using System.ComponentModel;

namespace OptimoQRCodeReader
{
    /// <summary>
    /// QR Target Control.
    /// </summary>
    public partial class QRTarget
    {
        public QRTarget()
        {
            // Skipping InitializeComponent in the designer leaves the named elements null there.
            if (DesignerProperties.GetIsInDesignMode(this))
                // in visual studio designer mode - avoid running the below...
                return;
            InitializeComponent();
        }
    }
}
