using Castle.DynamicProxy;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.BL.Models;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using NUnit.Framework;
using VUMetadata = Fenmerex.WP.Common.Services.Libraries.TachoDldAPINet6.DownloadMetadata;

namespace Fenmerex.WP.Applications.CardAndVUDownloader.Tests
{
    [TestFixture]
    public class DownloadJobsTest
    {
        private static readonly ProxyGenerator Generator = new ProxyGenerator();

        private sealed class Recorder : IInterceptor
        {
            private readonly Func<IInvocation, object> answer;
            public readonly List<IInvocation> Calls = new List<IInvocation>();
            public Recorder(Func<IInvocation, object> answer) { this.answer = answer; }
            public void Intercept(IInvocation invocation) { Calls.Add(invocation); invocation.ReturnValue = answer(invocation); }
        }

        private static T Double<T>(Recorder recorder) where T : class => Generator.CreateInterfaceProxyWithoutTarget<T>(recorder);

        [SetUp]
        public void GiveModelsAnAllocationManager()
        {
            // CommsDisposableObject takes the allocation manager from IoC.
            var manager = Double<IAllocationManager>(new Recorder(Default));
            IoC.GetInstance = (type, key) => manager;
        }

        private static object Default(IInvocation i) =>
            i.Method.ReturnType.IsValueType && i.Method.ReturnType != typeof(void) ? Activator.CreateInstance(i.Method.ReturnType) : null;

        [Test]
        public void VUDownload_SetsTheCableSpeedThenSavesTheVUData()
        {
            var data = new byte[] { 7 };
            var files = new Recorder(Default);
            var vu = new Recorder(i => i.Method.Name == "Download" ? (data, new VUMetadata()) : Default(i));
            var model = new VUDownloadModel(Double<ISettingsDataProvider>(new Recorder(Default)), Double<IVUDownloadProvider>(vu), Double<IDownloadFileProvider>(files));

            model.PerformDownload();

            Assert.That(vu.Calls.Select(c => c.Method.Name).Take(2), Is.EqualTo(new[] { "SetSpeed", "Download" }));
            Assert.That(files.Calls.Last().Method.Name, Is.EqualTo("SaveDownloadDataFile"));
            Assert.That(model.Data, Is.SameAs(data));
        }
    }
}
