namespace Fenmerex.WP.Common.Services.Libraries.TachoDldAPI
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Fenmerex.WP.Common.Services.Contracts.ComPort;
    using Fenmerex.WP.Common.Services.Contracts.ResourceDisposal;
    using Fenmerex.WP.Common.Services.Libraries.ComAllocationManager;
    using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
    using Fenmerex.WP.Common.Services.Libraries.RS232;
    using Fenmerex.WP.Common.Services.Libraries.RS232.Interfaces;
    using static Fenmerex.WP.Common.Services.Libraries.RS232.Rs232Setup;
    using Fenmerex.WP.Common.Services.Libraries.TachoDldAPI.Exceptions;
    using Fenmerex.WP.Common.XCut.Enum;

    /// <summary>
    /// Downloads data from a tachograph over the RS232 link.
    /// </summary>
    public class Download : ICommsDisposableObject
    {
        private const ushort MIN_DOWNLOAD_TIME_LOC = 426;
        private const ushort MAX_DOWNLOAD_TIME_LOC = 430;
        private const ushort LAST_DOWNLOAD_TIME_LOC = 435;

        /// <summary>
        /// The _disposing.
        /// </summary>
        private bool _disposing; 
        
        /// <summary>
        /// The time_ real_ start.
        /// </summary>
        private readonly DateTime TIME_REAL_START; 

        /// <summary>
        /// The iRs232Msg.
        /// </summary>
        internal IRs232MessageRoutines iRs232Msg;

        /// <summary>
        /// The comms.
        /// </summary>
        internal IInterfaceComms iComms;

        /// <summary>
        /// The allocMan.
        /// </summary>
        internal AllocationManager allocMan;
 
        /// <summary>
        /// Current cancellation token
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;
 
        /// <summary>
        /// The _current status of the download process
        /// </summary>
        private DownloadStatus status = new DownloadStatus();

        /// <summary>
        /// The _minimum download date from the tachograph
        /// </summary>
        private DateTime minimumDownloadDate = new DateTime();
 
        /// <summary>
        /// The maximum download date from the tachograph.
        /// </summary>
        private DateTime maximumDownloadDate = new DateTime();

        /// <summary>
        /// The date of the activity download that is currently being performed.
        /// </summary>
        private DateTime currentDownloadDate = new DateTime();

        /// <summary>
        /// Where the returned data is stored.
        /// </summary>
        private List<byte> listDownloadData = new List<byte>();

        /// <summary>
        /// The currentDownloadTask is the task the is currently running that is in charge of
        ///  performing the download. It can be looked at to determine if it is complete or
        ///  if the download was aborted.
        /// </summary>
        private Task currentTask = null;

        /// <summary>
        /// This holds the last exception this class threw, so it can be inspected after the
        /// background task has faulted.
        /// </summary>
        internal Exception exceptionForTest = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="Download"/> class.
        /// </summary>
        public Download()
        {
            //// TIME_REAL_START is used for time zone adjustment
            TIME_REAL_START = new DateTime(1970, 1, 1);
            // The allocation manager is a shared singleton. The COM port is requested from it for
            // each download and released to it in the finally blocks.
            allocMan = AllocationManager.Instance;
        }

        /// <summary>
        /// All the files needed when downloading for an evidence case. Once the download has been performed, the data will be available from a call to 'GetDownloadData'.
        /// </summary>
        /// <param name="lastDownload">lastDownload determines if only data since the last download should be downloaded or all from the minimum date</param>
        public void AllLegalFilesDownload(bool lastDownload)
        {
            // Since we will want for all the data to be collated before returning,
            //  we need to use a token to request cancellation
            cancellationTokenSource = new CancellationTokenSource();
            var token = cancellationTokenSource.Token;

            // Passing the token to the Task constructor means that if cancellation is requested
            // before the task is scheduled, the task ends as Canceled and DoLegalFilesDownload
            // never runs, so the COM port is never requested.
            currentTask = new Task(() => this.DoLegalFilesDownload(lastDownload, token), token);
            currentTask.Start();
        }

        /// <summary>
        /// Downloads some custom data from the tachograph. The data will only be available a call to 'GetDownloadData' is made following the completion of the download.
        /// </summary>
        /// <param name="requestedDownloads">
        /// The list of the downloads that are to be performed. For the activity downloads, provide any date in the list to force an activity download - the start date will automatically be adjusted.
        /// </param>
        /// <param name="startDate">
        /// The first date of the activity downloads. Only needed if 'Activities' is requested. Leave at null to default to the Minimum Download Date.
        /// </param>
        /// <param name="endDate">
        /// The last date of the activity downloads. Only used if 'Activities' is requested. Leave at null to default to the Maximum Download Date.
        /// </param>
        public void CustomTachographDownload(List<DownloadType> requestedDownloads, DateTime? startDate = null, DateTime? endDate = null)
        {
            // Since we will want for all the data to be collated before returning,
            //  we need to use a token to request cancellation
            cancellationTokenSource = new CancellationTokenSource();
            var token = cancellationTokenSource.Token;

            // No token is given to the Task constructor here. The custom download therefore always
            // starts running, even if cancellation was requested before the start, and relies on
            // its own token checks to stop early.
            currentTask = new Task(() => this.DoCustomTachographDownload(requestedDownloads, token, startDate, endDate));
            currentTask.Start();
        }

        /// <summary>
        /// Aborts a downloading that is currently in progress.
        /// </summary>
        public void AbortDownload()
        {
            // AbortDownload only signals the token. The running task notices the cancel at its
            // next check, releases the port and then throws DownloadAbortedByUserException.
            if (cancellationTokenSource != null)
            {
                cancellationTokenSource.Cancel();
            }
            else
            {
                // Calling abort before either download method has been called throws, because
                // there is no token yet.
                exceptionForTest = new InvalidOperationException("Unable to abort download");
                throw exceptionForTest;
            }
        }

        /// <summary>
        /// Gets information on the current status of the download
        /// </summary>
        /// <returns>The status of the download that is currently underway</returns>
        public DownloadStatus GetDownloadStatus()
        {
            // The same status instance is updated by the download task while callers read it, so
            // its values change during a download.
            return status;
        }

        /// <summary>
        /// Returns the results of the downloading that was performed. If the download is not complete, no data will be returned and an exception will be thrown.
        /// Also see AllLegalFilesDownload and CustomTachographDownload
        /// </summary>
        /// <returns>All the tacho data that was downloaded from the tachograph. Only data since the last download and within the download dates will be returned.</returns>
        public byte[] GetDownloadData()
        {
            // The data is handed out only after every requested step reported success. The array
            // holds the overview first, then each step's data in the order the steps ran.
            if (status.AllDownloadsComplete)
            {
                return listDownloadData.ToArray();
            }
            else
            {
                exceptionForTest = new DownloadNotCompleteException();
                throw exceptionForTest;
            }
        }

        /// <summary>
        /// Wait for the download task to complete
        /// </summary>
        internal void WaitForDownloadTaskCompletion()
        {
            // The loop polls every 20 ms until the task reaches a final state, whether that is
            // cancelled, faulted or completed. A task that was never started keeps it waiting.
            while ((currentTask.Status != TaskStatus.Canceled) && (currentTask.Status != TaskStatus.Faulted) &&
                   (currentTask.Status != TaskStatus.RanToCompletion))
            {
                Thread.Sleep(20);
            }
        }

        internal void WaitForSpecifiedDownload(DownloadType dlType)
        {
            // The loop polls until the task reports the given type. It keeps waiting if that type
            // is never reached.
            while (status.CurrentDownloadType != dlType)
            {
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Performs all the steps in a typical legal file download. This includes data over all event periods since the last download.
        /// </summary>
        /// <param name="lastDownload">determines if only data since the last download should be downloaded or all from the minimum date</param>
        /// <param name="token">The cancellation token - used to determine if the download has been cancelled</param>
        private void DoLegalFilesDownload(bool lastDownload, CancellationToken token)
        {
            Rs232Message.responseMesssage response = new Rs232Message.responseMesssage();

            // An injected messaging object or interface is kept if one is present. Otherwise the
            // default one is created, or the port is requested, on first use.
            if (iRs232Msg == null)
            {
                iRs232Msg = new Rs232MessageRoutines();
            }

            if (iComms == null)
            {
                // The port is requested with this instance as owner. ReleaseComPort in the finally
                // block hands it back under the same owner.
                iComms = allocMan.RequestComPort(this);
            }

            listDownloadData.Clear();
            status.AllDownloadsComplete = false;
            status.NoOfCurrentDownload = 0;

            try
            {
                response = this.PrepareCommsForDownload(iComms, iRs232Msg, token);

                if (response.status && !token.IsCancellationRequested)
                {
                    status.CurrentDownloadType = DownloadType.Overview;
                    status.NoOfCurrentDownload++;

                    response = this.PerformDownload(iComms, iRs232Msg, EnumDownloadType.Overview, token, 0);

                    if (response.status && !token.IsCancellationRequested)
                    {
                        // The overview is the first and only data in listDownloadData at this
                        // point. The fixed byte offsets used by ParseDatesFromOverview rely on
                        // that.
                        this.ParseDatesFromOverview(listDownloadData.ToArray(), lastDownload);

                        // Calculate the number of downloads
                        ushort numberOfExpectedDownloads = (ushort)(maximumDownloadDate - minimumDownloadDate).TotalDays;
                        numberOfExpectedDownloads += 4; // 4 others as listed above

                        this.status.NoOfDownloadsRequested = numberOfExpectedDownloads;
                        // The activity loop reads and advances this field, not a local variable.
                        // It must be set to the start date before PerformActivitiesDownload runs.
                        this.currentDownloadDate = this.minimumDownloadDate; // Where we start the download dates (Prob not necessary but just to be safe)

                        response = this.PerformEventsAndFaultsDownload(iComms, iRs232Msg, token);

                        if (response.status && !token.IsCancellationRequested)
                        {
                            response = this.PerformDetailedSpeedDownload(iComms, iRs232Msg, token);

                            if (response.status && !token.IsCancellationRequested)
                            {
                                response = this.PerformTechnicalDataDownload(iComms, iRs232Msg, token);

                                if (response.status && !token.IsCancellationRequested)
                                {
                                    // The activities run last and span from minimumDownloadDate up
                                    // to maximumDownloadDate, inclusive.
                                    response = this.PerformActivitiesDownload(iComms, iRs232Msg, maximumDownloadDate, token);

                                    if (response.status && !token.IsCancellationRequested)
                                    {
                                        // TransferExit and Stop are sent only after every step
                                        // succeeded. On any failure or cancel, only the reset in
                                        // the finally block runs.
                                        this.ReturnCommsToDefaultState(iComms, iRs232Msg);

                                        this.status.AllDownloadsComplete = true;
                                    }
                                    else
                                    {
                                        this.DetermineExceptionType(response, token);
                                    }
                                }
                                else
                                {
                                    this.DetermineExceptionType(response, token);
                                }
                            }
                            else
                            {
                                this.DetermineExceptionType(response, token);
                            }
                        }
                        else
                        {
                            this.DetermineExceptionType(response, token);
                        }
                    }
                    else
                    {
                        this.DetermineExceptionType(response, token);
                    }
                }
                else
                {
                    this.DetermineExceptionType(response, token);
                }
            }
            finally
            {
                // The board is set back to the default baud and normal speed before the port is
                // released. That way the next holder of the port does not inherit the negotiated
                // rate. This runs on success, failure and cancel alike.
                this.ResetRenesasToDefaultState(iComms, iRs232Msg);
                allocMan.ReleaseComPort(this);
            }

            // The abort exception is thrown only after the finally block has released the port. On
            // a cancel, DetermineExceptionType returns without throwing, so the cancel surfaces
            // here as DownloadAbortedByUserException.
            if (token.IsCancellationRequested)
            {
                exceptionForTest = new DownloadAbortedByUserException("Download aborted by user");
                throw exceptionForTest;

            }
        }

        /// <summary>
        /// The do custom tachograph download.
        /// </summary>
        /// <param name="requestedDownloads">
        /// The requested downloads.
        /// </param>
        /// <param name="token">
        /// The token.
        /// </param>
        /// <param name="startDate">
        /// The start date.
        /// </param>
        /// <param name="endDate">
        /// The end date.
        /// </param>
        /// <exception cref="DownloadAbortedByUserException">
        /// Event happens on download cancel.
        /// </exception>
        private void DoCustomTachographDownload(List<DownloadType> requestedDownloads, CancellationToken token, DateTime? startDate = null, DateTime? endDate = null)
        {
            // Lifted comparison of nullable dates: this is false when either date is null. The
            // check only applies when both are supplied, and runs before the port is requested.
            if (endDate < startDate)
            {
                exceptionForTest = new InvalidEndDateException("End Date is before start date");
                throw exceptionForTest;
            }

            if (iRs232Msg == null)
            {
                iRs232Msg = new Rs232MessageRoutines();
            }

            if (iComms == null)
            {
                iComms = allocMan.RequestComPort(this);
            }

            listDownloadData.Clear();
            status.AllDownloadsComplete = false;
            status.NoOfCurrentDownload = 0;

            Rs232Message.responseMesssage response = new Rs232Message.responseMesssage();

            try
            {
                response = this.PrepareCommsForDownload(iComms, iRs232Msg, token);

                if (response.status && !token.IsCancellationRequested)
                {
                    status.CurrentDownloadType = DownloadType.Overview;
                    status.NoOfCurrentDownload++;

                    response = this.PerformDownload(iComms, iRs232Msg, EnumDownloadType.Overview, token, 0);

                    if (response.status && !token.IsCancellationRequested)
                    {
                        // Custom downloads always start from the minimum date in the overview,
                        // never from the last download date. A supplied startDate can then only
                        // narrow that range.
                        this.ParseDatesFromOverview(listDownloadData.ToArray(), false);

                        // Determine the dates for the download, check for user values
                        this.currentDownloadDate = this.DetermineDownloadStartDate(startDate);
                        var endDownloadDate = this.DetermineDownloadEndDate(endDate);

                        // Calculate the number of downloads that will be performed
                        ushort numberOfDownloads = (ushort)requestedDownloads.Count;
                        // For example, a list of {EventsAndFaults, Activites, TechnicalData} with
                        // a 5.0 day range gives 3 - 1 + 5 = 7 for progress.
                        if (requestedDownloads.Contains(DownloadType.Activites))
                        {
                            // remove the activity download from the count as it may be being performed multiple times
                            numberOfDownloads--;

                            // adjust the count to add all the activity ones - one per day
                            numberOfDownloads += (ushort)(endDownloadDate - currentDownloadDate).TotalDays;
                        }

                        this.status.NoOfDownloadsRequested = numberOfDownloads;

                        // Go through every download in the list
                        foreach (DownloadType type in requestedDownloads)
                        {
                            switch (type)
                            {
                                // The overview is always downloaded first, whatever the list
                                // holds. Listing it again adds nothing to the data, but it still
                                // counts towards NoOfDownloadsRequested.
                                case DownloadType.Overview:
                                    // This one occurs by default above
                                    break;
                                case DownloadType.Activites:
                                    response = this.PerformActivitiesDownload(iComms, iRs232Msg, endDownloadDate, token);
                                    break;
                                case DownloadType.EventsAndFaults:
                                    response = this.PerformEventsAndFaultsDownload(iComms, iRs232Msg, token);
                                    break;
                                case DownloadType.DetailedSpeed:
                                    response = this.PerformDetailedSpeedDownload(iComms, iRs232Msg, token);
                                    break;
                                case DownloadType.TechnicalData:
                                    response = this.PerformTechnicalDataDownload(iComms, iRs232Msg, token);
                                    break;
                                case DownloadType.CardDownload:
                                    response = this.PerformCardDownload(iComms, iRs232Msg, token);
                                    break;
                                case DownloadType.VehicleSpeed:
                                    response = this.PerformVehicleSpeedDownload(iComms, iRs232Msg, token);
                                    break;
                                case DownloadType.EngineSpeed:
                                    response = this.PerformEngineSpeedDownload(iComms, iRs232Msg, token);
                                    break;
                                case DownloadType.D1D2:
                                    response = this.PerformD1D2Download(iComms, iRs232Msg, token);
                                    break;
                                case DownloadType.D1D2_SRE:
                                    response = this.PerformD1D2SREDownload(iComms, iRs232Msg, token);
                                    break;
                                case DownloadType.EngineSpeed_SRE:
                                    response = this.PerformEngineSpeedSREDownload(iComms, iRs232Msg, token);
                                    break;
                                case DownloadType.VehicleSpeed_SRE:
                                    response = this.PerformVehicleSpeedSREDownload(iComms, iRs232Msg, token);
                                    break;
                                default:
                                    throw new InvalidDownloadTypeException();
                            }

                            // DetermineExceptionType throws unless a cancel is pending. A failed
                            // step therefore ends the loop either through the exception or through
                            // the cancel check below.
                            if (response.status == false)
                            {
                                this.DetermineExceptionType(response, token);
                            }

                            if (token.IsCancellationRequested)
                            {
                                break;
                            }
                        }

                        this.ReturnCommsToDefaultState(iComms, iRs232Msg);

                        // This is not set after a cancel, because the loop only breaks. The
                        // exception thrown after the finally block is what tells the caller the
                        // data is incomplete.
                        if (!token.IsCancellationRequested)
                        {
                            status.AllDownloadsComplete = true;
                        }
                    }
                }
            }
            finally
            {
                this.ResetRenesasToDefaultState(iComms, iRs232Msg);
                allocMan.ReleaseComPort(this);
            }

            if (token.IsCancellationRequested)
            {
                exceptionForTest = new DownloadAbortedByUserException("Download aborted by user");
                throw exceptionForTest;

            }
        }
        /// <summary>
        /// Prepares the comms for download
        /// start communications, attempt to set higher speed and then a comms reset message is sent
        /// </summary>
        /// <param name="comms">The interface</param>
        /// <param name="rs232Msg">The RS232 messaging object</param>
        /// <param name="token">The cancellation token</param>
        /// <returns>How the operation performed</returns>
        private Rs232Message.responseMesssage PrepareCommsForDownload(IInterfaceComms comms, IRs232MessageRoutines rs232Msg, CancellationToken token)
        {
            // The order is fixed: start, request higher speed, negotiate baud, reset. Each step
            // runs only if the previous one succeeded and no cancel is pending. The last response
            // is returned to the caller.
            Rs232Message.responseMesssage response = rs232Msg.SendRs232CommsMessage(comms, EnumRs232DownloadMessageType.CommsStart, 0x81, 0x01);
            if (response.status && !token.IsCancellationRequested)
            {
                response = rs232Msg.SendRs232CommsMessage(comms, EnumRs232DownloadMessageType.CommsSetHigherSpeed, 0x81, 0x01);
                if (response.status && !token.IsCancellationRequested)
                {
                    // Perform the baud negotiation with the tachograph                
                    this.DoBaudNegotiation(comms, rs232Msg, token);

                    // Reset the comms to ensure a clean communication
                    response = rs232Msg.SendRs232CommsMessage(comms, EnumRs232DownloadMessageType.CommsReset, 0x81, 0x01);
                }
            }

            return response;
        }

        /// <summary>
        /// Performs the download for the given type. All data is automatically stored in the download.
        /// </summary>
        /// <param name="comms">The interface</param>
        /// <param name="rs232Msg">The RS232 messaging object</param>
        /// <param name="downloadType">The type of download</param>
        /// <param name="token">The cancellation token</param>
        /// <param name="date">The date for the download</param>
        /// <returns>How the download performed</returns>
        private Rs232Message.responseMesssage PerformDownload(IInterfaceComms comms, IRs232MessageRoutines rs232Msg, EnumDownloadType downloadType, CancellationToken token, int date = 0)
        {
            // The date argument is only meaningful for activity downloads, where it holds whole
            // seconds since 1970. Every other type passes 0.
            Rs232Message.responseMesssage response = rs232Msg.SendRs232DownloadMessage(comms, downloadType, date);

            // A reply of exactly 255 bytes means the tachograph split the data into submessages.
            // Each one must be acknowledged before the next arrives. Any other length is a
            // complete single reply and is stored as it stands.
            if (response.receivedData.Length == 255)
            {
                // The loop runs while full 255 byte frames keep arriving. The first shorter reply
                // is the last submessage and is handled after the loop.
                while ((response.receivedData.Length == 255) && response.status && !token.IsCancellationRequested)
                {
                    // PositiveResponse(id1+1) + PositiveResponse(id2+1) + length + data + ... + PositiveResponse(id1+1) + PositiveResponse(id2+1) + length + checksum

                    ushort length = (ushort)(response.receivedData[2] << 8);
                    // Bytes 2 and 3 hold a big-endian submessage counter. For example, 0x00 0x01
                    // gives 1 and 0x01 0x02 gives 258. The same value is echoed back in the
                    // acknowledgement.
                    length += (ushort)response.receivedData[3];

                    // Check to see if it is the first submessage
                    if (length == 1)
                    {
                        // Remove the total length
                        byte[] trimmed = new byte[response.receivedData.Length - 2];
                        // For the first submessage only the two response id bytes are kept, and
                        // the two counter bytes are dropped. A 255 byte frame becomes 253 bytes:
                        // ids at 0 and 1, then frame bytes 4 to 254.
                        trimmed[0] = response.receivedData[0];
                        trimmed[1] = response.receivedData[1];
                        Array.Copy(response.receivedData, 4, trimmed, 2, trimmed.Length - 2);

                        // Add the submessage results
                        listDownloadData.AddRange(trimmed);
                    }
                    else
                    {
                        // Remove all the extra data so just the submessage remains (ignoring submessage type and checksum)
                        byte[] trimmed = new byte[response.receivedData.Length - 4];
                        // Later submessages drop the ids and the counter, so a 255 byte frame adds
                        // 251 bytes. The stored stream then reads as one continuous file after the
                        // first pair of ids.
                        Array.Copy(response.receivedData, 4, trimmed, 0, trimmed.Length);

                        // Add the submessage results
                        listDownloadData.AddRange(trimmed);
                    }

                    // The acknowledgement's reply becomes the next frame, so the loop condition is
                    // tested on fresh data each time.
                    response = rs232Msg.SendRs232AcknowledgeSubmessage(comms, length);
                }

                // Check for any trailing data
                if (response.receivedData.Length > 4)
                {
                    // The final frame also drops its first 4 bytes. A reply of 4 bytes or fewer
                    // adds nothing.
                    byte[] trimmed = new byte[response.receivedData.Length - 4];
                    Array.Copy(response.receivedData, 4, trimmed, 0, trimmed.Length);

                    // Add the submessage results
                    listDownloadData.AddRange(trimmed);
                }
            }
            else
            {
                // Add the submessage results
                listDownloadData.AddRange(response.receivedData);
            }

            return response;
        }

        /// <summary>
        /// Performs the activities download over all dates between the mindate and the maxdate
        /// </summary>
        /// <param name="comms">The interface</param>
        /// <param name="rs232Msg">The RS232 messaging object</param>
        /// <param name="token">The cancellation token</param>
        /// <param name="endDate">
        /// The date to stop the domnload.
        /// </param>
        /// <returns>How the download performed</returns>
        private Rs232Message.responseMesssage PerformActivitiesDownload(IInterfaceComms comms, IRs232MessageRoutines rs232Msg, DateTime endDate, CancellationToken token)
        {
            int secondsSince1970 = 0;
            Rs232Message.responseMesssage response = new Rs232Message.responseMesssage();
            this.status.CurrentDownloadType = DownloadType.Activites;

            // The do-while always requests at least one day, even when currentDownloadDate is
            // already after endDate. The end date is inclusive.
            do
            {
                this.status.NoOfCurrentDownload++;

                // Whole seconds from 1970-01-01 to the day being fetched. For example, 1970-01-02
                // 00:00 gives 86400. The value is an int, so it only holds dates up to early 2038.
                secondsSince1970 = (int)(currentDownloadDate - this.TIME_REAL_START).TotalSeconds;

                // Each activity download appends to the same listDownloadData as the other
                // downloads, in date order.
                response = this.PerformDownload(comms, rs232Msg, EnumDownloadType.Activities_deprecated, token, secondsSince1970);

                if (response.status)
                {
                    // The date moves on only after a successful day. On failure
                    // currentDownloadDate still names the day that failed.
                    this.currentDownloadDate += new TimeSpan(1, 0, 0, 0);
                }
            }
            while ((this.currentDownloadDate <= endDate) && response.status && !token.IsCancellationRequested);

            return response;
        }

        /// <summary>
        /// Performs the download for all the events and faults
        /// </summary>
        /// <param name="comms">The interface</param>
        /// <param name="rs232Msg">The RS232 messaging object</param>
        /// <param name="token">The cancellation token</param>
        /// <returns>How the download performed</returns>
        private Rs232Message.responseMesssage PerformEventsAndFaultsDownload(IInterfaceComms comms, IRs232MessageRoutines rs232Msg, CancellationToken token)
        {
            Rs232Message.responseMesssage response = new Rs232Message.responseMesssage();

            this.status.CurrentDownloadType = DownloadType.EventsAndFaults;
            this.status.NoOfCurrentDownload++;
            response = this.PerformDownload(iComms, iRs232Msg, EnumDownloadType.EventsAndFaults, token, 0);

            return response;
        }

        /// <summary>
        /// Performs the download for all the detailed speed data
        /// </summary>
        /// <param name="comms">The interface</param>
        /// <param name="rs232Msg">The RS232 messaging object</param>
        /// <param name="token">The cancellation token</param>
        /// <returns>How the download performed</returns>
        private Rs232Message.responseMesssage PerformDetailedSpeedDownload(IInterfaceComms comms, IRs232MessageRoutines rs232Msg, CancellationToken token)
        {
            Rs232Message.responseMesssage response = new Rs232Message.responseMesssage();

            this.status.CurrentDownloadType = DownloadType.DetailedSpeed;
            this.status.NoOfCurrentDownload++;
            response = this.PerformDownload(iComms, iRs232Msg, EnumDownloadType.DetailedSpeed, token, 0);

            return response;
        }

        /// <summary>
        /// Performs the download for all the technical data
        /// </summary>
        /// <param name="comms">The interface</param>
        /// <param name="rs232Msg">The RS232 messaging object</param>
        /// <param name="token">The cancellation token</param>
        /// <returns>How the download performed</returns>
        private Rs232Message.responseMesssage PerformTechnicalDataDownload(IInterfaceComms comms, IRs232MessageRoutines rs232Msg, CancellationToken token)
        {
            Rs232Message.responseMesssage response = new Rs232Message.responseMesssage();

            this.status.CurrentDownloadType = DownloadType.TechnicalData;
            this.status.NoOfCurrentDownload++;
            response = this.PerformDownload(iComms, iRs232Msg, EnumDownloadType.TechnicalData, token, 0);

            return response;
        }

        /// <summary>
        /// Performs the download for all the data on the cards
        /// </summary>
        /// <param name="comms">The interface</param>
        /// <param name="rs232Msg">The RS232 messaging object</param>
        /// <param name="token">The cancellation token</param>
        /// <returns>How the download performed</returns>
        private Rs232Message.responseMesssage PerformCardDownload(IInterfaceComms comms, IRs232MessageRoutines rs232Msg, CancellationToken token)
        {
            Rs232Message.responseMesssage response = new Rs232Message.responseMesssage();

            this.status.CurrentDownloadType = DownloadType.CardDownload;
            this.status.NoOfCurrentDownload++;
            response = this.PerformDownload(iComms, iRs232Msg, EnumDownloadType.CardDownload, token, 0);

            return response;
        }

        /// <summary>
        /// Performs the download for all the vehicle speed data
        /// </summary>
        /// <param name="comms">The interface</param>
        /// <param name="rs232Msg">The RS232 messaging object</param>
        /// <param name="token">The cancellation token</param>
        /// <returns>How the download performed</returns>
        private Rs232Message.responseMesssage PerformVehicleSpeedDownload(IInterfaceComms comms, IRs232MessageRoutines rs232Msg, CancellationToken token)
        {
            Rs232Message.responseMesssage response = new Rs232Message.responseMesssage();

            this.status.CurrentDownloadType = DownloadType.VehicleSpeed;
            this.status.NoOfCurrentDownload++;
            response = this.PerformDownload(iComms, iRs232Msg, EnumDownloadType.VehicleSpeed_deprecated, token, 0);

            return response;
        }

        /// <summary>
        /// Performs the download for all the engine speed data
        /// </summary>
        /// <param name="comms">The interface</param>
        /// <param name="rs232Msg">The RS232 messaging object</param>
        /// <param name="token">The cancellation token</param>
        /// <returns>How the download performed</returns>
        private Rs232Message.responseMesssage PerformEngineSpeedDownload(IInterfaceComms comms, IRs232MessageRoutines rs232Msg, CancellationToken token)
        {
            Rs232Message.responseMesssage response = new Rs232Message.responseMesssage();

            this.status.CurrentDownloadType = DownloadType.EngineSpeed;
            this.status.NoOfCurrentDownload++;
            response = this.PerformDownload(iComms, iRs232Msg, EnumDownloadType.EngineSpeed_deprecated, token, 0);

            return response;
        }

        /// <summary>
        /// Performs the download for all the D1 and D2 data
        /// </summary>
        /// <param name="comms">The interface</param>
        /// <param name="rs232Msg">The RS232 messaging object</param>
        /// <param name="token">The cancellation token</param>
        /// <returns>How the download performed</returns>
        private Rs232Message.responseMesssage PerformD1D2Download(IInterfaceComms comms, IRs232MessageRoutines rs232Msg, CancellationToken token)
        {
            Rs232Message.responseMesssage response = new Rs232Message.responseMesssage();

            this.status.CurrentDownloadType = DownloadType.D1D2;
            this.status.NoOfCurrentDownload++;
            response = this.PerformDownload(iComms, iRs232Msg, EnumDownloadType.D1D2_deprecated, token, 0);
            
            return response;
        }

        /// <summary>
        /// The perform d 1 d 2 sre download.
        /// </summary>
        /// <param name="comms">
        /// The comms.
        /// </param>
        /// <param name="rs232Msg">
        /// The rs 232 msg.
        /// </param>
        /// <param name="token">
        /// The token.
        /// </param>
        /// <returns>
        /// The <see cref="Rs232Message.responseMesssage"/>.
        /// </returns>
        private Rs232Message.responseMesssage PerformD1D2SREDownload(IInterfaceComms comms, IRs232MessageRoutines rs232Msg, CancellationToken token)
        {
            Rs232Message.responseMesssage response = new Rs232Message.responseMesssage();

            this.status.CurrentDownloadType = DownloadType.D1D2_SRE;
            this.status.NoOfCurrentDownload++;
            response = this.PerformDownload(iComms, iRs232Msg, EnumDownloadType.D1D2_SRE, token, 0);

            return response;
        }

        /// <summary>
        /// The perform engine speed sre download.
        /// </summary>
        /// <param name="comms">
        /// The comms.
        /// </param>
        /// <param name="rs232Msg">
        /// The rs 232 msg.
        /// </param>
        /// <param name="token">
        /// The token.
        /// </param>
        /// <returns>
        /// The <see cref="Rs232Message.responseMesssage"/>.
        /// </returns>
        private Rs232Message.responseMesssage PerformEngineSpeedSREDownload(IInterfaceComms comms, IRs232MessageRoutines rs232Msg, CancellationToken token)
        {
            Rs232Message.responseMesssage response = new Rs232Message.responseMesssage();

            this.status.CurrentDownloadType = DownloadType.EngineSpeed_SRE;
            this.status.NoOfCurrentDownload++;
            response = this.PerformDownload(iComms, iRs232Msg, EnumDownloadType.EngineSpeed_SRE, token, 0);

            return response;
        }

        /// <summary>
        /// The perform vehicle speed sre download.
        /// </summary>
        /// <param name="comms">
        /// The comms.
        /// </param>
        /// <param name="rs232Msg">
        /// The rs 232 msg.
        /// </param>
        /// <param name="token">
        /// The token.
        /// </param>
        /// <returns>
        /// The <see cref="Rs232Message.responseMesssage"/>.
        /// </returns>
        private Rs232Message.responseMesssage PerformVehicleSpeedSREDownload(IInterfaceComms comms, IRs232MessageRoutines rs232Msg, CancellationToken token)
        {
            Rs232Message.responseMesssage response = new Rs232Message.responseMesssage();

            this.status.CurrentDownloadType = DownloadType.VehicleSpeed_SRE;
            this.status.NoOfCurrentDownload++;
            response = this.PerformDownload(iComms, iRs232Msg, EnumDownloadType.VehicleSpeed_SRE, token, 0);

            return response;
        }
        /// <summary>
        /// Returns the comms to their default state (ends the transfer and stops communications)
        /// </summary>
        /// <param name="comms">The interface</param>
        /// <param name="rs232Msg">The RS232 messaging object</param>
        /// <returns>How the operation performed</returns>
        private Rs232Message.responseMesssage ReturnCommsToDefaultState(IInterfaceComms comms, IRs232MessageRoutines rs232Msg)
        {
            Rs232Message.responseMesssage response = rs232Msg.SendRs232CommsMessage(comms, EnumRs232DownloadMessageType.CommsTransferExit, 0x81, 0x01);

            if (response.status)
            {
                response = rs232Msg.SendRs232CommsMessage(comms, EnumRs232DownloadMessageType.CommsStop, 0x81, 0x01);
            }

            return response;
        }

        /// <summary>
        /// Performs the baud negotiation with the tachograph
        /// </summary>
        /// <param name="comms">The interface</param>
        /// <param name="msg">The RS232 messaging object</param>
        /// <param name="token">The cancellation token</param>
        private void DoBaudNegotiation(IInterfaceComms comms, IRs232MessageRoutines msg, CancellationToken token)
        {
            Rs232Message.responseMesssage response = new Rs232Message.responseMesssage();
            // Negotiation starts from the fastest rate and steps down one enum value at a time. It
            // stops at the first rate the tachograph accepts, on cancel, or when the enum reaches
            // 0.
            Rs232BaudRateTypes baud = Rs232BaudRateTypes._250000_;

            // loop through all the baud rates until we find one that the tachograph will accept - 0 indicates no more to try
            do
            {
                // The baud enum value itself is sent as the rate byte, so the enum values must
                // match the codes the tachograph expects.
                response = msg.SendRs232CommsMessage(comms, EnumRs232DownloadMessageType.CommsBaudNegotiation, 0x81, (byte)baud);

                if (response.status)
                {
                    // confirm this baud and Renesas will stay at this baud
                    msg.SendRs232CommsMessage(comms, EnumRs232DownloadMessageType.CommsBaudNegotiationConfirm, 0x81, 0x01);

                    // the 250000b baud rate requires a special command to be sent
                    if (baud == Rs232BaudRateTypes._250000_)
                    {
                        // The 250000 rate needs the board switched into high speed mode.
                        // ResetRenesasToDefaultState switches it back only when
                        // ReneasasRunningInHighSpeedMode reports true.
                        if (!comms.SetRenesasHighSpeedMode(true))
                        {
                            throw new InvalidOperationException("A fault occurred with the Optimo hardware");
                        }
                    }

                    // Renesas also needs to be set to follow the settings - this one is the default baud rate
                    Rs232SettingsMessage settings = new Rs232SettingsMessage();
                    // The board is moved to the accepted rate, using the same framing settings
                    // that the reset restores, so that both ends stay in step.
                    settings.baudRate = (byte)baud;
                    settings.dataBits = 0x01;
                    settings.endianness = 0x01;
                    settings.parity = 0x02;
                    settings.stopBits = 0x00;
                    msg.SendRs232SettingsMessage(comms, settings);
                }
                else
                {
                    // Try the next baud rate down
                    baud--;
                }
            }
            while (!response.status && !token.IsCancellationRequested && (baud > 0));

            // Wait an extra second because there appear to be some problems with higher speeds
            comms.Wait(1000);
        }

        /// <summary>
        /// Resets the renesas module back to its default state (stops communications and sets standard baud rate)
        /// </summary>
        /// <param name="comms">The interface</param>
        /// <param name="msg">The RS232 messaging object</param>
        private void ResetRenesasToDefaultState(IInterfaceComms comms, IRs232MessageRoutines msg)
        {
            Rs232SettingsMessage settings = new Rs232SettingsMessage();
            // 0x01 is the baud code this class uses as the default. The other fields match those
            // set during negotiation, so only the rate changes back.
            settings.baudRate = 0x01;
            settings.dataBits = 0x01;
            settings.endianness = 0x01;
            settings.parity = 0x02;
            settings.stopBits = 0x00;
            msg.SendRs232SettingsMessage(comms, settings);
            // High speed mode is turned off only after the settings message has been sent. A
            // failure here throws from inside the finally blocks that call this method.
            if (comms.ReneasasRunningInHighSpeedMode)
            {
                if (!comms.SetRenesasHighSpeedMode(false))
                {
                    throw new InvalidOperationException("A fault occurred with the Optimo hardware");
                }
            }
        }

        /// <summary>
        /// Parses out the dates within the overview file so that the activity downloads can be processed
        /// </summary>
        /// <param name="overview">The downloaded overview file</param>
        /// <param name="lastDownload">last download to start</param>
        private void ParseDatesFromOverview(byte[] overview, bool lastDownload)
        {
            uint secondsSince1970 = 0;
            TimeSpan time = new TimeSpan();

            if (lastDownload)
            {
                // This is a 4 byte big-endian count of seconds since 1970 at
                // LAST_DOWNLOAD_TIME_LOC (435 to 438). For example, 0x00 0x01 0x51 0x80 gives
                // 86400, which is 1970-01-02 00:00.
                secondsSince1970 = ((uint)overview[LAST_DOWNLOAD_TIME_LOC]) << 24;
                secondsSince1970 += ((uint)overview[LAST_DOWNLOAD_TIME_LOC + 1]) << 16;
                secondsSince1970 += ((uint)overview[LAST_DOWNLOAD_TIME_LOC + 2]) << 8;
                secondsSince1970 += overview[LAST_DOWNLOAD_TIME_LOC + 3];

                time = TimeSpan.FromSeconds(secondsSince1970);

                minimumDownloadDate = this.TIME_REAL_START + time;
            }
            else
            {
                // MIN_DOWNLOAD_TIME_LOC: bytes 426 to 429, read the same big-endian way. The
                // overview must hold at least 439 bytes, or indexing throws.
                secondsSince1970 = ((uint)overview[MIN_DOWNLOAD_TIME_LOC]) << 24;
                secondsSince1970 += ((uint)overview[MIN_DOWNLOAD_TIME_LOC + 1]) << 16;
                secondsSince1970 += ((uint)overview[MIN_DOWNLOAD_TIME_LOC + 2]) << 8;
                secondsSince1970 += overview[MIN_DOWNLOAD_TIME_LOC + 3];

                time = TimeSpan.FromSeconds(secondsSince1970);

                minimumDownloadDate = this.TIME_REAL_START + time;
            }

            // The range is LSB to get the last date (max date) and MSB as the first date (min date)
            secondsSince1970 = ((uint)overview[MAX_DOWNLOAD_TIME_LOC]) << 24;
            secondsSince1970 += ((uint)overview[MAX_DOWNLOAD_TIME_LOC + 1]) << 16;
            secondsSince1970 += ((uint)overview[MAX_DOWNLOAD_TIME_LOC + 2]) << 8;
            secondsSince1970 += overview[MAX_DOWNLOAD_TIME_LOC + 3];

            time = TimeSpan.FromSeconds(secondsSince1970);

            // This is the max date in the overview file that the activities can be downloaded against
            maximumDownloadDate = this.TIME_REAL_START + time;
        }

        /// <summary>
        /// Determines the start date of the download. This can be custom if it is acceptable to the mintime in the orverview file. Otherwise it is the minimum time in the overview file.
        /// </summary>
        /// <param name="startDate">The custom start date</param>
        /// <returns>The start date for the download</returns>
        private DateTime DetermineDownloadStartDate(DateTime? startDate)
        {
            // If it is null, set the default value
            if (startDate == null)
            {
                // A null start date falls back to the earliest date in the overview, so the full
                // activity range is downloaded.
                startDate = this.minimumDownloadDate;
            }
            else if (startDate < this.minimumDownloadDate)
            {
                exceptionForTest = new InvalidStartDateException();
                throw exceptionForTest;
            }

            // Return the value
            return startDate.Value;
        }

        /// <summary>
        /// Determines the end date of the download. This can be custom if it is acceptable to the maxtime in the orverview file. Otherwise it is the maximum time in the overview file.
        /// </summary>
        /// <param name="endDate">The custom end date</param>
        /// <returns>The end date for the download</returns>
        private DateTime DetermineDownloadEndDate(DateTime? endDate)
        {
            // If it is null, set the default value
            if (endDate == null)
            {
                // A null end date falls back to the latest date in the overview.
                endDate = this.maximumDownloadDate;
            }
            else if (endDate > this.maximumDownloadDate)
            {
                exceptionForTest = new InvalidEndDateException();
                throw exceptionForTest;
            }

            // Return the value
            return endDate.Value;
        }

        /// <summary>
        /// Determines the exception type based on the error code
        /// </summary>
        /// <param name="response">The response message</param>
        /// <param name="token">The cancellation token</param>
        private void DetermineExceptionType(Rs232Message.responseMesssage response, CancellationToken token)
        {
            // When a cancel is pending, the error code is ignored and nothing is thrown. The
            // caller's own cancel check raises the abort exception instead.
            if (!token.IsCancellationRequested)
            {
                switch (response.errorCode)
                {
                    case EnumErrorCode.GeneralReject:
                        {
                            exceptionForTest = new TachographDownloadException("General reject");
                            break;
                        }

                    case EnumErrorCode.SerivceNotSupported:
                        {
                            exceptionForTest = new TachographDownloadException("Function not supported");
                            break;
                        }

                    case EnumErrorCode.SecurityAccessDenied:
                        {
                            exceptionForTest = new TachographDownloadException("Security Access Denied");
                            break;
                        }

                    case EnumErrorCode.RequestOutOfRange:
                        {
                            exceptionForTest = new TachographDownloadException("Request out of range returned");
                            break;
                        }

                    case EnumErrorCode.IncorrectMessageLength:
                        {
                            exceptionForTest = new TachographDownloadException("Incorrect message length or invalid format");
                            break;
                        }

                    case EnumErrorCode.UploadDownloadNotAccepted:
                        {
                            exceptionForTest = new TachographDownloadException("Upload not accepted");
                            break;
                        }

                    case EnumErrorCode.RequestedDataUnavailable:
                        {
                            exceptionForTest = new TachographDownloadException("Requested data unavailable");
                            break;
                        }

                    default:
                        // Any code not listed above, including a failure with no code set, ends up
                        // in this generic message.
                        exceptionForTest = new TachographDownloadException("The tachograph returned an unsupported error code");
                        break;
                }

                throw exceptionForTest;
            }
        }

        /// <summary>
        /// Releases the resources held by the download.
        /// </summary>
        public virtual void Dispose()
        {
            this.Dispose(true);
            // After an explicit Dispose the finalizer is skipped, so Dispose(false) does not run
            // twice.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="Download"/> class.
        /// </summary>
        ~Download()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Disposes of the managed objects.
        /// </summary>
        private void DisposeOfManagedObjects()
        {
        }

        /// <summary>
        /// Disposes of the unmanaged objects.
        /// </summary>
        private void DisposeOfUnmanagedObjects()
        {
        }

        /// <summary>
        /// Releases the resources held by the download.
        /// </summary>
        /// <param name="disposeManagedObjects">Whether the managed objects are to be disposed as well</param>
        protected virtual void Dispose(bool disposeManagedObjects)
        {
            // The flag turns second and later calls into no-ops, including the finalizer after an
            // explicit Dispose.
            if (!_disposing)
            {
                _disposing = true;
                if (disposeManagedObjects)
                {
                    this.DisposeOfManagedObjects();
                }

                this.DisposeOfUnmanagedObjects();
            }
        }
    }
}
