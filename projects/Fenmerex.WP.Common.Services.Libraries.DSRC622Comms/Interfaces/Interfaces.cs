// The DSRC622Comms.Interfaces contracts, missing from the first commit, written from their implementations in
// part 088 and from their callers (parts 006, 030, 096, 149).
using System;
using System.Collections.Generic;
using System.IO.Ports;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Models;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces
{
    /// <summary>
    /// A JSON message exchanged with the RSE622; the members here are queue details kept out of the JSON.
    /// </summary>
    public interface IQMessage
    {
        string MessageName { get; set; }

        /// <summary>The concrete model type name, set by each model's constructor.</summary>
        string InheritedType { get; }

        Enumerations.Enumerations.QMessageType MessageType { get; set; }

        string JSONMessage { get; set; }

        int ErrorCode { get; set; }
    }

    public interface IPortConfiguration
    {
        string PortName { get; set; }

        int BaudRate { get; set; }

        Parity Parity { get; set; }

        int DataBits { get; set; }

        StopBits StopBits { get; set; }

        bool RtsEnable { get; set; }

        bool DtrEnable { get; set; }

        Handshake Handshake { get; set; }

        int ReadTimeout { get; set; }

        int WriteTimeout { get; set; }

        /// <summary>Resets every setting to an empty or zero value.</summary>
        void ClearPortSettings();
    }

    public interface IQSerialComms : IDisposable
    {
        event EventHandler<QNotifyEventArgs> DataReceived;

        event EventHandler<QNotifyEventArgs> StatusChanged;

        bool IsPortOpen { get; }

        IQSerialComms SetPortConfiguration(IPortConfiguration portConfiguration);

        void OpenPort();

        void ClosePort();

        void Send(string writeData);
    }

    public interface IQMessageQueue : IDisposable
    {
        event EventHandler<QNotifyEventArgs> NotifyEvent;

        IQMessageQueue SetComPort(IQSerialComms qSerialComms);

        void StartMessageProcessor();

        void StopMessageProcessor();

        void Add(IQMessage qMessage);

        void OnStatusChanged(object sender, QNotifyEventArgs e);
    }

    public interface IQMessageReceiver : IDisposable
    {
        event EventHandler<QMessageEventArgs> MessageCompleted;

        event EventHandler<QNotifyEventArgs> StatusChanged;

        void OnDataReceived(object sender, QNotifyEventArgs e);

        void OnStatusChanged(object sender, QNotifyEventArgs e);
    }

    /// <summary>
    /// Classifies one received JSON frame.
    /// </summary>
    public interface IQMessageBuilderPort
    {
        string JsonMessage { get; set; }

        Enumerations.Enumerations.QMessageType GetMessageType();

        string GetMessageName();

        bool IsValidFormat();

        int GetErrorCode();

        bool IsEchoResponse();

        bool IsExtendedRtmResponse();

        bool IsEchoRequest();

        bool IsExtendedRtmRequest();

        int GetMessageId();
    }

    public interface IQMessageDeserialize
    {
        IQMessage DeserializeJson(string jsonMessage, string messageIdentifier);
    }

    /// <summary>
    /// Builds the JSON requests sent to the RSE622.
    /// </summary>
    public interface IQMessageBuilderUser
    {
        IQMessage GetParameterListRequest(int id);

        IQMessage SetParameterRequest(int id, string propertyName, int propertyValue);

        IQMessage GetPingRequest(int id);

        IQMessage GetTimeRequest(int id);

        IQMessage SetTimeRequest(int id, string dateTime);

        IQMessage GetStatusListRequest(int id);

        IQMessage RestartRequest(int id);

        IQMessage BstTestRequest(int id, int runs, int bsts);

        IQMessage BstStopRequest(int id, int sid);

        IQMessage TransModelListRequest(int id);

        IQMessage TransactionBufferClearRequest(int id);

        IQMessage TransactionStopRequest(int id);

        IQMessage TransactionStartRequest(int id);

        IQMessage TransactionEchoStartRequest(int id);

        IQMessage TransactionLongStartRequest(int id);

        IQMessage FileGetRequest(int id, string filePath);

        IQMessage FileDataNotification(int id, int sessionId, int chunk, int size);

        IQMessage FileReportNotification(int id, int sessionId, string filePath, int size);

        IQMessage GetKeepAliveMessage();
    }

    /// <summary>
    /// Hands out the id of each request, so that responses can be matched to requests.
    /// </summary>
    public interface IIdRepository
    {
        int GetNextId();
    }

    /// <summary>
    /// Lists the serial ports on which an RSE622 may be found.
    /// </summary>
    public interface IPortRepository
    {
        IList<string> GetPortList();
    }
}
