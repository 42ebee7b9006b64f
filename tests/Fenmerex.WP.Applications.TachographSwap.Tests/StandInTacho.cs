using System;
using System.Collections.Generic;
using System.Linq;
using Castle.DynamicProxy;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;

namespace Fenmerex.WP.Applications.TachographSwap.Tests
{
    /// <summary>
    /// A digital tachograph on the K-line behind a stand-in interface box: the box turns each Kline request into the
    /// frame KlineMessage builds (as InterfaceComms hands it to the box) and answers with the unit's KWP2000 reply frame.
    /// The unit holds data by identifier (Data), refuses reads of identifiers it lacks (request out of range) and writes
    /// to Refused ones with their negative response code, and answers any other service positively.
    /// </summary>
    public class StandInTacho : IInterceptor
    {
        public readonly Dictionary<ushort, byte[]> Data = new Dictionary<ushort, byte[]>();
        public readonly Dictionary<ushort, byte> Refused = new Dictionary<ushort, byte>();
        public readonly IInterfaceComms Box;
        private byte[] reply;

        public StandInTacho() => Box = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IInterfaceComms>(this);

        public void Intercept(IInvocation invocation)
        {
            var a = invocation.Arguments;
            switch (invocation.Method.Name)
            {
                case "SendMessage" when a.Length == 3 && a[2] is byte type:
                    reply = Answer(new KlineMessage().CreateKlineMessage(new byte[(int)a[1]], type));
                    return;
                case "SendMessage" when a.Length == 5:
                    reply = Answer(new KlineMessage().CreateKlineWriteMessage(new byte[(int)a[1]], (byte)a[2], (byte[])a[3], (bool)a[4]));
                    return;
                case "WaitForResponse" when invocation.Method.ReturnType == typeof(EnumWaitForResponseResult):
                    invocation.ReturnValue = EnumWaitForResponseResult.Success;
                    return;
                case "get_ReceivedData":
                    invocation.ReturnValue = reply;
                    return;
            }

            var returnType = invocation.Method.ReturnType;
            invocation.ReturnValue = returnType.IsValueType && returnType != typeof(void) ? Activator.CreateInstance(returnType) : null;
        }

        private byte[] Answer(byte[] request)
        {
            // A format byte carrying the length puts the service id at 3, else the length byte sits there.
            int start = (request[0] & 0x3F) != 0 ? 3 : 4;
            byte service = request[start];
            var data = request.Skip(start + 1).Take(request.Length - start - 2).ToArray();
            ushort id = data.Length >= 2 ? (ushort)(data[0] << 8 | data[1]) : (ushort)0;
            byte[] payload;
            if (service == KlineMessage.kline_RDBCI)
                payload = Data.TryGetValue(id, out var value) ? new byte[] { 0x62, data[0], data[1] }.Concat(value).ToArray() : new byte[] { 0x7F, service, 0x31 };
            else if (service == KlineMessage.kline_WDBCI && Refused.TryGetValue(id, out var code))
                payload = new byte[] { 0x7F, service, code };
            else if (service == KlineMessage.kline_WDBCI)
            {
                Data[id] = data.Skip(2).ToArray();
                payload = new byte[] { 0x6E, data[0], data[1] };
            }
            else
                payload = new[] { (byte)(service + 0x40) }.Concat(data.Take(1)).ToArray();

            var frame = new byte[] { 0x80, 0xF0, 0xEE, (byte)payload.Length }.Concat(payload).Concat(new byte[1]).ToArray();
            for (var i = 0; i < frame.Length - 1; i++) frame[frame.Length - 1] += frame[i];
            return frame;
        }
    }
}
