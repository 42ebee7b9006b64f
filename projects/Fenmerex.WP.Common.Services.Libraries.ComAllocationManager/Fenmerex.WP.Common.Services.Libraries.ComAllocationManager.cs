using System;
using System.Configuration;
using System.Diagnostics;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Contracts.ResourceDisposal;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Common.Services.Libraries.ComAllocationManager
{
    /// <summary>
    /// Central service for managing allocation of the com port between 
    /// different internal application services.
    /// </summary>
    public class AllocationManager : IAllocationManager, ICanForceComPortRelease
    {

        #region P/Invoke declarations

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern SafeFileHandle CreateFile(string lpFileName,  
                                                         int dwDesiredAccess, 
                                                         int dwShareMode, 
                                                         IntPtr securityAttrs, 
                                                         int dwCreationDisposition,  
                                                         int dwFlagsAndAttributes,
                                                         IntPtr hTemplateFile);
        #endregion

        #region Private members
        /// <summary>
        /// One counter budget is shared by WaitForPortReleaseComplete, the open retry loop and
        /// EnsureComPortIsFree. Each path resets it to zero after use.
        /// </summary>
        private const byte RETRIES = 20;
        private byte retries = 0;
        private string portInUseBy = string.Empty;
        private ICommsDisposableObject _comPortLeaseHolder;
        private IInterfaceComms _comms;
        private bool debug = false;
        private readonly object _requestLock = new object();

        #endregion Private members

        #region Class initialization

        /// <summary>
        /// Private constructor to enforce the singleton pattern.
        /// </summary>
        private AllocationManager()
        {
            PortInstanceAvailable = true;

            PortReleaseRequested = false; 

            // Hook up the PowerModeChanged event
            SystemEvents.PowerModeChanged += new PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);
        }

        #endregion Class initialization

        #region Class properties

        #region Singleton implementation

        /// <summary>
        /// Holder for the lock object used when creating the instance.
        /// </summary>
        private static object _syncRoot = new object();

        /// <summary>
        /// Volatile ensures that multiple (non locked) read operations will retrieve the currently stored instance.
        /// Since only read operations outside locks are in effect, we don't need to worry about dirty reads.
        /// </summary>
        private static volatile AllocationManager _instance;

        /// <summary>
        /// Instance static member that implements the singleton pattern.
        /// </summary>
        public static AllocationManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock(_syncRoot)
                    {
                        if (_instance == null)
                        {
                            // The second null check inside the lock stops two threads that both
                            // passed the first check from creating two instances.
                            _instance = new AllocationManager();
                        }
                    }
                }

                return _instance;
            }
        }

        #endregion Singleton implementation

        public bool PortInstanceAvailable { get; private set; }

        public bool PortReleaseRequested { get; private set; }

        #endregion Class properties

        #region Class methods

        /// <summary>
        /// This method negotiates for the allocation of the com port.
        /// </summary>
        /// <param name="comPortLeaseHolder">Caller intended as lease holder</param>
        /// <returns>The comms object</returns>
        public IInterfaceComms RequestComPort(ICommsDisposableObject comPortLeaseHolder)
        {
            lock (_requestLock)
            {
            // A missing or unparsable "uidebug" setting leaves debug false. When true, every check
            // and the lease bookkeeping are skipped, but a comms object is still returned.
            bool.TryParse(System.Configuration.ConfigurationManager.AppSettings["uidebug"], out debug);

            if(!debug)
            {
                bool portBusy = true;

            int FILE_FLAG_OVERLAPPED = 0x40000000;

                // Falls back to COM3 when "SerialPort" is absent or empty.
                string portName = (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["SerialPort"])) ? ConfigurationManager.AppSettings["SerialPort"] : "COM3";

                Trace.WriteLine(comPortLeaseHolder.GetType().Name + " is requesting use of the com port");

                // Make sure that we have the appropriate port available to us.
                if (!SerialPort.GetPortNames().Any(x => String.Compare(x, portName, false) == 0))
                {
                    throw new SyleliaCommunicationException(string.Format("{0} port was not found", portName), EnumErrorCode.CommsError, new SyleliaAppExtendedExceptionInfo());
                }

                WaitForPortReleaseComplete();


                // If we have retried too many times in the meantime, throw an SyleliaCommunicationsException
                if (retries >= RETRIES)
                {
                    retries = 0;

                    // The port is in use, throw and SyleliaCommunicationsException to indicate so.
                    throw new SyleliaCommunicationException(String.Format("Com Port is still in use by : {0}.", portInUseBy), EnumErrorCode.CommsError, new SyleliaAppExtendedExceptionInfo());
                }
                else
                {
                    // Reset to zero - we are peforming a new request.
                    retries = 0;
                }

                do
                {
                    // Try to open a com port instance 
                    SafeFileHandle h = CreateFile("\\\\.\\" + portName, 
                                                        unchecked((int)0xC0000000), 
                                                        0, 
                                                        IntPtr.Zero, 
                                                        3, 
                                                        FILE_FLAG_OVERLAPPED, 
                                                        IntPtr.Zero);

                    if (!h.IsInvalid)
                    {
                            // The port was acquired, so  do not try again
                            portBusy = false;
                    }

                    // Important that we release the port immediately
                    h.Dispose();

                    if (portBusy)
                    {
                            Trace.WriteLine("RequestComPort is sleeping");
                            Thread.Sleep(400);
                    }
                }
                while (portBusy && (retries++ < RETRIES));



                // If we have retried too many times in the meantime, throw an SyleliaCommunicationsException
                if (retries >= RETRIES)
                {
                    retries = 0;

                    // The port is in use, throw and SyleliaCommunicationsException to indicate so.
                    throw new SyleliaCommunicationException("Com Port is in use by another application", EnumErrorCode.CommsError, new SyleliaAppExtendedExceptionInfo());
                }
                else
                {
                    // Reset to zero again - we are peforming a new request.
                    retries = 0;
                }

                // The port is available - keep track
                PortInstanceAvailable = false;
                // Kept for the identity check in ReleaseComPort and for forced disposal in
                // EnsureComPortIsFree.
                _comPortLeaseHolder = comPortLeaseHolder;
                portInUseBy = comPortLeaseHolder.GetType().Name;

                Trace.WriteLine(portInUseBy + " is granted use of the com port");
            }

            // Return the comms object
            _comms = new InterfaceComms("", false);
            return _comms;
            }
            
        }

        private void WaitForPortReleaseComplete()
        {
            // Only the "no release requested yet" branch spends retries, at most 20 × 250 ms = 5
            // s. While a release is in progress the wait has no limit, because that release is
            // expected to finish.
            while (!PortInstanceAvailable && (retries < RETRIES))
            {
                // PortReleaseRequested is set by ReleaseComPort(holder) and cleared by
                // ReleaseComPort(ref comms). That makes this inner loop wait until the other call
                // completes.
                if (PortReleaseRequested)
                {
                    // ... give the port time to release - the port release request is in effect
                    while (PortReleaseRequested)
                    {
                        Trace.WriteLine("RequestComPort is waiting - release is in progress");
                        Thread.Sleep(250);
                    }
                }
                else
                {
                    // ... give the port time to release - the port release request has not yet been initiated
                    Trace.WriteLine("Release request not yet received from: " + portInUseBy);
                    retries +=1;
                    Thread.Sleep(250);
                }
            }
        }

        /// <summary>
        /// This method allows for the release of the com port.
        /// </summary>
        /// <param name="comPortLeaseHolder">The communication object to dispose of</param>
        public void ReleaseComPort(ICommsDisposableObject comPortLeaseHolder)
        {
            Trace.WriteLine(this.GetType().Name + ".ReleaseComPort() - Com Port release requested by " + comPortLeaseHolder.GetType().Name);

            // Only the object recorded as the current lease holder can release the port. Calls
            // from anyone else are logged and otherwise ignored.
            if (comPortLeaseHolder.Equals(_comPortLeaseHolder))
            {
                // Copied before the release because ReleaseComPort(ref) clears portInUseBy.
                string portLeaseHolder = portInUseBy;
                // Tells threads waiting in WaitForPortReleaseComplete that a release is in
                // progress. They keep waiting without using up retries.
                PortReleaseRequested = true;

                Trace.WriteLine(portLeaseHolder + " has begun releasing the com port");
                
                ReleaseComPort(ref _comms);

                Trace.WriteLine(portLeaseHolder + " has released the com port");

                
            }
        }

        /// <summary>
        /// This method ensures the com port release. The method checks if the 
        /// caller type is allowed to force the release of the com port.
        /// It then waits until the current lease holder has released the port.
        /// If timed out, the lease holder is disposed of.
        /// </summary>
        /// <param name="caller">The requesting type - used for termination filtering</param>
        /// <param name="releaseReason">Provides a category for the release request - usually error or hard shutdown</param>
        public void EnsureComPortIsFree(Type caller, ComPortForceReleaseReason releaseReason)
        {
            Trace.WriteLine(this.GetType().Name + ".EnsureComPortIsFree() entered.");

            // Only caller types that implement ICanForceComPortRelease may force a release. For
            // any other type this method does nothing.
            if (typeof(ICanForceComPortRelease).IsAssignableFrom(caller))
            {
                WaitForPortReleaseComplete();

                // The holder did not start releasing within the wait budget, so it is disposed
                // directly.
                if (retries >= RETRIES)
                {
                    retries = 0;
                    Trace.WriteLine(GetType().Name + ".EnsureComPortIsFree() : Forced com port release requested by: " + caller.Name + ", stated reason is: " + releaseReason);
                    Trace.WriteLine(GetType().Name + ".EnsureComPortIsFree() : Calling _comPortLeaseHolder.Dispose()");
                    try
                    {
                        _comPortLeaseHolder.Dispose();
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine(GetType().Name + ".EnsureComPortIsFree() : _comPortLeaseHolder.Dispose() failed with the following exception:");
                        Trace.WriteLine(e.ToString());
                        Trace.WriteLine(GetType().Name + " will now force the release of the com port if necessary.");
                        // If the holder's Dispose throws, the comms object is still released and
                        // the port marked free before the exception is passed on.
                        ReleaseComPort(ref _comms);
                        throw;
                    }
                }
                else
                {
                    // Reset to zero - we are peforming a new request.
                    retries = 0;
                }

            Trace.WriteLine(GetType().Name + " has ensured the release of the com port.");
            }
        }

        /// <summary>
        /// Disposes of the comms object and marks the port as available again.
        /// </summary>
        /// <param name="comms">The comms object to dispose of</param>
        private void ReleaseComPort(ref IInterfaceComms comms )
        {
            // The null check makes repeated releases harmless, for example a suspend after a
            // normal release. The availability flags are reset either way.
            if (comms != null)
            {
                comms.Dispose();
                comms = null;
            }

            // The port is available again
            PortInstanceAvailable = true;
            PortReleaseRequested = false;
            portInUseBy = string.Empty;

        }
        #endregion Class methods

        #region Event handling

        /// <summary>
        /// Releases the com port when the system is suspended.
        /// </summary>
        /// <param name="sender">Object that fired the event</param>
        /// <param name="e">Event arguments - in this case a PowerModeChangedEventArgs object</param>
        private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            Trace.WriteLine("[AllocationManager][SystemEvents_PowerModeChanged] - Event Captured : " + e.Mode);

            // On suspend the comms object is disposed and the port marked free without telling the
            // lease holder. _comPortLeaseHolder keeps its old value until the next grant.
            if (e.Mode == PowerModes.Suspend)
            {
                ReleaseComPort(ref _comms);
            }
        }

        #endregion Event handling
    }
}
