using System;
using Caliburn.Micro;
using log4net;
using ILog = Caliburn.Micro.ILog;
using LogManager = log4net.LogManager;

namespace OptimoLogger.Logger
{
    /// <summary>
    /// Implementation of <see cref="ILog"/> interface for logging using log4net framework.
    /// </summary>
    public class Log4NetLogger : ILog
    {
        /// <summary>
        /// One log4net logger per wrapped type, so entries carry that type's name.
        /// </summary>
        private readonly log4net.ILog innerLogger;

        /// <summary>
        /// Initializes a new instance of the <see cref="Log4NetLogger"/> class.
        /// </summary>
        /// <param name="type">The type.</param>
        public Log4NetLogger(Type type)
        {
            innerLogger = LogManager.GetLogger(type);
        }

        /// <summary>
        /// Logs as error
        /// </summary>
        public void Error(Exception exception)
        {
            // The message text is the exception's Message, and the exception itself goes along so
            // its stack trace reaches the log; a null exception throws here.
            innerLogger.Error(exception.Message, exception);
        }

        /// <summary>
        /// Logs as info
        /// </summary>
        /// <param name="format"></param>
        /// <param name="args"></param>
        public void Info(string format, params object[] args)
        {
            // The format and args follow String.Format rules.
            innerLogger.InfoFormat(format,args);
        }


        /// <summary>
        ///  Logs as warn
        /// </summary>
        /// <param name="format"></param>
        /// <param name="args"></param>
        public void Warn(string format, params object[] args)
        {
            innerLogger.WarnFormat(format,args);
        }
    }
}
