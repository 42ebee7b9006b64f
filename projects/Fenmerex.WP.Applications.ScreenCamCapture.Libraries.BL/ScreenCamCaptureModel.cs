/*
 * Turns the shared settings into a ready video writer, grabs the primary screen as a bitmap, and
 * checks free disk space on the save drive. SetupRecording stores a camera-backed image provider
 * and the new writer in Settings.RecordingSettings, and a camera screen's StartRecording then
 * reads both. Camera items are fetched from the data provider on every read. RecordingSettings
 * starts with 20 frames per second and quality 70.
 */
using Caliburn.Micro;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Interfaces.Camera;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Interfaces.Images;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Interfaces.Video;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Video;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using DA_DataModels = Fenmerex.WP.Applications.ScreenCamCapture.Libraries.DA.Interfaces.DataModels;
using DataProviders = Fenmerex.WP.Applications.ScreenCamCapture.Libraries.DA.DataProviders;

namespace Fenmerex.WP.Applications.ScreenCamCapture.Libraries.BL.Models
{
    public class ScreenCamCaptureModel : PropertyChangedBase, IScreenCamCaptureModel
    {
        #region Fields

        /// <summary>
        /// 2147483648 and 3221225472 bytes are 2 and 3 GiB. Both fit in uint and are widened to
        /// long when compared with AvailableFreeSpace.
        /// </summary>
        private const uint TWO_GIGABYTES = 2147483648;
        private const uint THREE_GIGABYTES = 3221225472;

        private readonly IScreenCamCaptureDataProvider _screenCamCaptureDataProvider;

        #endregion

        #region Constructors

        public ScreenCamCaptureModel(
            IScreenCamCaptureDataProvider screenCamCaptureDataProvider,
            IScreenCamSettingsModel settings)
        {
            _screenCamCaptureDataProvider = screenCamCaptureDataProvider;

            this.Settings = settings;
        }

        #endregion


        #region Properties

        public IEnumerable<DA_DataModels::ICameraScreenItem> CameraScreenItems
        {
            get => _screenCamCaptureDataProvider.CameraScreenItems;
        }

        public IScreenCamSettingsModel Settings { get; private set; }

        #endregion


        /// <summary>
        /// Returns true or throws an InvalidOperationException that wraps the cause. fileName is
        /// assigned in finally, so the out parameter is set on every path.
        /// </summary>
        public bool SetupRecording(ICameraCaptureService captureService, out string fileName)
        {
            bool success = false;
            string videoFilePath = string.Empty;

            try
            {
                // Setup recording specifics.

                this.Settings.RecordingSettings.IImageProvider = new DataProviders.CameraImageProvider(captureService);

                // Resolves the writer provider from Caliburn.Micro's IoC container. The image
                // provider stored just above is read back into the writer parameters below.
                IVideoWriterProvider videoWriterProvider = Caliburn.Micro.IoC.Get<IVideoWriterProvider>();
                // The item picked by the "mf" key supplies both the file extension and the writer
                // factory.
                DA_DataModels::IVideoWriterItem videoWriterItem = videoWriterProvider.ParseCli("mf");
                
                var currentTime = DateTime.Now;
                // The name is a timestamp to the second, so two setups within the same second
                // produce the same path.
                string filenameNoExt = "Video_" + currentTime.ToString("yyyyMMdd_HHmmss");
                videoFilePath = Path.Combine(this.Settings.CurrentDirectory, filenameNoExt + videoWriterItem.Extension);

                // A null audio provider leaves out audio. Frame rate and quality come from the
                // current recording settings.
                VideoWriterParameters writerParams = new VideoWriterParameters()
                {
                    FileName = videoFilePath,
                    FrameRate = this.Settings.RecordingSettings.FrameRate,
                    VideoQuality = this.Settings.RecordingSettings.VideoQuality,
                    ImageProvider = this.Settings.RecordingSettings.IImageProvider,
                    AudioQuality = 80,
                    AudioProvider = null
                };

                // The writer is kept in settings so that StartRecording can hand it to the
                // recorder.
                this.Settings.RecordingSettings.VideoWriter = videoWriterItem.GetVideoFileWriter(writerParams);

                success = true;
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("Failed to setup recording.", ex);
            }
            finally
            {
                fileName = videoFilePath;
            }


            return success;
        }




        public IBitmapImage TakeScreenShot()
        {
            // Size comes from WPF's primary screen values in device-independent units, scaled by
            // the desktop DPI to whole pixels.
            float scaleX, scaleY;
            // A Graphics for the desktop handle reports the system DPI, and 96 is the baseline for
            // WPF units.
            using (Graphics desktop = Graphics.FromHwnd(IntPtr.Zero))
            {
                scaleX = desktop.DpiX / 96f;
                scaleY = desktop.DpiY / 96f;
            }
            // Example: 1920 by 1080 units at 144 DPI give a scale of 1.5 and a bitmap of 2880 by
            // 1620.
            Bitmap screenshot = new Bitmap((int)Math.Round(SystemParameters.PrimaryScreenWidth * scaleX),
                               (int)Math.Round(SystemParameters.PrimaryScreenHeight * scaleY),
                               PixelFormat.Format32bppArgb);

            Graphics screenGraph = Graphics.FromImage(screenshot);
            // Copies from the screen's top-left corner into the bitmap's top-left corner, covering
            // the whole bitmap size.
            screenGraph.CopyFromScreen(0, 0, 0, 0, screenshot.Size, CopyPixelOperation.SourceCopy);

            return new Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.DrawingImage(screenshot);
        }


        public ValidationResult ValidateFreeStorage()
        {
            // Uses the first character as the drive letter, so CurrentDirectory must begin with
            // one; "C:\..." gives "C".
            string drive = Settings.CurrentDirectory.Substring(0, 1);

            // Not ideal to expect a directory, will do for now.
            DriveInfo driveInfoForCurrentDrive = new DriveInfo(drive);

            // A drive that isn't ready fails outright. Example: 2.5 GiB free is below three but
            // not below two, so the result is Warn; 3 GiB or more passes.
            if (driveInfoForCurrentDrive.IsReady)
            {
                // Free Storage less than 2GB, fail
                if (driveInfoForCurrentDrive.AvailableFreeSpace < TWO_GIGABYTES)
                    return ValidationResult.Fail;

                // Free Storage less than 3GB, warn
                if (driveInfoForCurrentDrive.AvailableFreeSpace < THREE_GIGABYTES)
                    return ValidationResult.Warn;
            }
            else
            {
                return ValidationResult.Fail;
            }

            return ValidationResult.Pass;
        }

    }

    public class RecordingSettings : IRecordingSettings
    {
        /// <summary>
        /// These defaults hold until changed. IImageProvider and VideoWriter stay null until
        /// SetupRecording fills them.
        /// </summary>
        public int FrameRate { get; set; } = 20;
        public IImageProvider IImageProvider { get; set; }

        public int VideoQuality { get; set; } = 70;
        public IVideoFileWriter VideoWriter { get; set; }
    }
}
