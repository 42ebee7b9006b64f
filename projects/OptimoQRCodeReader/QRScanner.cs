using System;
using System.Configuration;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using ZXing;
using ZXing.Common;
using ZXing.Presentation;
using Fenmerex.WP.Resources;
using OptimoQRCodeReader.Services;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Linq;
using OptimoQRCodeReader;
using WebEye.Controls.Wpf;
using Fenmerex.WP.Themes;
using System.Collections.Generic;

namespace OptimoQRCodeReader
{
    public class QRScanner
    {
        private readonly ZXing.Presentation.BarcodeReader _reader;
        private bool _qrdebug = false;
        private DecodingOptions _decodingOptions;
        private bool _qrCodeFound = false;
        /// <summary>
        /// class constructor - set up debug, decoding options, and reader configuration.
        /// </summary>
        public QRScanner()
        {
            bool.TryParse(ConfigurationManager.AppSettings["qrdebug"], out _qrdebug);
            //QR reader config
            _decodingOptions = new DecodingOptions { TryHarder = true };
            _reader = new ZXing.Presentation.BarcodeReader
            {
                AutoRotate = true,
                Options = _decodingOptions
            };
        }
        /// <summary>
        /// Is QR debugging switched on ? is a debugging config option
        /// </summary>
        public bool QRDebug { get { return _qrdebug; } }

