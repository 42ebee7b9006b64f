using System.ComponentModel;
using System.Drawing;
using NUnit.Framework;
using ZXing;
using ZXing.Common;

namespace OptimoQRCodeReader.Tests
{
    /// <summary>A QR code drawn in a frame is found by QRScanner's grid scan (crop and decode); its WPF-based ZXing
    /// reader does not load under Mono, so the test runs on Windows only.</summary>
    [TestFixture]
    public class QRScannerTest
    {
        [Test, Platform(Exclude = "Mono")]
        public void GridScanFindsTheQrCodeDrawnInTheFrame()
        {
            using (Bitmap frame = DrawFrame())
            {
                var worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
                StringAssert.EndsWith("SN-0123456789", new QRScanner().ScanForQRCode(worker, frame, 0, 1));
            }
        }

        private static Bitmap DrawFrame()
        {
            var writer = new BarcodeWriter { Format = BarcodeFormat.QR_CODE, Options = new EncodingOptions { Width = 120, Height = 120, Margin = 2 } };
            var frame = new Bitmap(400, 300);
            using (Bitmap code = writer.Write("SN-0123456789"))
            {
                using (var g = Graphics.FromImage(frame))
                {
                    g.Clear(Color.White);
                    g.DrawImage(code, 140, 90, code.Width, code.Height);
                }
                return frame;
            }
        }
    }
}
