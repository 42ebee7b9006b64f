using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using Fenmerex.WP.Common.Services.Libraries.KLine.Fingerprint;
using Fenmerex.WP.Common.Services.Libraries.PulseCapture;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using Unity;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;
using Double = Fenmerex.WP.Tests.Shared.Double;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Tests
{
    /// <summary>
    /// The workshop bench as the job tests replace it: the interface box is a double whose IF replies are
    /// <see cref="IfType"/>/<see cref="IfData"/>, and a tachograph on its K-line answers every request positively
    /// (service id + 0x40, the request's own parameters echoed, then <see cref="Payload"/>), so the program's
    /// KLineMessageRoutines run unchanged (TachoOnTheBox answers from records instead and refuses what it does not
    /// hold; these jobs also need the IF side, routines and security). SQL Server under the program's own data
    /// providers is <see cref="Sql"/>. The container stands in for the bootstrapper's registrations.
    /// </summary>
    internal sealed class Bench
    {
        public readonly IInterfaceComms Box;
        public readonly Double Comms;
        public readonly Double Alloc;
        public readonly IUnityContainer Container = new UnityContainer();
        public readonly List<object> Published = new List<object>();
        public readonly List<byte[]> KLineRequests = new List<byte[]>();
        public MessageTypes? IfType;
        public byte[] IfData;
        public bool TachoAnswers = true;
        /// <summary>Bytes the tachograph adds after the echoed parameters, from the request (service id first).</summary>
        public Func<byte[], byte[]> Payload = request => new byte[0];
        /// <summary>The workshop database: the rows each stored procedure returns (none where none is set).</summary>
        public readonly Dictionary<string, DataTable> Sql = new Dictionary<string, DataTable>();
        private static Bench current;
        private byte[] reply;

        public Bench()
        {
            current = this;
            Box = Double.Of<IInterfaceComms>(out Comms, ("TimeoutState", false));
            var manager = Double.Of<IAllocationManager>(out Alloc);
            Alloc.Returns["RequestComPort"] = a => Box;
            Comms.Returns["SendMessage"] = Send;
            Comms.Returns["WaitForResponse"] = a => a.Length > 2 && a[2] is CancellationToken
                ? (object)((MessageTypes)a[0] == MessageTypes.Kline && reply == null ? EnumWaitForResponseResult.TimedOut : EnumWaitForResponseResult.Success)
                : false;
            Comms.Returns["get_ReceivedData"] = a => reply ?? IfData;
            Comms.Returns["get_ReceivedMessageType"] = a => IfType ?? MessageTypes.None;
            Comms.Returns["GetPulseCaptureData"] = a => new PulseCaptureData();
            var events = Double.Of<IEventAggregator>(out Double ea);
            ea.Returns["PublishAsync"] = a => { lock (Published) Published.Add(a[0]); return Task.CompletedTask; };
            Container.RegisterInstance(manager);
            Container.RegisterInstance(events);
            IoC.GetInstance = (type, key) => type == typeof(IUnityContainer) ? Container
                : Container.IsRegistered(type, key) ? Container.Resolve(type, key) : null;
        }

        public T Register<T>(T instance, string name = null)
        {
            Container.RegisterInstance(name, instance);
            return instance;
        }

        /// <summary>Waits (up to 10 s) for the first published message of type T.</summary>
        public T WaitFor<T>() where T : class
        {
            for (var i = 0; i < 1000; i++)
            {
                lock (Published)
                {
                    var found = Published.OfType<T>().FirstOrDefault();
                    if (found != null) return found;
                }
                Thread.Sleep(10);
            }
            return null;
        }

        /// <summary>Service ids of the K-line requests sent so far.</summary>
        public byte[] Services => KLineRequests.Select(r => r[0]).ToArray();

        private object Send(object[] a)
        {
            if ((MessageTypes)a[0] != MessageTypes.Kline)
            {
                reply = null;
                return null;
            }
            var type = (byte)a[2];
            var frame = a.Length > 3
                ? new KlineMessage().CreateKlineWriteMessage(new byte[300], type, (byte[])a[3], (bool)a[4])
                : new KlineMessage().CreateKlineMessage(new byte[300], type);
            // A length in the format byte (start communication) puts the service id at byte 3, else byte 3 is the length.
            var start = (frame[0] & 0x3F) != 0 ? 3 : 4;
            var length = (frame[0] & 0x3F) != 0 ? frame[0] & 0x3F : frame[3];
            var request = frame.Skip(start).Take(length).ToArray();
            KLineRequests.Add(request);
            if (!TachoAnswers)
            {
                reply = null;
                return null;
            }
            // The start-communication answer carries the KWP2000 key bytes 0xEA 0x8F.
            var keyBytes = request[0] == KlineMessage.kline_SCR ? new byte[] { 0xEA, 0x8F } : new byte[0];
            var body = new[] { (byte)(request[0] + 0x40) }.Concat(request.Skip(1)).Concat(keyBytes).Concat(Payload(request)).ToArray();
            reply = Fenmerex.WP.Tests.Shared.TachoOnTheBox.Frame(body);
            return null;
        }

        /// <summary>A one-row result whose columns take the types of the values given.</summary>
        public static DataTable Row(params (string column, object value)[] values)
        {
            var table = new DataTable();
            foreach (var (column, value) in values) table.Columns.Add(column, value.GetType());
            table.Rows.Add(values.Select(v => v.value).ToArray());
            return table;
        }

        private static DataTable Query(string procedure) => current.Sql.TryGetValue(procedure, out var rows) ? rows : new DataTable();

        // The program's own SQL providers, over Sql instead of SQL Server.
        public sealed class TachoOnSql : TachoDataProvider
        {
            public TachoOnSql() : base("server", "db") { }
            protected override DataTable GetData(string procedure, List<SyleliaSqlParameter> parameters = null) => Query(procedure);
        }

        public sealed class SettingsOnSql : SettingsDataProvider
        {
            public SettingsOnSql(ITachoDataProvider tachos) : base("server", "db", tachos) { }
            protected override DataTable GetData(string procedure, List<SyleliaSqlParameter> parameters = null) => Query(procedure);
        }

        public sealed class ProgrammerOnSql : ProgrammerDataProvider
        {
            public ProgrammerOnSql() : base("server", "db") { }
            protected override DataTable GetData(string procedure, List<SyleliaSqlParameter> parameters = null) => Query(procedure);
            protected override int Execute(string procedure, List<SyleliaSqlParameter> parameters) => 1;
        }

        public sealed class CustomBenchTestOnSql : CustomBenchTestDataProvider
        {
            public CustomBenchTestOnSql() : base("server", "db") { }
            protected override DataTable GetData(string procedure, List<SyleliaSqlParameter> parameters = null) => Query(procedure);
        }

        public sealed class FingerprintOnSql : FingerprintDataProvider
        {
            public FingerprintOnSql() : base("server", "db") { }
            protected override DataTable GetData(string procedure, List<SyleliaSqlParameter> parameters = null) => Query(procedure);
        }

        /// <summary>A pulse-capture reply of the box (26 big-endian words, PulseCaptureData's layout).</summary>
        public static byte[] Capture(params (int word, uint value)[] words)
        {
            var data = new byte[104];
            foreach (var (word, value) in words)
            {
                data[word * 4] = (byte)(value >> 24);
                data[word * 4 + 1] = (byte)(value >> 16);
                data[word * 4 + 2] = (byte)(value >> 8);
                data[word * 4 + 3] = (byte)value;
            }
            return data;
        }
    }
}