        /// <summary>
        /// Scan the image for a QR code by cropping it into grid cells and decoding each cell.
        /// </summary>
        public string ScanForQRCode(BackgroundWorker sendingWorker, Bitmap image, double guideY, int iScan)
        {

            // Holds only the last cell's outcome; after a success no further cell runs, so the
            // success text is what is returned.
            string displayResult = String.Empty;
            int iCropScans = 0;
            // Reset per call because the grid loop stops as soon as this flag is set.
            _qrCodeFound = false;

            // source image dimensions
            int imageWidth = image.Width;
            int imageHeight = image.Height;
            Trace.WriteLine("SourceImage dimensions= width:" + image.Width + " height:" + image.Height);

            // scan the image crops with the decoding action
            ScanImageCrops(sendingWorker, imageWidth, imageHeight, image, iScan,
                (croppedImageGridCell, cropCoords) =>
                {
                    ZXing.Result result = null;
                    // Reset on every cell, so the sample number in the log is always 1.
                    int i = 1;
                    try
                    {
                        if (_qrdebug)
                        {
                            //NOTE: if QR debug on, save each image to disk
                            var displayImageWithCrop = Environment.CurrentDirectory + "\\Images\\Processed\\Crops\\crop-" + cropCoords + ".bmp";
                            croppedImageGridCell.Save(displayImageWithCrop);
                        }
                        #region ZXing-lite decoding
                        var source = new BitmapLuminanceSource(croppedImageGridCell);
                        var bitmap = new BinaryBitmap(new HybridBinarizer(source));
                        result = new MultiFormatReader().decode(bitmap);
                        #endregion
                        var resultMsg = string.Format("Scan #{0} for QR code, image sample #{1}", iScan, i++);
                        if (result != null)
                        {
                            // SUCCESS
                            Trace.WriteLine(resultMsg + " successful!");
                            // The caller detects success by this translated prefix, so WPQrCode
                            // and WPNoQRCode must not share a common start.
                            displayResult = Utils.Translate("WPQrCode") + result.Text;
                            _qrCodeFound = true;
                        }
                        else
                        {
                            // FAILURE
                            Trace.WriteLine(resultMsg + " failed!");
                            displayResult = Utils.Translate("WPNoQRCode");
                            _qrCodeFound = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed decode leaves displayResult and _qrCodeFound as the previous
                        // cell set them, so the scan goes on with the next cell.
                        Trace.WriteLine("ERROR: [scan failed to complete] " + ex.Message);
                    }
                    finally
                    {
                        // Each cell bitmap is cloned per crop and must be released here, or GDI
                        // memory grows with every cell of every scan.
                        croppedImageGridCell.Dispose();
                    }

                    //increment the crops done and call the progress handler
                    var iCropProgress = ++iCropScans;
                    // Wraps the cell count into 0..99 for the progress bar, so with many cells the
                    // bar restarts at zero after 99 (the 100th cell shows 0).
                    if (iCropProgress >= 100) iCropProgress %= 100;
                    // A found code always reports 100 so the bar ends full, whatever the cell
                    // count.
                    var iProgress = (_qrCodeFound) ? 100 : iCropProgress;
                    sendingWorker.ReportProgress(iProgress);
                });

            return displayResult;
        }
        /// <summary>
        /// Work through a cartesian grid, cropping regions according to cells and scan each cell.
        /// This includes a cancellation check each for loop.
        /// </summary>
        /// <param name="sendingWorker">background worker for calling action</param>
        /// <param name="imageWidth">source image width in pixels</param>
        /// <param name="imageHeight">source image height in pixels</param>
        /// <param name="sourceImage">the source image to crop</param>
        /// <param name="iScan">scan attempt number</param>
        /// <param name="scanCroppedImageCellAction">action to scan each cropped grid cell</param>
        private void ScanImageCrops(BackgroundWorker sendingWorker, int imageWidth, int imageHeight, Bitmap sourceImage, int iScan,
            Action<Bitmap, string> scanCroppedImageCellAction
            )
        {
            //1. Setup vars
            var imageCropper = new ImageCrop();

            DoImageGridLoop(sendingWorker, imageWidth, imageHeight,
                (cropRect, cropSquareSize, cropRef) =>
                {
                    var cropFname = "Scan-" + iScan + "-rect-" + cropRect.ToString();
                    scanCroppedImageCellAction(imageCropper.DoRectangleCrop(sourceImage, cropRect, iScan, cropRef), cropFname);
                }
            );

        }
        /// <summary>
        /// iterate a cartesian grid, cropping regions according to cells and running a lamda against each cell.
        /// This includes a cancellation check each for loop. The grid is based on cell counts looped.
        /// </summary>
        /// <param name="sendingWorker">background worker for calling action</param>
        /// <param name="imageWidth">source image width in pixels</param>
        /// <param name="imageHeight">source image height in pixels</param>
        /// <param name="cropImageGridCellAction">aciton to run against each cropped grid cell</param>
        private void DoImageGridLoop(BackgroundWorker sendingWorker, int imageWidth, int imageHeight, Action<Rectangle, int, string> cropImageGridCellAction)
        {//start image crop grid

            string cropRef = "grid";
            int cropTop = 0, cropBottom = 0, cropLeft = 0, width = 0, height = 0, cropTopNextSquare = 0;
            int shiftAdjust = 0;
            // These three settings are parsed without a fallback; a missing or non-numeric value
            // throws here on the worker thread.
            int searchDepth = int.Parse(ConfigurationManager.AppSettings["QRCodeSearchDepth"]);
            int cropSquareSizeDivisor = int.Parse(ConfigurationManager.AppSettings["QRScanStartSquareSizeDivisor"]);
            int cropSquareSizeIncrement = int.Parse(ConfigurationManager.AppSettings["QRScanSquareSizeIncrement"]);

            Trace.WriteLine(">>> Starting QR Scan Run...");
            Trace.WriteLine("Scan Config:");
            Trace.WriteLine("searchDepth=" + searchDepth);
            Trace.WriteLine("QRScanStartSquareSizeDivisor=" + cropSquareSizeDivisor);
            Trace.WriteLine("QRScanSquareSizeIncrement=" + cropSquareSizeIncrement);

            //determine grid size from config
            int cellDim = imageWidth / cropSquareSizeDivisor;

            //calculate and visualise the squares to crop - application provided scanning target
            for (int cropSquareSize = cellDim; cropSquareSize <= imageWidth - (cropSquareSizeIncrement * 2); cropSquareSize += cropSquareSizeIncrement)
            {//start squares loop 

                Trace.WriteLine(">>>>> Starting scan sub-loop for cropSquareSize=" + cropSquareSize);
                // cancel scan check - squares
                if (sendingWorker.CancellationPending)
                {
                    Trace.WriteLine(">>>> Scan cancelled - DoImageGridLoop EXITING FROM CROPSQUARESIZE LOOP...");
                    return;
                }

                // row iteration count default
                int iRows = (imageWidth / cropSquareSize) * searchDepth;

                // row iteration loop
                for (uint row = 1; row <= 5; row++)
                {
                    // cancel scan check - row loop
                    if (sendingWorker.CancellationPending)
                    {
                        Trace.WriteLine(">>>> Scan cancelled - DoImageGridLoop EXITING FROM ROW LOOP...");
                        return;
                    }
                    // adjust row origin and iteration counts
                    if (row == 3)
                    {
                        shiftAdjust = 0;
                    }
                    else
                    {
                        switch (row)
                        {
                            case 1:
                                // shiftAdjust is set from the row alone, so each square size
                                // starts from the same row offsets.
                                shiftAdjust = -(cropSquareSize / searchDepth) * 2;
                                break;
                            case 2:
                                shiftAdjust = -(cropSquareSize / searchDepth);
                                break;
                            case 4:
                                shiftAdjust = (cropSquareSize / searchDepth);
                                break;
                            case 5:
                                shiftAdjust = (cropSquareSize / searchDepth) * 2;
                                break;
                        }
                    }

                    // column iteration loop
                    for (int col = 0; col < iRows; col++)
                    {
                        // cancel scan check - column loop

                        if (sendingWorker.CancellationPending)
                        {
                            //log
                            Trace.WriteLine(">>>> Scan cancelled - DoImageGridLoop EXITING FROM COLUMN LOOP...");
                            return;
                        }
                        // quit scanning if it has the code...
                        if (_qrCodeFound)
                        {
                            return;
                        }

                        // row details...
                        cropRef = "grid sq-" + cropSquareSize + " row-" + row + " col-" + col;

                        // square coordinates in source image
                        cropBottom = (imageHeight / 2) + (cropSquareSize / 2) + shiftAdjust;
                        cropLeft = col * (cropSquareSize / searchDepth);

                        //calculated crop coords for source
                        cropTopNextSquare = cropLeft + cropSquareSize;
                        cropTop = cropBottom - cropSquareSize;
                        width = cropTopNextSquare - cropLeft;
                        height = cropBottom - cropTop;

                        // create the crop rectangle based on above.
                        var cropRect = new System.Drawing.Rectangle(cropLeft, cropTop, width, height);

                        Trace.WriteLine("Init " + width + "px crop at col #" + col + " at left coord=" + cropLeft +
                            " for " + imageWidth + "w x " + imageHeight + "h px wide image.");
                        Trace.WriteLine("Crop rect dimensions = left:" + cropRect.X + " top:" + cropRect.Y + " width:" + cropRect.Width + " height:" + cropRect.Height);
                        // CROP LOOP
                        // check geometry bounds are okay before crop.
                        bool pointsOk = (cropLeft >= 0) && (cropTop >= 0)
                          && (cropLeft + width < imageWidth) && (cropTop + height < imageHeight);
                        if (pointsOk)
                        {
                            Trace.WriteLine("Do crop action...");
                            // Do the crop action
                            cropImageGridCellAction(cropRect, cropSquareSize, cropRef);
                        }
                        else
                        {
                            Trace.WriteLine("Image grid broke out of bounds... crop action skipped for row.");
                            // Columns only move right, so once one leaves the image the rest of
                            // the row would too; break moves to the next row.
                            break;
                        }

                    }
                }
            }//end squares loop

        }//end image crop grid
        /// <summary>
        /// Given a bitmap, crop according to pre-determined target size.
        /// </summary>
        /// <param name="sourceBitmap"></param>
        /// <returns></returns>
        private Bitmap CropImageToTarget(Bitmap sourceBitmap)
        {
            //Configurable? or hardcoded here...
            var croppedImageTargetRect = new System.Drawing.Rectangle(0, 0, 350, 350);
            var imagePixelFormat = sourceBitmap.PixelFormat;
            var croppedSourceBitmap = sourceBitmap.Clone(croppedImageTargetRect, imagePixelFormat);
            return croppedSourceBitmap;
        }

    }//end cass QRScanner

