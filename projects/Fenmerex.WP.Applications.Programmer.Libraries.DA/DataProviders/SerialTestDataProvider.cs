namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders {
  using System.Collections.Generic;
  using System.Threading;

  using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
  using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
  using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
  using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
  using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
  using Fenmerex.WP.Common.XCut.Enum;
  using Fenmerex.WP.Common.XCut.SyleliaExceptions;
  using Fenmerex.WP.Resources;

  /// <summary>
  /// Represents a class used to listen for test serial data.
  /// </summary>
  public class SerialTestDataProvider : CommsDisposableObject, ISerialTestDataProvider {
    #region Private Variables

    /// <summary>
    /// Contains the actual serial data reply from a tacho.
    /// </summary>
    private readonly TachoSerialData _data = new TachoSerialData();

    /// <summary>
    /// Interface to allow comm control link to BoardComms
    /// </summary>
    private IInterfaceComms interfaceComms;

    /// <summary>
    /// Copied from the interface comms on each GetSerialData call; the setter lets callers
    /// overwrite it between calls.
    /// </summary>
    private bool _timeOutState;

    #endregion Private Variables

    #region Constructors/Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="SerialTestDataProvider"/> class.
    /// </summary>
    public SerialTestDataProvider() {
      // The comms link is requested once per instance and released only through disposal, so each
      // provider holds a port for its whole life.
      this.interfaceComms = this.CommsAllocationManager.RequestComPort(this);
    }

    #endregion Constructors/Destructors

    /// <summary>
    /// Gets a value indicating whether the timeout state has been exceeded.
    /// </summary>
    /// <value>
    /// True if the timeout state has been exceeded, otherwise false.
    /// </value>
    public bool TimeoutState {
      get {
        return this._timeOutState;
      }

      set {
        this._timeOutState = value;
      }
    }

    #region Methods

    /// <summary>
    /// Waits for test message.
    /// </summary>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <exception cref="SyleliaCommunicationException">SerialTestDataProvider::Comms Timeout</exception>
    public void RequestSerialData(CancellationTokenSource cancellationToken) {
      // check if we have been cancelled already.
      if (cancellationToken.IsCancellationRequested) return;

      // clear out anything left over from the interface board.
      this.interfaceComms.ReceivedMessageType = MessageTypes.None;
      // The short wait after clearing the message type gives any stale reply from the board time
      // to arrive before the start request is sent.
      this.interfaceComms.Wait(50);

      // First have to request serial test data from the interface board by sending a message down the chain...
      this.interfaceComms.SendMessage(MessageTypes.SERIAL_START_MESSAGE, 1, true);

      // Now wait for the interface board to acknowledge that it heard us.
      this.interfaceComms.ReceivedMessageType = MessageTypes.None;
      // Clearing ReceivedMessageType first means only an acknowledgement received after the
      // request can match here.
      this.interfaceComms.WaitForResponse(MessageTypes.SERIAL_ACK_MESSAGE, 2500);
      if (this.interfaceComms.ReceivedMessageType == MessageTypes.SERIAL_ACK_MESSAGE) {
        this.interfaceComms.ReceivedMessageType = MessageTypes.None;
        // Cleared again so the later check sees the tacho data message rather than the
        // acknowledgement.
        this.interfaceComms.Wait(50);
        // OK - interface board heard us - now listen for our tacho data...
        this.interfaceComms.WaitForResponse(MessageTypes.SERIAL_START_MESSAGE, 2500);
      }
      else {
        // Any reply other than the acknowledgement, including a timeout, ends up here before the
        // cancellation check below.
        throw new SyleliaCommunicationException("Interface board did not acknowledge serial start message", EnumErrorCode.SerialCancelFailure, new SyleliaAppExtendedExceptionInfo());
      }

      // check if we timed out.
      if (cancellationToken.IsCancellationRequested) return;
      // Cancellation is checked before the timeout flag, so a cancelled wait returns quietly even
      // if it also timed out.
      if (this.interfaceComms.TimeoutState == true) throw new SyleliaCommunicationException("SerialTestDataProvider::Comms Timeout", EnumErrorCode.SerialTimeOut, new SyleliaAppExtendedExceptionInfo());
    }

    /// <summary>
    /// Gets the serial data received after a call to RequestSerialData was made.
    /// </summary>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <exception cref="SyleliaCommunicationException">Interface comms timed out waiting for serial data</exception>
    public ITachoSerialData GetSerialData(CancellationTokenSource cancellationToken) {
      // Returns null on cancellation, so callers must handle a null result as well as a thrown
      // timeout.
      if (cancellationToken.IsCancellationRequested) return null;

      List<byte[]> results = new List<byte[]>();
      // Mirrors the comms timeout flag so callers can read it from this provider after the call.
      this.TimeoutState = this.interfaceComms.TimeoutState;

      if (this.interfaceComms.TimeoutState == false) {
        byte[] data = this.interfaceComms.ReceivedData;
        // The message kind is known only from the payload length; any other length is tagged
        // Unknown.
        switch (data.Length) {
          // Radio
          case 16:
            this._data.DataType = EnumSerialDataType.Radio;
            results.Add(data);
            this._data.ReceivedData = results;
            break;

          // GPS
          case 12:
            this._data.DataType = EnumSerialDataType.Gps;
            results.Add(data);
            this._data.ReceivedData = results;
            break;

          // FMS
          case 25:
            this._data.DataType = EnumSerialDataType.FMS;
            results.Add(data);
            this._data.ReceivedData = results;
            break;

          // MessageBoard
          case 45:
          // Message board payloads vary from 45 to 48 bytes and are all classed the same.
          case 46:
          case 47:
          case 48:
            this._data.DataType = EnumSerialDataType.MsgBoard;
            results.Add(data);
            this._data.ReceivedData = results;
            break;
          default:
            // ReceivedData is left as it was, so an Unknown result may still carry the bytes from
            // a previous message.
            this._data.DataType = EnumSerialDataType.Unknown;
            break;
        }

        // The same TachoSerialData instance is returned every call, so a caller holding an earlier
        // result sees it change.
        return this._data;
      }

      // if the cancellation token was asserted, return nothing regardless of the timeout flag.
      if (cancellationToken.IsCancellationRequested) return null;

      // else, throw the exception...
      throw new SyleliaCommunicationException("Interface comms timed out waiting for serial data", EnumErrorCode.SerialTimeOut, new SyleliaAppExtendedExceptionInfo());
    }
    #endregion
    public void CloseInterfaceComms() {
      
    }

    #region Cleanup Methods

    /// <summary>
    /// Disposes of managed objects.
    /// </summary>
    protected override void DisposeOfManagedObjects() {
      // Disposal sends the serial start message with false before releasing the port, returning
      // the board to normal operation.
      if (this.interfaceComms != null) {
        // Forcing normal operation...
        this.interfaceComms.ReceivedMessageType = MessageTypes.None;
        this.interfaceComms.Wait(50);
        this.interfaceComms.SendMessage(MessageTypes.SERIAL_START_MESSAGE, 1, false);
        // The acknowledgement result is not checked, so disposal goes on even if the board does
        // not answer.
        this.interfaceComms.WaitForResponse(MessageTypes.SERIAL_ACK_MESSAGE, 2500);
      }

      base.DisposeOfManagedObjects();
    }

    /// <summary>
    /// Disposes of unmanaged objects.
    /// </summary>
    protected override void DisposeOfUnmanagedObjects() {
      base.DisposeOfUnmanagedObjects();
    }

    #endregion
  }
}
