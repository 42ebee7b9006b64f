using System;
using System.Diagnostics;
using System.Threading;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Interfaces.Video;

namespace Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.Video
{
    /// <summary>What a video file writer is made with (ScreenCamCaptureModel.SetupRecording).</summary>
    public class VideoWriterParameters
    {
        public string FileName { get; set; }
        public int FrameRate { get; set; }
        public int VideoQuality { get; set; }
        public IImageProvider ImageProvider { get; set; }
        public int AudioQuality { get; set; }
        public object AudioProvider { get; set; }
    }

    /// <summary>
    /// Records on a thread of its own: takes a frame from the image provider at the frame rate and writes it, until
    /// disposed, which closes the writer. The callers give no audio source.
    /// </summary>
    public class RecorderService : IRecorderService
    {
        private readonly IVideoFileWriter videoWriter;
        private readonly IImageProvider imageProvider;
        private readonly int frameRate;
        private readonly ManualResetEvent stop = new ManualResetEvent(false);
        private Thread thread;

        public RecorderService(IVideoFileWriter videoWriter, IImageProvider imageProvider, int frameRate, object audioProvider)
        {
            this.videoWriter = videoWriter;
            this.imageProvider = imageProvider;
            this.frameRate = frameRate;
        }

        public void Start()
        {
            thread = new Thread(Record) { IsBackground = true, Name = "RecorderService" };
            thread.Start();
        }

        private void Record()
        {
            var clock = Stopwatch.StartNew();
            long frames = 0;
            do
            {
                using (var frame = imageProvider.Capture())
                {
                    if (frame != null)
                        videoWriter.WriteFrame(frame);
                }

                frames++;
            }
            while (!stop.WaitOne(TimeSpan.FromTicks(Math.Max(0, frames * TimeSpan.TicksPerSecond / frameRate - clock.Elapsed.Ticks))));
        }

        public void Dispose()
        {
            stop.Set();
            thread?.Join();
            videoWriter.Dispose();
            imageProvider.Dispose();
        }
    }
}
