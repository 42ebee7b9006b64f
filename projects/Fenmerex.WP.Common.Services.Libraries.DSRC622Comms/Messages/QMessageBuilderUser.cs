using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Enumerations;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Messages
{
    /// <summary>
    /// Constructs common QDSRC622 Requests messages.
    /// </summary>
    public class QMessageBuilderUser : IQMessageBuilderUser
    {       
        /// <summary>
        /// Builds the ParamListRq message.
        /// id int. This will be the id that will be used for tracking for all outbounds.
        /// </summary>
        public IQMessage GetParameterListRequest(int id)
        {
            // The serialised root and the returned object are separate instances. Only the first
            // is serialised into JSONMessage, so both must carry the same request.
            ParamListRqRoot paramListRqRoot = new ParamListRqRoot();
            ParamListRq paramListRq = new ParamListRq();

            paramListRq.Id = id;

            paramListRqRoot.ParamList_Rq = paramListRq;

            IQMessage qMessage = new ParamListRqRoot()
            {
                MessageName = "ParamListRequest",
                MessageType = Enumerations.Enumerations.QMessageType.Request,
                ParamList_Rq = paramListRq,
                JSONMessage = JsonConvert.SerializeObject(paramListRqRoot) + "\r"
            };

            return qMessage;
        }

        /// <summary>
        /// Builds the ParamSetRq.
        /// id int. This will be the id that will be used for tracking for all outbounds.
        /// "ParameterName":"string", The Name of the parameter to set (mand)
        /// "ParameterValue":int The value of the parameter to set (mand)
        /// </summary>
        public IQMessage SetParameterRequest(int id, string propertyName, int propertyValue)
        {
            ParamSetRqRoot paramSetRqRoot = new ParamSetRqRoot();
            ParamSetRqData paramSetRqData = new ParamSetRqData();
            paramSetRqData.ParameterName = propertyName;
            paramSetRqData.ParameterValue = propertyValue;

            ParamSetRq paramSetRq = new ParamSetRq();
            paramSetRq.Id = id;
            paramSetRq.ParamSetRqDataElement = paramSetRqData;

            paramSetRqRoot.ParamSet_Rq = paramSetRq;

            IQMessage qMessage = new ParamSetRqRoot()
            {
                MessageName = "ParamSetRequest",
                MessageType = Enumerations.Enumerations.QMessageType.Request,
                ParamSet_Rq = paramSetRq,
                JSONMessage = JsonConvert.SerializeObject(paramSetRqRoot) + "\r"
            };
            return qMessage;
        }

        /// <summary>
        /// Builds the PingRq message.
        /// id int. This will be the id that will be used for tracking for all outbounds.
        /// </summary>
        public IQMessage GetPingRequest(int id)
        {
            PingRqRoot pingRqRoot = new PingRqRoot();
            PingRq pingRq = new PingRq();

            pingRq.Id = id;

            pingRqRoot.Ping_Rq = pingRq;

            IQMessage qMessage = new PingRqRoot()
            {
                MessageName = "PingRequest",
                MessageType = Enumerations.Enumerations.QMessageType.Request,
                Ping_Rq = pingRq,
                JSONMessage = JsonConvert.SerializeObject(pingRqRoot) + "\r"
            };
            return qMessage;
        }

        /// <summary>
        /// Builds the TimeGetRq message.
        /// id int. This will be the id that will be used for tracking for all outbounds.
        /// </summary>
        public IQMessage GetTimeRequest(int id)
        {
            TimeGetRqRoot timeGetRqRoot = new TimeGetRqRoot();
            TimeGetRq timeGetRq = new TimeGetRq();

            timeGetRq.Id = id;

            timeGetRqRoot.TimeGet_Rq = timeGetRq;

            IQMessage qMessage = new TimeGetRqRoot()
            {
                MessageName = "TimeGetRequest",
                MessageType = Enumerations.Enumerations.QMessageType.Request,
                TimeGet_Rq = timeGetRq,
                JSONMessage = JsonConvert.SerializeObject(timeGetRqRoot) + "\r"
            };
            return qMessage;
        }

        /// <summary>
        /// Builds the TimeSetRq.
        /// id int. This will be the id that will be used for tracking for all outbounds.
        /// </summary>
        public IQMessage SetTimeRequest(int id, string dateTime)
        {
            TimeSetRqRoot timeSetRqRoot = new TimeSetRqRoot();
            TimeSetRqData timeSetRqData = new TimeSetRqData();
            timeSetRqData.DateTimeValue = dateTime;

            TimeSetRq timeSetRq = new TimeSetRq();
            timeSetRq.Id = id;
            timeSetRq.TimeSetRqDataElement = timeSetRqData;

            timeSetRqRoot.TimeSet_Rq = timeSetRq;

            IQMessage qMessage = new TimeSetRqRoot()
            {
                MessageName = "TimeSetRequest",
                MessageType = Enumerations.Enumerations.QMessageType.Request,
                TimeSet_Rq = timeSetRq,
                JSONMessage = JsonConvert.SerializeObject(timeSetRqRoot) + "\r"
            };
            return qMessage;
        }

        /// <summary>
        /// Builds the StatusListRq message.
        /// id int. This will be the id that will be used for tracking for all outbounds.
        /// </summary>
        public IQMessage GetStatusListRequest(int id)
        {
            StatusListRqRoot statusListRqRoot = new StatusListRqRoot();
            StatusListRq statusListRq = new StatusListRq();

            statusListRq.Id = id;

            statusListRqRoot.StatusList_Rq = statusListRq;

            IQMessage qMessage = new StatusListRqRoot()
            {
                MessageName = "StatusListRequest",
                MessageType = Enumerations.Enumerations.QMessageType.Request,
                StatusList_Rq = statusListRq,
                JSONMessage = JsonConvert.SerializeObject(statusListRqRoot) + "\r"
            };
            return qMessage;
        }

        /// <summary>
        /// Builds the RestartRq message.
        /// id int. This will be the id that will be used for tracking for all outbounds.
        /// </summary>
        public IQMessage RestartRequest(int id)
        {
            RestartRqRoot restartRqRoot = new RestartRqRoot();
            RestartRq restartRq = new RestartRq();

            restartRq.Id = id;

            restartRqRoot.Restart_Rq = restartRq;

            IQMessage qMessage = new RestartRqRoot()
            {
                MessageName = "RestartRequest",
                MessageType = Enumerations.Enumerations.QMessageType.Request,
                Restart_Rq = restartRq,
                JSONMessage = JsonConvert.SerializeObject(restartRqRoot) + "\r"
            };
            return qMessage;
        }

        /// <summary>
        /// Builds the BstTestRq message.
        /// id int. This will be the id that will be used for tracking for all outbounds.
        /// "Runs":int, the number of runs (mand)
        /// "Bsts":int, a counter to track the messages (mand)
        /// </summary>
        public IQMessage BstTestRequest(int id, int runs, int bsts)
        {
            BstTestRqRoot bstTestRqRoot = new BstTestRqRoot();
            BstTestRqData bstTestRqData = new BstTestRqData();
            bstTestRqData.Runs = runs;
            bstTestRqData.Bsts = bsts;

            BstTestRq bstTestRq = new BstTestRq();
            bstTestRq.Id = id;
            bstTestRq.BstTestRqDataElement = bstTestRqData;
            
            bstTestRqRoot.BstTest_Rq = bstTestRq;

            IQMessage qMessage = new BstTestRqRoot()
            {
                MessageName = "BstTestRequest",
                MessageType = Enumerations.Enumerations.QMessageType.Request,
                BstTest_Rq = bstTestRq,
                JSONMessage = JsonConvert.SerializeObject(bstTestRqRoot) + "\r"
            };
            return qMessage;            
        }

        /// <summary>
        /// Builds the BstStopRq.
        /// id int. This will be the id that will be used for tracking for all outbounds.
        /// "Sid":int, the session id of the session to stop. (mand)
        /// </summary>
        public IQMessage BstStopRequest(int id, int sid)
        {
            BstStopRqRoot bstStopRqRoot = new BstStopRqRoot();
            BstStopRqData bstStopRqData = new BstStopRqData();
            bstStopRqData.Sid = sid;

            BstStopRq bstStopRq = new BstStopRq();
            bstStopRq.Id = id;
            bstStopRq.BstStopRqDataElement = bstStopRqData;

            bstStopRqRoot.BstStop_Rq = bstStopRq;

            IQMessage qMessage = new BstStopRqRoot()
            {
                MessageName = "BstStopRequest",
                MessageType = Enumerations.Enumerations.QMessageType.Request,
                BstStop_Rq = bstStopRq,
                JSONMessage = JsonConvert.SerializeObject(bstStopRqRoot) + "\r"
            };
            return qMessage;
        }

        /// <summary>
        /// Builds the TransModelListRq message.
        /// id int. This will be the id that will be used for tracking for all outbounds.
        /// </summary>
        public IQMessage TransModelListRequest(int id)
        {
            TransModelListRqRoot transModelListRqRoot = new TransModelListRqRoot();
            TransModelListRq transModelListRq = new TransModelListRq();

            transModelListRq.Id = id;

            transModelListRqRoot.TransModelList_Rq = transModelListRq;

            IQMessage qMessage = new TransModelListRqRoot()
            {
                MessageName = "TransModelListRequest",
                MessageType = Enumerations.Enumerations.QMessageType.Request,
                TransModelList_Rq = transModelListRq,
                JSONMessage = JsonConvert.SerializeObject(transModelListRqRoot) + "\r"
            };
            return qMessage;
        }

        /// <summary>
        /// Builds the TransactionBufferClearRq message.
        /// id int. This will be the id that will be used for tracking for all outbounds.
        /// </summary>
        public IQMessage TransactionBufferClearRequest(int id)
        {
            TransBufClearRqRoot transBufClearRqRoot = new TransBufClearRqRoot();
            TransBufClearRq transBufClearRq = new TransBufClearRq();

            transBufClearRq.Id = id;

            transBufClearRqRoot.TransBufClear_Rq = transBufClearRq;

            IQMessage qMessage = new TransBufClearRqRoot()
            {
                MessageName = "TransBufClearRequest",
                MessageType = Enumerations.Enumerations.QMessageType.Request,
                TransBufClear_Rq = transBufClearRq,
                JSONMessage = JsonConvert.SerializeObject(transBufClearRqRoot) + "\r"
            };
            return qMessage;
        }

        /// <summary>
        /// Builds the TransStopRq message.
        /// id int. This will be the id that will be used for tracking for all outbounds.
        /// </summary>
        public IQMessage TransactionStopRequest(int id)
        {
            TransStopRqRoot transStopRqRoot = new TransStopRqRoot();
            TransStopRq transStopRq = new TransStopRq();

            transStopRq.Id = id;

            transStopRqRoot.TransStop_Rq = transStopRq;

            IQMessage qMessage = new TransStopRqRoot()
            {
                MessageName = "TransStopRequest",
                MessageType = Enumerations.Enumerations.QMessageType.Request,
                TransStop_Rq = transStopRq,
                JSONMessage = JsonConvert.SerializeObject(transStopRqRoot) + "\r"
            };
            return qMessage;
        }

        /// <summary>
        /// Builds the TransStartRq message.
        /// id int. This will be the id that will be used for tracking for all outbounds.
        /// </summary>
        public IQMessage TransactionStartRequest(int id)
        {
            TransStartRqRoot transStartRqRoot = new TransStartRqRoot();
            TransStartRq transStartRq = new TransStartRq();

            transStartRq.Id = id;

            transStartRqRoot.TransStart_Rq = transStartRq;

            IQMessage qMessage = new TransStartRqRoot()
            {
                MessageName = "TransStartRequest",
                MessageType = Enumerations.Enumerations.QMessageType.Request,
                TransStart_Rq = transStartRq,
                JSONMessage = JsonConvert.SerializeObject(transStartRqRoot) + "\r"
            };
            return qMessage;
        }

        /// <summary>
        /// Builds the TransStartRq ECHO message.
        /// id int. This will be the id that will be used for tracking for all outbounds.
        /// </summary>
        public IQMessage TransactionEchoStartRequest(int id)
        {
            // 61459 or ECHO_REPEAT_f013
            TransEchoStartRqRoot transEchoStartRqRoot = new TransEchoStartRqRoot();
            // An echo transaction always asks for 25 runs without restarting. The model 61459 is
            // what IsEchoRequest looks for.
            TransEchoStartDataParams transEchoStartDataParams = new TransEchoStartDataParams();
            transEchoStartDataParams.Runs = 25;

            TransEchoStartData transEchoStartData = new TransEchoStartData();
            transEchoStartData.Model = 61459;
            // Restart is fixed to false for both echo and extended-run starts.
            transEchoStartData.Restart = false;
            transEchoStartData.TransEchoDataParamsElement = transEchoStartDataParams;

            TransEchoStartRq transEchoStartRq = new TransEchoStartRq();
            transEchoStartRq.Id = id;
            transEchoStartRq.TransEchoStartDataElement = transEchoStartData;

            transEchoStartRqRoot.TransEchoStart_Rq = transEchoStartRq;

            IQMessage qMessage = new TransEchoStartRqRoot()
            {
                MessageName = "TransEchoStartRequest",
                MessageType = Enumerations.Enumerations.QMessageType.Request,
                TransEchoStart_Rq = transEchoStartRq,
                JSONMessage = JsonConvert.SerializeObject(transEchoStartRqRoot) + "\r"
            };

            return qMessage;
        }

        /// <summary>
        /// Builds the TransStartRq EXT_RTM message.
        /// id int. This will be the id that will be used for tracking for all outbounds.
        /// </summary>
        public IQMessage TransactionLongStartRequest(int id)
        {
            // 61460 or RTM_REPEAT_f014
            TransLongStartRqRoot tranLongStartRqRoot = new TransLongStartRqRoot();
            // An extended-run transaction always asks for 1000 runs with model 61460, which
            // IsExtendedRtmRequest detects.
            TransLongStartDataParams transLongStartDataParams = new TransLongStartDataParams();
            transLongStartDataParams.Runs = 1000;

            TransLongStartData transLongStartData = new TransLongStartData();
            transLongStartData.Model = 61460;
            transLongStartData.Restart = false;
            transLongStartData.TransLongDataParamsElement = transLongStartDataParams;

            TransLongStartRq transLongStartRq = new TransLongStartRq();
            transLongStartRq.Id = id;
            transLongStartRq.TransLongStartDataElement = transLongStartData;

            tranLongStartRqRoot.TransLongStart_Rq = transLongStartRq;

            IQMessage qMessage = new TransLongStartRqRoot()
            {
                MessageName = "TransLongStartRequest",
                MessageType = Enumerations.Enumerations.QMessageType.Request,
                TransLongStart_Rq = transLongStartRq,
                JSONMessage = JsonConvert.SerializeObject(tranLongStartRqRoot) + "\r"
            };
            return qMessage;
        }

        /// <summary>
        /// Builds the FileGetRq.
        /// id int. This will be the id that will be used for tracking for all outbounds.
        /// "FilePath":"string" Is the path and name of the file to be sent in response to the request, e.g. "data/qmplog.csv". (mand)
        /// </summary>
        public IQMessage FileGetRequest(int id, string filePath)
        {
            FileGetRqRoot fileGetRqRoot = new FileGetRqRoot();
            FileGetRqData fileGetRqData = new FileGetRqData();
            fileGetRqData.FilePath = filePath;

            FileGetRq fileGetRq = new FileGetRq();
            fileGetRq.Id = id;
            fileGetRq.FileGetRqDataElement = fileGetRqData;

            fileGetRqRoot.FileGet_Rq = fileGetRq;

            IQMessage qMessage = new FileGetRqRoot()
            {
                MessageName = "FileGetRequest",
                MessageType = Enumerations.Enumerations.QMessageType.Request,
                FileGet_Rq = fileGetRq,
                JSONMessage = JsonConvert.SerializeObject(fileGetRqRoot) + "\r"
            };
            return qMessage;
        }

        /// <summary>
        /// Builds the FileData notification.
        /// </summary>
        public IQMessage FileDataNotification(int id, int sessionId, int chunk, int size)
        {
            FileDataRoot fileDataRq = new FileDataRoot();
            FileDataData fileDataRqData = new FileDataData();
            fileDataRqData.SessionId = sessionId;
            fileDataRqData.Chunk = chunk;
            fileDataRqData.DataSize = size;

            FileData fileDataT = new FileData();
            fileDataT.Id = id;
            fileDataT.FileDataDataElement = fileDataRqData;

            fileDataRq.FileData = fileDataT;

            // FileData and FileReport are built as notifications, not requests, so they carry the
            // Notification type.
            IQMessage qMessage = new FileDataRoot()
            {
                MessageName = "FileData",
                MessageType = Enumerations.Enumerations.QMessageType.Notification,
                FileData = fileDataT,
                JSONMessage = JsonConvert.SerializeObject(fileDataRq) + "\r"
            };
            return qMessage;
        }

        /// <summary>
        /// Builds the FileReport notification.
        /// </summary>
        public IQMessage FileReportNotification(int id, int sessionId, string filePath, int size)
        {
            FileReportRoot fileReportRq = new FileReportRoot();
            FileReportData fileReportRqData = new FileReportData();
            fileReportRqData.SessionId = sessionId;
            fileReportRqData.FilePath = filePath;
            fileReportRqData.Size = size;

            FileReport fileReportT = new FileReport();
            fileReportT.Id = id;
            fileReportT.FileReportDataElement = fileReportRqData;

            fileReportRq.FileReport = fileReportT;

            IQMessage qMessage = new FileReportRoot()
            {
                MessageName = "FileReport",
                MessageType = Enumerations.Enumerations.QMessageType.Notification,
                FileReport = fileReportT,
                JSONMessage = JsonConvert.SerializeObject(fileReportRq) + "\r"
            };
            return qMessage;
        }

        /// <summary>
        /// Builds the keep alive message.
        /// </summary>
        public IQMessage GetKeepAliveMessage()
        {
            // The keep-alive is a fixed literal, not serialised JSON. It still starts with a brace
            // and ends with a carriage return like the other messages.
            IQMessage qMessage = new KeepAlive();
            qMessage.JSONMessage = "{xyz}\r";
            return qMessage;
        }
    }
}
