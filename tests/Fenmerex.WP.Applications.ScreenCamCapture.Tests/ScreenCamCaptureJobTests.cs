/*
 * Covers the ScreenCamCapture jobs: the save-directory setting, camera pictures and video, and
 * screenshots. Settings go through the program's ScreenCamSettingsDataProvider over SqlStandIn,
 * rooted in a per-test temp directory. The camera, video writer and encoder are Double objects
 * whose calls are counted or recorded. Each test gets a fresh directory path in SetUp, and
 * TearDown removes it if it exists.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.BL.Models;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.BL.Models.Camera;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.PL.Services;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.PL.ViewModels.Windows;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Drawing;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Interfaces.Camera;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Interfaces.Images;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Interfaces.Video;
using Fenmerex.WP.Tests.Shared;
using NUnit.Framework;
using Double = Fenmerex.WP.Tests.Shared.Double;

namespace Fenmerex.WP.Applications.ScreenCamCapture.Tests
{
    [TestFixture]
    public class ScreenCamCaptureJobTests
    {
        /// <summary>
        /// Per-test path that always ends with a separator, so file names are appended directly.
        /// </summary>
        private string dir;
        /// <summary>
        /// The SqlStandIn behind the most recent Settings() call; each call replaces it.
        /// </summary>
        private SqlStandIn store;

        /// <summary>The settings model on the stored save directory, one the test made.</summary>
        private ScreenCamSettingsModel Settings()
        {
            return new ScreenCamSettingsModel(SettingsOnSql(dir, out store));
        }

        /// <summary>The program's own ScreenCamSettingsDataProvider, SQL Server under it holding the save directory last stored (at first the given one).</summary>
        internal static ScreenCamSettingsDataProvider SettingsOnSql(string stored, out SqlStandIn sql)
        {
            var provider = SqlStandIn.Of<ScreenCamSettingsDataProvider>(out sql);
            var db = sql;
            // Worked out on each select: the @SaveDirectory of the last recorded update, or
            // `stored` when none was made. After an update to dir + "Media\", the next read
            // returns that.
            sql.Tables["usp_ScreenCamSaveDirectory_Select"] = a => SqlStandIn.Table(new[] { "SaveDirectory" },
                new[] { db.Call("usp_ScreenCamSaveDirectory_Update")?["@SaveDirectory"] ?? stored });
            return provider;
        }

        [SetUp]
        public void MakeDirectory() { dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar; }

        [TearDown]
        public void RemoveDirectory() { if (Directory.Exists(dir)) Directory.Delete(dir, true); }

        [Test]
        public void SaveDirectory_IsCreatedAndAChangeIsStored()
        {
            var settings = Settings();
            // Building the settings model created the stored directory.
            Assert.That(Directory.Exists(dir), Is.True);

            settings.CurrentDirectory = dir + "Media" + Path.DirectorySeparatorChar;

            // Setting CurrentDirectory issues the update with the new path, and reading it back
            // goes through the select above.
            Assert.That(store.Call("usp_ScreenCamSaveDirectory_Update")["@SaveDirectory"], Is.EqualTo(dir + "Media" + Path.DirectorySeparatorChar));
            Assert.That(settings.CurrentDirectory, Is.EqualTo(dir + "Media" + Path.DirectorySeparatorChar));
        }

        [Test]
        public async Task CameraPictureAndVideo_FramesGoFromTheCameraToTheFile()
        {
            var camera = Double.Of<ICameraCaptureService>(out var cam);
            cam.Returns["Capture"] = a => new DrawingImage(new Bitmap(4, 4));
            var writer = Double.Of<IVideoFileWriter>(out var file);
            var frames = 0;
            // Interlocked keeps the count right if frames are written from another thread.
            file.Returns["WriteFrame"] = a => Interlocked.Increment(ref frames);
            var encoder = Double.Of<IVideoWriterItem>(out var item, ("Extension", ".avi"));
            item.Returns["GetVideoFileWriter"] = a => writer;
            var encoders = Double.Of<IVideoWriterProvider>(out var provider);
            provider.Returns["ParseCli"] = a => encoder;
            // Every Caliburn IoC lookup returns the encoder provider.
            Caliburn.Micro.IoC.GetInstance = (type, key) => encoders;

            var capture = new ScreenCamCaptureModel(new ScreenCamCaptureDataProvider(), Settings());
            var screen = new CameraScreenModel(new CameraScreenDataProvider());
            var webcam = new CameraScreenItem("Webcam", () => camera);
            screen.InitiateCameraScreen(webcam);

            screen.TakePicture(GraphicsBitmapLoader.Instance).Save(dir + "Image.jpg", ImageFormatEnum.Jpeg);
            Assert.That(new FileInfo(dir + "Image.jpg").Length, Is.GreaterThan(0));

            // Inconclusive rather than failed when the drive has 3 GiB or less free (3L << 30
            // bytes).
            Assume.That(new DriveInfo(Path.GetPathRoot(dir)).AvailableFreeSpace, Is.GreaterThan(3L << 30));
            Assert.That(capture.ValidateFreeStorage(), Is.EqualTo(ValidationResult.Ok));
            // On success SetupRecording gives the video path, checked after recording.
            Assert.That(capture.SetupRecording(webcam.CaptureService, out var video), Is.True);
            screen.StartRecording(capture.Settings.RecordingSettings);
            // Recording runs for 200 ms so more than one frame reaches the writer.
            Thread.Sleep(200);
            await screen.StopRecording();
            screen.Close();

            // The name is built in the save directory from "Video_" and the encoder's ".avi"
            // extension.
            Assert.That(video, Does.StartWith(dir + "Video_").And.EndWith(".avi"));
            Assert.That(frames, Is.GreaterThan(1));
            // A non-null Call means Dispose was called; closing also clears the item's capture
            // service.
            Assert.That(file.Call("Dispose"), Is.Not.Null);
            Assert.That(cam.Call("Dispose"), Is.Not.Null);
            Assert.That(webcam.CaptureService, Is.Null);
        }

        [Test, Category("WindowsOnly")]
        public void Screenshot_IsSavedInTheSaveDirectory()
        {
            var model = new ScreenCamCaptureModel(new ScreenCamCaptureDataProvider(), Settings());
            var page = new ScreenCamCaptureViewModel(model, new CameraScreenViewService());

            page.CaptureImage();

            // Exactly one screenshot with the Image_ prefix in the save directory.
            Assert.That(Directory.GetFiles(dir, "Image_*.jpg"), Has.Length.EqualTo(1));
        }
    }
}
