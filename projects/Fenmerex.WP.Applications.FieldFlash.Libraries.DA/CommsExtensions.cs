// Members VUUpdateProvider (part 195) uses that its comms libraries lack: IInterfaceComms.FastSerial (070 has no such
// property) and the one-argument IUDSOnCAN.StartRoutineControl/RequestRoutineResult (205 takes an options list).
using System.Runtime.CompilerServices;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.UDS;
using Fenmerex.WP.Common.Services.Libraries.UDSOnCAN;

namespace Fenmerex.WP.Applications.FieldFlash.Libraries.DA
{
    internal static class CommsExtensions
    {
        private static readonly ConditionalWeakTable<IInterfaceComms, StrongBox<bool>> fastSerial = new();

        extension(IInterfaceComms comms)
        {
            /// <summary>The fast-serial request made for a flash session; kept per interface-comms object.</summary>
            public bool FastSerial
            {
                get => fastSerial.GetOrCreateValue(comms).Value;
                set => fastSerial.GetOrCreateValue(comms).Value = value;
            }
        }

        /// <summary>Starts a routine that takes no option bytes.</summary>
        public static UDSMessage StartRoutineControl(this IUDSOnCAN uds, ushort routine) => uds.StartRoutineControl(routine, Array.Empty<byte>());

        /// <summary>Requests the result of a routine that takes no option bytes.</summary>
        public static UDSMessage RequestRoutineResult(this IUDSOnCAN uds, ushort routine) => uds.RequestRoutineResult(routine, Array.Empty<byte>());
    }
}
