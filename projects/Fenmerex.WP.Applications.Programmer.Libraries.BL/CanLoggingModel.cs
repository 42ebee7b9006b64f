/*
 * Captures CAN bus traffic from a logging provider into a temporary text log and packages it as a
 * zip archive. RequestCanLoggingData starts the provider and prepares an empty temp log.
 * GenerateContext is then called repeatedly to pull raw data, parse it with CanLoggingParser and
 * buffer the messages, which Flush appends to the temp log. CloseInterfaceComms disposes the
 * provider and flushes the rest, after which SaveLogFile merges metadata and the temp log into a
 * named file, zips the temp folder and deletes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.IO.Compression;


namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public class CanLoggingModel : DisposableObject, ICanLoggingModel
    {
        public bool CommsState { get; set; }

        /// <summary>
        /// The temp log lives in SUBFOLDER under MAINFOLDER; only that subfolder is zipped and
        /// deleted by SaveLogFile, so archives written to MAINFOLDER survive.
        /// </summary>
        private const string MAINFOLDER = @"C:\Your Documents\CANLogs";
        private const string SUBFOLDER = @"temp";
        private const string FILENAME = @"CANLog.log";

        private readonly ICanLoggingProvider _canLoggingProvider;

        public CanLoggingModel(ITachoDataProvider tachoDataProvider, ICanLoggingProvider canBusTestDataProvider)
        {
            _canLoggingProvider = canBusTestDataProvider;
        }

        /// <summary>
        /// Parsed messages not yet on disk; messageCount holds how many were already flushed, so
        /// their sum is the total captured.
        /// </summary>
        private List<TachoCanLogData> messages = new List<TachoCanLogData>();
        long messageCount = 0;

        /// <summary>
        /// Needs at least four metadata entries, since the first four go into the file name, and
        /// the temp log made by RequestCanLoggingData; the caller's array is changed in place by
        /// the loop below.
        /// </summary>
        public string SaveLogFile(string[] metadata)
        {
            Directory.CreateDirectory(MAINFOLDER);
            Directory.CreateDirectory(Path.Combine(MAINFOLDER, SUBFOLDER));

            // Dots, backslashes and colons in the array entries are replaced so they cannot shape
            // the file path.
            for (int i = 0; i < metadata.Length; i++)
                metadata[i] = metadata[i].Replace(".", "_").Replace("\\", "_").Replace(":", "_");

            // Yields yyyyMMddHHmm_A_B_C_D.log from the current minute and the first four entries;
            // because the entries now hold no dots, replacing .log later only touches the
            // extension.
            string mainFileName = string.Format("{0:yyyyMMddHHmm}_{1}_{2}_{3}_{4}.log", DateTime.Now, metadata[0], metadata[1], metadata[2], metadata[3]);

            string metadataString = string.Empty;
            foreach(string s in metadata)
            {
                metadataString += s + ", ";
            }

            metadataString = "\t" + metadataString + "\n";

            File.AppendAllText(Path.Combine(MAINFOLDER, SUBFOLDER, mainFileName), metadataString);
            
            using (StreamReader sr = File.OpenText(Path.Combine(MAINFOLDER, SUBFOLDER, FILENAME)))
            {
                string sub = string.Empty;
                while ((sub = sr.ReadLine()) != null)
                {
                    File.AppendAllText(Path.Combine(MAINFOLDER, SUBFOLDER, mainFileName), sub + "\n");
                }
            }

            // Removing the temp log first keeps it out of the archive; the zip goes to MAINFOLDER,
            // outside the folder being archived, and CreateFromDirectory throws if that zip
            // already exists.
            File.Delete(Path.Combine(MAINFOLDER, SUBFOLDER, FILENAME));

            ZipFile.CreateFromDirectory(Path.Combine(MAINFOLDER, SUBFOLDER), Path.Combine(MAINFOLDER, mainFileName.Replace(".log", ".zip")));

            Directory.Delete(Path.Combine(MAINFOLDER, SUBFOLDER), true);

            return mainFileName.Replace(".log", ".zip");
        }

        /// <summary>
        /// Returns the running total, flushed plus buffered; each cancellation check returns that
        /// total early, and a null or timed-out fetch adds nothing.
        /// </summary>
        public long GenerateContext(CancellationTokenSource canellationToken)
        {
            if (canellationToken.IsCancellationRequested)
                return messageCount + messages.LongCount();

            var data = _canLoggingProvider.GetLoggingData(canellationToken);
            var isTimedOut = _canLoggingProvider.TimeoutState;

            if (canellationToken.IsCancellationRequested)
                return messageCount + messages.LongCount();

            if (data != null && !isTimedOut)
            {
                if (canellationToken.IsCancellationRequested)
                    return messageCount + messages.LongCount();

                messages.AddRange(CanLoggingParser.Parse(data, canellationToken));

                // Written out once more than 256 are waiting, e.g. 250 buffered plus 10 parsed
                // flushes all 260 and empties the buffer.
                if (messages.Count > 256)
                {
                    Flush();
                }
            }
            return messageCount + messages.LongCount();
        }

        public void RequestCanLoggingData(CancellationTokenSource cancellationToken)
        {
            _canLoggingProvider.RequestCanLoggingData(cancellationToken);
            CommsState = true;
            Directory.CreateDirectory(MAINFOLDER);
            Directory.CreateDirectory(Path.Combine(MAINFOLDER, SUBFOLDER));
            if (File.Exists(Path.Combine(MAINFOLDER, SUBFOLDER, FILENAME)))
            {
                File.Delete(Path.Combine(MAINFOLDER, SUBFOLDER, FILENAME));
            }
            File.Create(Path.Combine(MAINFOLDER, SUBFOLDER, FILENAME)).Dispose();
        }

        public void CanBusPowerEnable()
        {
            Trace.WriteLine("CanBusDataTestModel - CanBusPowerEnable()");
            _canLoggingProvider.CanBusPowerEnable();
        }

        public void CanBusPowerDisable()
        {
            Trace.WriteLine("CanBusDataTestModel - CanBusPowerDisable()");
            _canLoggingProvider.CanBusPowerDisable();
        }

        public void StopCommsResources()
        {
            CloseInterfaceComms();
        }

        /// <summary>
        /// The final Flush after disposing the provider writes whatever is still buffered;
        /// StopCommsResources reaches the same steps through here.
        /// </summary>
        public void CloseInterfaceComms()
        {
            (_canLoggingProvider as IDisposable).Dispose();
            CommsState = false;
            Flush();
        }

        private void Flush()
        {
            String s = string.Empty;
            foreach (TachoCanLogData t in messages)
            {
                s += string.Format("\t{0:X8}\t{1:X2}\t", t.Identifier, t.DLC);
                int i = 0;
                // Always writes eight columns: the first DLC hold hex bytes, the rest three
                // spaces, e.g. DLC 2 with 0x12 0x34 gives "12 34 " then six blank columns.
                for (i = 0; i < 8; i++)
                {
                    if (i < t.DLC)
                    {
                        s += string.Format("{0:X2} ", t.Data[i]);
                    }
                    else
                    {
                        s += "   ";
                    }
                }
                s += string.Format("\t{0:HH:mm:ss:fff}\n", t.Timestamp);
            }

            File.AppendAllText(Path.Combine(MAINFOLDER, SUBFOLDER, FILENAME), s);
            messageCount = messageCount + messages.Count;
            messages.Clear();
        }
    }

}
