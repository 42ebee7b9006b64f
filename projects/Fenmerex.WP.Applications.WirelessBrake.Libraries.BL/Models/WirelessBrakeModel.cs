/*
 * Drives a wireless brake and reads roller status through a comms port that is borrowed for each
 * operation from CommsAllocationManager. The constructor takes a database provider and a settings
 * provider, and uses the settings once to decide whether the roller counts as a Cuckoo roller.
 * Each brake or status call runs on a task that the caller blocks on. That task requests the port,
 * sends one message, waits with a timeout of 1000 for a reply, and hands the port back in a
 * finally block.
 */
namespace Fenmerex.WP.Applications.WirelessBrake.Libraries.BL.Models
{
    using System;
    using System.ComponentModel.Composition;
    using System.Threading.Tasks;

    using Fenmerex.WP.Applications.WirelessBrake.BL.Interfaces.Models;
    using Fenmerex.WP.Applications.WirelessBrake.Libraries.DA.Interfaces;
    using Fenmerex.WP.Applications.WirelessBrake.Libraries.DA.Interfaces.DataModels;
    using Fenmerex.WP.Applications.WirelessBrake.Libraries.DA.Interfaces.DataProviders;
    using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
    using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
    using Fenmerex.WP.Common.XCut.Enum;

    /// <summary>
    /// CommsAllocationManager comes from the CommsDisposableObject base, since this class does not
    /// declare it.
    /// </summary>
    public class WirelessBrakeModel : CommsDisposableObject, IWirelessBrakeModel
    {                      
        internal ISettingsDataProvider _settingsDataProvider;
        internal IRollingRoadDetails _rollingRoadDetails;
        /// <summary>
        /// Assigned only by RequestComms in this class, so it is null until the first request and
        /// keeps its last value after ReleaseComms.
        /// </summary>
        protected IInterfaceComms MyInterfaceComms;

        /// <summary>
        /// Six-byte payloads sent unchanged with length 6 under BidirTest: this one by
        /// ReleaseWirelessBrake and the next one by ApplyWirelessBrake.
        /// </summary>
        private readonly byte[] BRAKE_OFF_MSG = new byte[] { 0x30, 0x47, 0x00, 0x01, 0x00, 0x78 };
        private readonly byte[] BRAKE_ON_MSG = new byte[] { 0x30, 0x47, 0x00, 0x01, 0x01, 0x79 };

        /// <summary>
        /// Gets or sets the WirelessBrakeDatabaseProvider
        /// </summary>
        protected IWirelessBrakeDatabaseProvider WirelessBrakeDatabaseProvider { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public WirelessBrakeModel(IWirelessBrakeDatabaseProvider databaseProvider, ISettingsDataProvider settingsProvider)
        {
            // Both providers are checked before either is used, because the settings provider is
            // dereferenced below to fetch the rolling road details.
            if (databaseProvider == null)
            {
                throw new ArgumentNullException("databaseProvider");
            }

            if (settingsProvider == null)
            {
                throw new ArgumentNullException("settingsProvider");
            }


            this.WirelessBrakeDatabaseProvider = databaseProvider;
            _settingsDataProvider = settingsProvider;
            // Read once here, and IsCuckooRoller is derived from it only in this constructor, so
            // later settings changes do not alter that flag.
            _rollingRoadDetails = _settingsDataProvider.CurrentRollingRoadDetails;

            // Both conditions must hold. The name must equal "Cuckoo" exactly, since string == is
            // ordinal and case-sensitive, and the country must be Netherlands. For example,
            // "Cuckoo" in any other country gives false, and so does "cuckoo" in the Netherlands.
            if (_rollingRoadDetails.RollingRoadName == "Cuckoo" && this._settingsDataProvider.CurrentCountryId == EnumSupportedCountry.Netherlands)
            {
                IsCuckooRoller = true;
            }
            else
            {
                IsCuckooRoller = false;
            }
        }

        public bool IsCuckooRoller { get; private set; }

        /// <summary>
        /// Is rbt of valid type
        /// </summary>
        /// <returns>True if valid</returns>
        public bool IsValidRbtType()
        {
            // The type name comes from the database provider, and the switch below compares it
            // ordinally with seven fixed names.
            var rbtType = this.WirelessBrakeDatabaseProvider.GetRbtType();
            bool getRbt = false; 
            
            // There is no default case, so any other value leaves getRbt false. That includes null
            // and a differently cased name such as "hartridge".
            switch(rbtType)
            {
                case "SYLELIA 9500":
                    getRbt= true;
                    break;

                case "SYLELIA 9400":
                    getRbt = true;
                    break;

                case "Hartridge":
                    getRbt = true;
                    break;

                case "QUARIREX":
                    getRbt = true;
                    break; 

                case "Actia": 
                    getRbt = true;
                    break; 

                case "Cuckoo": 
                    getRbt = true;
                    break; 

                case "Ixladex":
                    getRbt = true;
                    break;
                
            }

            return getRbt;
        }

        public bool ReleaseWirelessBrake()
        {
            bool result = false;

            // StartNew runs the exchange on another thread and Wait blocks this caller until it
            // ends. An exception thrown inside reaches the caller wrapped in an
            // AggregateException.
            Task.Factory.StartNew(() =>
                {
                    try
                    {
                        RequestComms();                                            
                        MyInterfaceComms.SendMessage(MessageTypes.BidirTest, 6, BRAKE_OFF_MSG);

                        // The result is the negation of WaitForResponse, so true is returned only
                        // when that call returns false. ReadCuckooStatus treats the same false
                        // value as the case where reply data can be read.
                        result = !MyInterfaceComms.WaitForResponse(MessageTypes.BidirAck, 1000, "Waiting for ReleaseWirelessBrake ack ", false);
                    }
                    finally
                    {
                        // Runs even when the send or the wait throws, so the port is handed back
                        // on every path.
                        ReleaseComms();
                    }
                }).Wait();

            return result;
        }

        /// <summary>
        /// ApplyWirelessBrake
        /// </summary>
        /// <returns>True if succeed</returns>
        public bool ApplyWirelessBrake()
        {
            bool result = false;

            // Same request, send, wait and release sequence as ReleaseWirelessBrake, differing
            // only in the payload and the wait text.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    RequestComms();
                    
                    MyInterfaceComms.SendMessage(MessageTypes.BidirTest, 6, BRAKE_ON_MSG);

                    result = !MyInterfaceComms.WaitForResponse(MessageTypes.BidirAck, 1000, "Waiting for ApplyWirelessBrake ack ", false);
                }
                finally
                {
                    ReleaseComms();
                }
            }).Wait();

