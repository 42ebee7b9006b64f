/*
 * Wraps one shared SerialPort that sends strings and reads replies on a background thread, raising
 * DataReceived for each chunk read. SetPortConfiguration must run first: it creates the port on
 * first use, closes it and copies the settings. OpenPort and Send use that port directly. OpenPort
 * opens the port and starts the read thread. ReadPort loops over blocking reads, decodes ASCII and
 * drops keep-alive frames. ClosePort and Dispose stop the loop by clearing continueRead and
 * readThread, which the loop checks on every pass.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Models;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Comms
{
    /// <inheritdoc />
    public sealed class QSerialComms : IQSerialComms, IDisposable
    {
        /// <summary>
        /// Created once when the type initialises; the private constructor means Instance is the
        /// only way to reach it.
        /// </summary>
        private readonly static QSerialComms instance = new QSerialComms();
        private SerialPort serialPort;
        private Thread readThread;
        /// <summary>
        /// Volatile so the read thread sees the stop flag cleared by another thread.
        /// </summary>
        private volatile bool continueRead;
        public event EventHandler<QNotifyEventArgs> DataReceived;
        public event EventHandler<QNotifyEventArgs> StatusChanged;

        private QSerialComms()
        {
        }

        public static QSerialComms Instance
        {
            get { return instance; }
        }

        /// <inheritdoc />
        public IQSerialComms SetPortConfiguration(IPortConfiguration portConfiguration)
        {
            // Only the first call creates the port; later calls reconfigure the same SerialPort
            // object.
            if (serialPort == null)
            {
                serialPort = new SerialPort();
            }

            // SerialPort refuses a PortName change while open, so the port is closed (and its
            // reader stopped) before settings are applied.
            ClosePort();

            // Eight settings are copied here; RtsEnable and DtrEnable on the configuration are not
            // read.
            serialPort.PortName = portConfiguration.PortName;
            serialPort.BaudRate = portConfiguration.BaudRate;
            serialPort.Parity = portConfiguration.Parity;
            serialPort.DataBits = portConfiguration.DataBits;
            serialPort.StopBits = portConfiguration.StopBits;
            serialPort.Handshake = portConfiguration.Handshake;
            serialPort.ReadTimeout = portConfiguration.ReadTimeout;
            serialPort.WriteTimeout = portConfiguration.WriteTimeout;

            // Returning this lets the caller keep working on the same singleton in one expression.
            return this;
        }

        /// <inheritdoc />
        public bool IsPortOpen
        {
            get
            {
                if (serialPort != null)
                {
                    return serialPort.IsOpen;
                }
                return false;
            }
        }

        /// <inheritdoc />
        public void OpenPort()
        {
            try
            {
                // If SetPortConfiguration was never called, serialPort is null and the resulting
                // exception goes through the general handler below.
                if (!serialPort.IsOpen)
                {
                    serialPort.Open();
                }
                // Runs even when the port was already open; StartPortRead's flag check keeps it to
                // one reader thread.
                StartPortRead();
            }
            catch (IOException)
            {
                // Each handler reports through Trace and StatusChanged, then rethrows so the
                // caller still gets the original exception.
                Trace.WriteLine(string.Format("IO Exception Error Occurred {0} Does Not Exist", serialPort.PortName));
                StatusChanged?.Invoke(this, new QNotifyEventArgs(string.Format("Error Occurred {0} Does Not Exist", serialPort.PortName)));
                throw;
            }
            catch (UnauthorizedAccessException)
            {
                Trace.WriteLine(string.Format("UnauthorizedAccessException Error Occurred {0} is Already in Use", serialPort.PortName));
                StatusChanged?.Invoke(this, new QNotifyEventArgs(string.Format("Error Occurred {0} is Already in Use", serialPort.PortName)));
                throw;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format(string.Format("Error Occurred {0}", ex.ToString())));
                StatusChanged?.Invoke(this, new QNotifyEventArgs(string.Format("Error Occurred {0}", ex.ToString())));
                throw;
            }
        }

        /// <inheritdoc />
        public void ClosePort()
        {
            if (serialPort != null)
            {
                // The flag is cleared before Close, so when closing makes a pending Read fail, the
                // loop exits on its next check rather than reading again.
                StopPortRead();
                if (serialPort.IsOpen)
                {
                    serialPort.Close();
                }
            }
        }

        public void Send(string writeData)
        {
            if (!IsPortOpen)
            {
                // Send opens the port lazily, which also starts the reader; the string is written
                // using the port's text encoding.
                OpenPort();
            }
            serialPort.Write(writeData);
        }

        private void StartPortRead()
        {
            // The flag makes repeated calls harmless while a reader is running.
            if (!continueRead)
            {
                continueRead = true;
                readThread = new Thread(new ThreadStart(() => ReadPort()));
                readThread.Name = "PortReadThread";
                readThread.Start();
            }
        }

        private void StopPortRead()
        {
            if (continueRead)
            {
                continueRead = false;
                // Dropping the reference also stops an old loop after a quick stop-then-start,
                // since that loop no longer matches readThread even though continueRead is true
                // again.
                readThread = null;
            }
        }

        private void ReadPort()
        {
            // Exits when stopped or when this thread is no longer the current reader.
            while (continueRead && Thread.CurrentThread == readThread)
            {
                if (IsPortOpen)
                {
                    // Read blocks up to ReadTimeout and returns whatever bytes are available, so
                    // one event may carry part of a message or several messages.
                    var rxBuffer = new byte[serialPort.ReadBufferSize + 1];
                    try
                    {
                        int readBytes = serialPort.Read(rxBuffer, 0, serialPort.ReadBufferSize);
                        string response = Encoding.ASCII.GetString(rxBuffer, 0, readBytes);

                        // Only a read of exactly 7 bytes containing the marker counts as
                        // keep-alive and is traced; the same marker inside a 20-byte read is
                        // passed on as data.
                        if (response.Contains("xyz") && readBytes == 7)
                        {
                            Trace.WriteLine("AREAD PORT - KEEP ALIVE MESSAGE   -    " + DateTime.Now.ToString());
                        }
                        else
                        {
                            DataReceived(this, new QNotifyEventArgs(response));                            
                        }
                    }
                    catch (TimeoutException)
                    {
                        // A timeout just means no data arrived; the loop rechecks the stop
                        // conditions and reads again.
                        continue;
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        Trace.WriteLine("ARGUMENT OUT OF RANGE EXCEPTION AT PORT   -    " + DateTime.Now.ToString());
                    }
                    catch (Exception ex)
                    {
                        // Any other failure is logged and the loop carries on.
                        Console.WriteLine(ex.InnerException);
                    }
                }
                else
                {
                    // While the port is closed, the loop polls every 50 ms instead of spinning.
                    TimeSpan waitTime = new TimeSpan(0, 0, 0, 0, 50);
                    Thread.Sleep(waitTime);
                }
            }
        }

        public void Dispose()
        {
            // The read thread is stopped before the port is released.
            StopPortRead();
            if (serialPort != null)
            {
                serialPort.Dispose();
            }
            GC.SuppressFinalize(this);
        }
    }
}