    public partial class QRTarget : UserControl
    {
        private IList<WebCameraId> _deviceCameraIds;
        private bool _scanningCancelled = false;
        private IList<BackgroundWorker> workers = new List<BackgroundWorker>();
        private int _scanAttempts = 1;
        private System.Windows.Point _guideY;
        private int _maxScanAttempts = 0;
        private MainWindow _mainWindow;
        public MainWindow ParentWindow
        {
            get { return _mainWindow; }
            private set { _mainWindow = value; }
        }

        public void StartCameraFeed(MainWindow parent)
        {
            _mainWindow = parent;
            this.Focus();
            _deviceCameraIds = _mainWindow.GetVideoCaptureDevices().ToList();

            Trace.WriteLine("Device Cameras Count=" + _deviceCameraIds.Count);
            int i = 0;
            foreach (var devCam in _deviceCameraIds)
            {
                Trace.WriteLine("Camera id " + i++ + " name=" + devCam.Name + " path=" + devCam.DevicePath);
            }

            int cameraIndex = int.Parse(System.Configuration.ConfigurationManager.AppSettings["DeviceRearCameraIndex"]);
            var screenSize = new DevicePhysicalScreenSize();
            // A screen height of exactly 1200 forces camera 0, overriding the configured index.
            if (Math.Abs(screenSize.ScreenHeight - 1200) < Double.Epsilon)
            {
                cameraIndex = 0;  // tablet...
            }
            Trace.WriteLine("Starting camera index" + cameraIndex);
            // Throws if the configured index is not below the number of cameras found.
            _mainWindow.StartCapture(_deviceCameraIds[cameraIndex]);
        }