            return result;
        }

        /// <summary>
        /// Sends a one-byte LaptopSetupRequest and reads the first reply byte as the status. Any
        /// failure to get that byte throws rather than returning false.
        /// </summary>
        public bool ReadCuckooStatus()
        {
            bool result = false;

            Task.Factory.StartNew(() =>
            {
                try
                {
                    RequestComms();

                    MyInterfaceComms.SendMessage(MessageTypes.LaptopSetupRequest, 0x01, new byte[] { 0x01 });

                    // A false return leads to reading ReceivedData, and a true return leads to the
                    // error in the else branch.
                    if(!MyInterfaceComms.WaitForResponse(MessageTypes.LaptopSetupRequest, 1000, "Waiting for Cuckoo Status message", false))
                    {
                        if (MyInterfaceComms.ReceivedData.Length >= 1)
                        {
                            // Convert.ToBoolean on a byte is true for any non-zero value, so 0x01
                            // or 0x02 give true and 0x00 gives false. Bytes after the first are
                            // ignored.
                            result = Convert.ToBoolean(MyInterfaceComms.ReceivedData[0]);
                        }
                        else
                        {
                            // An empty reply is reported as a vehicle communication error, which
                            // is distinct from the no-comms error below.
                            throw new Common.XCut.SyleliaExceptions.SyleliaCommunicationException("Unable to read Cuckoo status", EnumErrorCode.ERR_CANNOT_COMMUNICATE_WITH_VEHICLE, new Common.XCut.SyleliaExceptions.SyleliaAppExtendedExceptionInfo());
                        }
                    }
                    else
                    {
                        throw new Common.XCut.SyleliaExceptions.SyleliaCommunicationException("Unable to read Cuckoo status", EnumErrorCode.ERR_NO_COMMS_ON_SELECTED_COM_PORT, new Common.XCut.SyleliaExceptions.SyleliaAppExtendedExceptionInfo());
                    }
                }
                finally
                {
                    ReleaseComms();
                }
            }).Wait();

            return result;
        }

        /// <summary>
        /// ReleaseComms
        /// </summary>
        public void ReleaseComms()
        {
            // Passes this object so the manager can pair the release with the earlier RequestComms
            // made by the same owner.
            this.CommsAllocationManager.ReleaseComPort(this);
        }

        /// <summary>
        /// RequestComms
        /// </summary>
        private void RequestComms()
        {
            // Each call replaces MyInterfaceComms with whatever the manager returns for this
            // owner, so the field reflects the most recent request.
            this.MyInterfaceComms = this.CommsAllocationManager.RequestComPort(this);
        }

        /// <summary>
        /// Call this method in order to kill off any managed resources held by this (the disposed) object... ie kill off
        /// any disposible member objects
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            base.DisposeOfManagedObjects();
        }

        /// <summary>
        /// Call this method in order to rid the system of any unmanaged objects held by this (the disposed) object...
        /// ie call release in Windows :P
        /// </summary>
        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }

    }
}
