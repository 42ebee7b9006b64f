// Declared in no part: writes an update and a configuration to the DSRC unit, written from its callers
// (DSRCConfigStationModel, part 201; the progress states shown by DSRCConfigStationViewModel, part 194) in the form of
// FieldFlash's VUUpdateProvider (part 195): UDS on CAN through the interface box, file transfer by name, then a reset.
// The session numbers are the standard UDS ones (0x02 programming, 0x03 extended). No part tells what a binary's
// fingerprint RDI (0xF184, the UDS application-software fingerprint) holds: the programming date as BCD YYMMDD is this
// project's own.
using System.ComponentModel;
using Fenmerex.WP.Applications.DSRCConfigStation.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.DSRCConfigStation.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.Services.Libraries.UDSOnCAN;
using static Fenmerex.WP.Common.Services.Libraries.Canbus.CANBusSetup;
using static Fenmerex.WP.Common.Services.Libraries.UDSOnCAN.IUDSOnCAN;

namespace Fenmerex.WP.Applications.DSRCConfigStation.Libraries.DA.DataProviders
{
    public class DSRCUpdateProvider : CommsDisposableObject, IDSRCUpdateProvider
    {
        private const byte ProgrammingSession = 0x02;
        private const byte ExtendedSession = 0x03;
        private const byte HardReset = 0x01;

        public void FlashDSRC(IDSRCUpdate update, byte address, BaudRateTypes baud, ProgressChangedEventHandler progressHandler, CancellationToken token)
        {
            OnUnit(address, baud, uds =>
            {
                Report(progressHandler, 0, UpgradeState.STARTING);
                uds.OpenDiagnosticSession(ProgrammingSession);
                foreach (var binary in update.Binaries)
                {
                    uds.AddFileRequest(binary.Name, 0x00, (ulong)binary.Data.Length, out int maxBlockSize);
                    uds.TransferData(binary.Data, token, percent => Report(progressHandler, percent, UpgradeState.UPLOADING_FILE), (ushort)(maxBlockSize - 2));
                    token.ThrowIfCancellationRequested();
                    uds.TransferExitRequest();
                    if (binary.WriteFingerprint)
                    {
                        var today = DateTime.Today;
                        uds.WriteDataByIdentifier(binary.FingerprintRDI, new[] { today.Year % 100, today.Month, today.Day }.Select(n => (byte)(n / 10 << 4 | n % 10)).ToArray());
                    }
                }

                Report(progressHandler, 0, UpgradeState.RESTARTING);
                uds.ECUReset(HardReset);
            });
        }

        public void ConfigureDSRC(IEnumerable<IDSRCParameter> parameters, byte address, BaudRateTypes baud, ProgressChangedEventHandler progressHandler, CancellationToken token)
        {
            var list = parameters.ToList();
            OnUnit(address, baud, uds =>
            {
                Report(progressHandler, 0, UpgradeState.CONFIGURING);
                uds.OpenDiagnosticSession(ExtendedSession);
                for (int i = 0; i < list.Count; i++)
                {
                    token.ThrowIfCancellationRequested();
                    uds.WriteDataByIdentifier(list[i].RDI, list[i].Data);
                    Report(progressHandler, (i + 1) * 100 / list.Count, UpgradeState.CONFIGURING);
                }

                Report(progressHandler, 0, UpgradeState.RESTARTING);
                uds.ECUReset(HardReset);
            });
        }

        /// <summary>Holds the interface box for the action and hands it back afterwards, whatever happens.</summary>
        private void OnUnit(byte address, BaudRateTypes baud, Action<IUDSOnCAN> action)
        {
            try
            {
                using var uds = new UDSOnCAN(CommsAllocationManager.RequestComPort(this), true)
                {
                    DestinationAddress = address,
                    BaudRateType = baud == BaudRateTypes.EXTENDED ? EnumBaudRate.EXTENDED : EnumBaudRate.STANDARD
                };
                uds.ApplyCANSettings();
                action(uds);
            }
            finally
            {
                CommsAllocationManager.ReleaseComPort(this);
            }
        }

        private void Report(ProgressChangedEventHandler progressHandler, int percent, UpgradeState state)
        {
            progressHandler?.Invoke(this, new ProgressChangedEventArgs(percent, state));
        }
    }
}