        private void OnCancelClick(Object sender, RoutedEventArgs e)
        {
            CancelAllScans();
        }

        /// <summary>
        /// Only requests cancellation; workers stop at their next cancellation check, so the status
        /// and Scan button change before they actually end.
        /// </summary>
        private void CancelAllScans()
        {
            _scanningCancelled = true;
            Trace.WriteLine(">>>>> CANCELLING SCAN(S)... #" + workers.Count + " workers");
            Status.Foreground = new SolidColorBrush(Colors.Red);
            Status.Content = Utils.Translate("WPCancellationInProgress");
            int i = 0;
            foreach (var bw in workers)
            {
                Trace.WriteLine(">>>>> Cancelling scan worker #" + ++i);
                bw.CancelAsync();
            }
            Scan.IsEnabled = true;
            Status.Content = Utils.Translate("WPScanCancelled");
        }

        public void StartQRScanning()
        {
            StartImageCapture();
        }

        /// <summary>
        /// Respond to the UI scan button action.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnScanClick(Object sender, RoutedEventArgs e)
        {
            StartQRScanning();
        }
        /// <summary>
        /// Starts the scanning process.
        /// </summary>
        private void StartImageCapture()
        {
            _guideY = targetYLine.TranslatePoint(new System.Windows.Point(0, 0), this);

            // Start the scan and cropping for requested number of attempts/delay:
            _scanAttempts = 0;
            _maxScanAttempts = int.Parse(System.Configuration.ConfigurationManager.AppSettings["QRScanAttempts"]);
            ScanForQRCodeAsync(_guideY.Y);
        }

        private void ScanForQRCodeAsync(double guideY)
        {
            // disable the scan button while the process is running
            Scan.IsEnabled = false;
            // display status message to user
            Status.Foreground = new SolidColorBrush(Colors.Green);
            Status.Content = Utils.Translate("WPScanning");

            // Finished workers are dropped first; the cancelled flag is cleared only when no
            // worker is left.
            CleanupCompletedWorkers();

            //define worker to scan for QR code
            var bw = new BackgroundWorker();
            bw.WorkerSupportsCancellation = true;
            bw.WorkerReportsProgress = true;
            bw.DoWork += new DoWorkEventHandler(worker_DoWork);
            bw.ProgressChanged += new ProgressChangedEventHandler(worker_ProgressChanged);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            // The worker is added even when it is never started; the next cleanup removes it
            // because it is not busy.
            workers.Add(bw);

            // record scan work if workers active
            Trace.WriteLine(">>>> Scan worker added, cound now: " + workers.Count);

            // execute the scan for Nx times:
            if (_scanAttempts++ < _maxScanAttempts)
            {
                Trace.WriteLine(">>> Starting worker #" + workers.Count + "QR Scan Cycle # " + _scanAttempts + " >>> ");
                bw.RunWorkerAsync(new ImageCropWorkerArgs { GuideY = guideY, SourceImage = _mainWindow.GetCurrentImage() });
            }
            else
            {
                // display status message to user
                Status.Foreground = new SolidColorBrush(Colors.Red);
                Status.Content = Utils.Translate("WPNoQRCode");
                Scan.IsEnabled = true;
            }
        }        

        private void CleanupCompletedWorkers()
        {
            Trace.WriteLine("CleanupCompletedWorkers()...");// clean up old workers, also in complete and cancel events
            int i = 0;
            foreach (var worker in workers.ToList())
            {
                if (!worker.IsBusy)
                {
                    Trace.WriteLine("Worker #" + ++i + " inactive so removing...");
                    workers.Remove(worker);
                }
            }

            if (workers.Count <= 0)
            {
                _scanningCancelled = false;
            }
        }

