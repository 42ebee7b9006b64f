/*
 * Holds the serial-port settings that QSerialComms.SetPortConfiguration copies onto its
 * SerialPort. The constructor fills framing and timeouts; PortName, Handshake, RtsEnable and
 * DtrEnable keep their defaults until set. ClearPortSettings resets every property to an empty or
 * zero value.
 */
using System.IO.Ports;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Comms
{
    /// <inheritdoc />
    public class PortConfiguration : IPortConfiguration
    {
        /// <summary>
        /// PortName stays null here and Handshake stays Handshake.None until assigned.
        /// </summary>
        public PortConfiguration(int baudRate, Parity parity, int dataBits, StopBits stopBits, int readTimeout,
            int writeTimeout)
        {
            BaudRate = baudRate;
            Parity = parity;
            DataBits = dataBits;
            StopBits = stopBits;
            ReadTimeout = readTimeout;
            WriteTimeout = writeTimeout;
        }

        public string PortName { get; set; }

        public int BaudRate { get; set; }

        public Parity Parity { get; set; }

        public int DataBits { get; set; }

        public StopBits StopBits { get; set; }

        public bool RtsEnable { get; set; }

        public bool DtrEnable { get; set; }

        public Handshake Handshake { get; set; }

        /// <summary>
        /// Both timeouts are copied as-is into SerialPort, which reads them as milliseconds.
        /// </summary>
        public int ReadTimeout { get; set; }

        public int WriteTimeout { get; set; }

        /// <inheritdoc />
        public void ClearPortSettings()
        {
            // A cleared configuration must be refilled before reuse, because SerialPort rejects a
            // zero baud rate and StopBits.None.
            PortName = string.Empty;
            BaudRate = 0;
            Parity = Parity.None;
            DataBits = 0;
            StopBits = StopBits.None;
            Handshake = Handshake.None;
            RtsEnable = false;
            DtrEnable = false;
            ReadTimeout = 0;
            WriteTimeout = 0;
        }
    }
}
