/*
 * Drives a serial data test. It asks the provider to request data, polls it for readings, and
 * parses each reading into one reused TachoAgnosticSerialData instance. The tacho type is read
 * once at construction, and both the title and TachoType come from that snapshot. CommsState is
 * set true after a request and false after CloseInterfaceComms disposes the provider.
 */
using System.Threading;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public class SerialDataTestModel : ISerialDataTestModel
    {
        /// <summary>
        /// One instance is parsed into on every successful GenerateContext call, so callers get
        /// back the same object each time.
        /// </summary>
        private TachoAgnosticSerialData _data = new TachoAgnosticSerialData();
        private readonly ISerialTestDataProvider _serialDataProvider;
        private readonly ITachoType _tachoType;
        private readonly ITachoDataProvider _tachoDataProvider;

        public string Title
        {
            get { return GetTitle(); }
        }
        public ITachoType TachoType
        { 
            get 
            { 
                return _tachoType; 
            } 
        }

        public bool CommsState { get; set; }

        public SerialDataTestModel(ITachoDataProvider tachoDataProvider, ISerialTestDataProvider serialTestDataProvider)
        {
          
            _serialDataProvider = serialTestDataProvider;
            _tachoDataProvider = tachoDataProvider;
            // Read once, so a change in the database after construction is not reflected.
            _tachoType = _tachoDataProvider.GetTachoTypeFromDB();
        }

        private string GetTitle()
        {
            // The resource text is concatenated into the format string, so any braces in it would
            // be treated as placeholders. The result is "<name id> <resource text>".
            return string.Format("{0} "+ WPResources.SERIALDATA, _tachoType.TachoNameId);
        }

        public TachoAgnosticSerialData GenerateContext(CancellationTokenSource canellationToken)
        {
            // Cancellation is checked before and after the provider call. Data that arrives after
            // cancellation is dropped and null is returned.
            if (canellationToken.IsCancellationRequested)
                return null;

            ITachoSerialData serialData = _serialDataProvider.GetSerialData(canellationToken);
            // The timeout flag is read straight after GetSerialData. A timed-out read yields null
            // even when data is non-null.
            bool bTimeout = _serialDataProvider.TimeoutState;
            if (canellationToken.IsCancellationRequested)
                return null;

      
            if (serialData != null)
            {
                if(!bTimeout)
                {
                    if (canellationToken.IsCancellationRequested)
                        return null;

                    // Fills the shared _data in place. The token lets the parser observe
                    // cancellation.
                    SerialDataParser.Parse(serialData, ref _data, canellationToken);
                    return _data;
                }
            }
            return null;
        }

        public void RequestSerialData(CancellationTokenSource cancellationToken)
        {
            _serialDataProvider.RequestSerialData(cancellationToken);

            // Set only after RequestSerialData returns, so if the request throws, the flag stays
            // unchanged.
            CommsState = true;
        }

        public void CloseInterfaceComms()
        {
            //Close the interface comms, releasing the interface resource, its connection to WorkshopComms DCOM and its connection to the Tacho.
            _serialDataProvider.Dispose();

            // Set after disposal. The provider is not recreated, so this instance cannot request
            // data again.
            CommsState = false;
        }
    }
}