        private void worker_DoWork(Object sender, DoWorkEventArgs e)
        {
            var qrScanner = new QRScanner();
            string result = String.Empty;
            //Send to background thread to scan for QR Code
            var worker = sender as BackgroundWorker;
            //scan image
            ImageCropWorkerArgs argsIn = (ImageCropWorkerArgs)e.Argument;
            if (qrScanner.QRDebug)
            {
                // _scanAttempts is read from the worker thread while the UI thread may change it,
                // so the file name can carry the next attempt number.
                var displaySourceImage = Environment.CurrentDirectory + "\\Images\\Processed\\Source\\Scan-" + _scanAttempts + "-sourceImage-PRECROP-" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".bmp";
                argsIn.SourceImage.Save(displaySourceImage);
            }


            // The guide square sits at 195,75 sized 150 on the 540 by 330 canvas; the frame is
            // scaled to those ratios, so a 1080 by 660 frame gives a crop at 390,150 of 300 by
            // 300.
            float scaleX = ((float)argsIn.SourceImage.Width) / 540;
            float scaleY = ((float)argsIn.SourceImage.Height) / 330;

            argsIn.SourceImage = argsIn.SourceImage.Clone(new System.Drawing.Rectangle(
                    (int)(195 * scaleX),
                    (int)(75 * scaleY),
                    (int)(150 * scaleX),
                    (int)(150 * scaleY)),
                    System.Drawing.Imaging.PixelFormat.Undefined);

            if (qrScanner.QRDebug)
            {
                var displaySourceImageCropped = Environment.CurrentDirectory + "\\Images\\Processed\\Source\\Scan-" + _scanAttempts + "-sourceImage-" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".bmp";
                argsIn.SourceImage.Save(displaySourceImageCropped);
            }

            result = qrScanner.ScanForQRCode(worker, argsIn.SourceImage, argsIn.GuideY, _scanAttempts);
            e.Result = result;
            // Set after the scan so a cancelled run is reported as cancelled, even if a result was
            // found just before.
            if (worker.CancellationPending)
            {
                e.Cancel = true;
            }
            else
            {
                Trace.WriteLine("scan cycles = " + _scanAttempts);
            }
        }

        private void worker_ProgressChanged(Object sender, ProgressChangedEventArgs e)
        {
            Progress.Value = e.ProgressPercentage;
        }

        private void worker_RunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
        {
            string result = String.Empty;
            bool repeatScan = false;
            bool stopScan = false;
            if (e.Cancelled) _scanningCancelled = true;
            if (e.Cancelled)
            {
                Status.Foreground = new SolidColorBrush(Colors.Red);
                Status.Content = Utils.Translate("WPScanCancelled");
                CancelAllScans();
                CleanupCompletedWorkers();
            }
            else if (e.Error != null)
            {
                Trace.WriteLine("ERROR: [scan worker failed] " + e.Error.Message);
                Status.Foreground = new SolidColorBrush(Colors.Red);
                Status.Content = Utils.Translate("WPNoQRCode");
                Scan.IsEnabled = true;
            }
            else
            {
                // e.Error is checked first, so reading e.Result here does not throw.
                result = e.Result.ToString();

                int tCatLength = 0;
                Trace.WriteLine(e.Result);
                if (result.StartsWith(Utils.Translate("WPQrCode")))
                {
                    Status.Foreground = new SolidColorBrush(Colors.Green);
                    tCatLength = Utils.Translate("WPQrCode").Length;
                    stopScan = true;
                    repeatScan = false;
                }
                else
                {
                    repeatScan = true;
                }

                // Each failed scan starts the next from this handler, so the attempt chain runs
                // through RunWorkerCompleted on the UI thread.
                if (repeatScan && !_scanningCancelled)
                {
                    Status.Foreground = new SolidColorBrush(Colors.Green);
                    Status.Content = "";

                    // scan for QR repeatedly...
                    if (!_mainWindow.IsClosing)
                    {
                        Trace.WriteLine("Worker chain > auto image capture and new scan");
                        ScanForQRCodeAsync(_guideY.Y);
                    }
                    else
                    {
                        Trace.WriteLine("Main window closing - scanning aborted...");
                    }
                }
                else
                {
                    // success! ...(REAL RESULTS DISPLAY)
                    if (stopScan)
                    {
                        Status.Content = result;
                        // QRCode found.
                        ParentWindow.ReturnQrCode(result, tCatLength);
                        ParentWindow.Close();
                    }
                }

                if (_scanningCancelled)
                {
                    Trace.WriteLine(">>>>> worker chain stopped, cancelling any active scans that may have been missed by manual cancel.");
                    CancelAllScans();
                    CleanupCompletedWorkers();
                    Scan.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Converts a WPF image to GDI+ by round-tripping through an in-memory BMP; the bitmap is
        /// created while the stream is still open.
        /// </summary>
        private Bitmap BitmapFromSource(BitmapSource bitmapsource)
        {
            Bitmap bitmap;
            using (MemoryStream outStream = new MemoryStream())
            {
                BitmapEncoder enc = new BmpBitmapEncoder();
                enc.Frames.Add(BitmapFrame.Create(bitmapsource));
                enc.Save(outStream);
                bitmap = new Bitmap(outStream);
            }
            return bitmap;
        }
    }
}
