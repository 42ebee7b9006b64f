using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Applications.TachographSwap.Libraries.BL.Interfaces;
using Fenmerex.WP.Applications.TachographSwap.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.TachographSwap.Libraries.BL.Models;
using Fenmerex.WP.Applications.TachographSwap.Libraries.DA;
using Fenmerex.WP.Applications.TachographSwap.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.TachographSwap.Libraries.PL.Messages;
using Fenmerex.WP.Applications.TachographSwap.Libraries.PL.WizardDefinitions;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Enums;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.KLineProviders;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.KLineProviders;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using NUnit.Framework;
using Unity;
using EA = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.EA;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;
using Double = Fenmerex.WP.Tests.Shared.Double;
using TachoOnTheBox = Fenmerex.WP.Tests.Shared.TachoOnTheBox;

namespace Fenmerex.WP.Applications.TachographSwap.Tests
{
    [TestFixture]
    public class TachographSwapJobTests
    {
        private IUnityContainer container;
        private ITachographInformation connected;
        private Double tachoProvider, klineParameters, kline, swapParameters;
        private ITachoSwapModel model;

        [SetUp]
        public void SetUp()
        {
            // As ApplicationBootstrapper and the tacho provider's PluginBootstrapper join them; the K-line tacho
            // provider and the SQL swap-parameter provider are test doubles of their interfaces.
            container = new UnityContainer();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterType<ITachoParameterTypeSet, TachoParameterTypeSet>();
            IoC.GetInstance = (type, key) => container.Resolve(type, key);

            connected = Double.Of<ITachographInformation>(out _, ("TachoVersionId", (ushort)20), ("EcuSerialNumber", "ECU-1"));
            var parametersDb = Double.Of<ITachoParametersDataProvider>(out Double storedSet);
            storedSet.Returns["ReadParameterSetFromDb"] = a => Stored;
            var db = Double.Of<ITachoDataProvider>(out _, ("TachoParameters", parametersDb));
            var klineProvider = Double.Of<ITachoKLineProvider>(out kline, ("Parameters", Double.Of<ITachoParametersKLineProvider>(out klineParameters)));
            var provider = Double.Of<ITachoProviderBase>(out tachoProvider, ("DB", db), ("KLine", klineProvider), ("ConnectedTacho", connected));
            var swapDb = new TachoSwapDataProvider(Double.Of<ITachoSwapParametersDataProvider>(out swapParameters), "server", "database");
            model = new TachoSwapModel(new TachoSwapProvider(provider, swapDb));
        }

        private List<ITachoParameter> Stored = new List<ITachoParameter>
        {
            Parameter(LookUpTachoParameterTypeId.IdentifyTacho, false),
            Parameter(LookUpTachoParameterTypeId.WPCANParameters, false),
            Parameter(LookUpTachoParameterTypeId.WPCANParameters, true),
        };

        private static ITachoParameter Parameter(LookUpTachoParameterTypeId type, bool noValue)
        {
            return Double.Of<ITachoParameter>(out _, ("TachoParameterTypeId", type), ("TreatValueAsNull", noValue), ("DisplayValue", ""));
        }

        /// <summary>An SE5000 on the stand-in box, as the identify job reads it.</summary>
        private static TachoOnTheBox SE5000()
        {
            var box = new TachoOnTheBox();
            box.Records[0xF197] = "SE5000";
            box.Records[0xF195] = "07.06.08";
            box.Records[0xF18C] = "ECU-1";
            return box;
        }

        [Test]
        public void IdentifiesTheConnectedTachoOverTheKLine()
        {
            var tachoType = Double.Of<ITachoType>(out _, ("TachoNameId", "SE5000"));
            var tachoDb = Double.Of<ITachoDataProvider>(out Double d);
            d.Returns["GetTachoTypeFromDB"] = a => a.Length == 1 && (string)a[0] == "SE5000" ? tachoType : null;

            ITachoConnectModel connect = new TachoConnectModel(SE5000(), new TachoConnectKLineProvider(Double.Of<IKLineFingerprint>(out _)), tachoDb);

            Assert.AreSame(tachoType, connect.GetTachoType(new CancellationTokenSource()));
        }

        [Test]
        public void TheConnectedTachoMatchesWhenNameAndSerialAgree()
        {
            container.RegisterType<ITachographInformation, TachographInformation>();
            var line = new TachoKLineProvider(SE5000(), Double.Of<ITachoDataProvider>(out _), new KLineMessageRoutines(),
                Double.Of<ITachoParametersKLineProvider>(out _), Double.Of<ITachoInformationKLineProvider>(out _), Double.Of<IKLineFingerprint>(out _));

            Assert.IsTrue(line.IdentifyConnectedTacho("SE5000", "ECU-1"));
        }

        [Test]
        public void ReadsTheOldTachoIntoTheDatabase()
        {
            var read = new List<ITachoParameter> { Stored[0] };
            tachoProvider.Returns["KLineReadParameterSet"] = a => read;

            Assert.IsTrue(model.ReadTachoParameters());

            Assert.IsNotNull(tachoProvider.Call("CheckForConnectedTachoChange"));
            Assert.AreSame(read, tachoProvider.Call("WriteParameterSetDataToDB")[0]);
        }

        [Test]
        public void ListsTheStoredSwapData()
        {
            swapParameters.Returns["GetCurrentDownloadParameterSetData"] = a =>
            {
                ((IList<ITachoParameter>)a[2])[0].DisplayValue = a[0] + "/" + a[1];
                return null;
            };
            model.Reset();
            model.ReadTachoParameters();

            var groups = ((ITachoSwapViewParameterSetModel)model).GroupedTachoParameterSet;

            Assert.AreEqual(2, groups.Count);
            Assert.AreEqual(LookUpTachoParameterTypeId.IdentifyTacho, groups[0].Type);
            CollectionAssert.AreEqual(new[] { Stored[1] }, groups[1].Parameters);
            Assert.AreEqual("20/ECU-1", Stored[0].DisplayValue);
        }

        [Test]
        public void WritesTheStoredSetToTheNewTachoAndReportsFaults()
        {
            swapParameters.Returns["ReadSwapParameterSetFromDB"] = a => Stored;
            var fault = (Stored[1], new Exception("not written", new Exception("19")));
            klineParameters.Returns["WriteParametersToTacho"] = a => new List<(ITachoParameter, Exception)> { fault };

            // As SwapSelectDataForWritePageViewModel.DoWrite does.
            model.Faults = model.Swap.WriteStoredTachoSwapDataToConnectedTacho(7);

            CollectionAssert.AreEqual(new object[] { (ushort)7, (ushort)20, Stored }, swapParameters.Call("GetSwapParameterSetValueDataFromDB"));
            CollectionAssert.AreEqual(new object[] { (LookUpTachoVersionId)7, Stored, connected }, klineParameters.Call("WriteParametersToTacho"));
            CollectionAssert.AreEqual(new object[] { true, true }, kline.Call("InitiateComms"));
            Assert.IsNotNull(kline.Call("StopCommsResources"));
            Assert.AreEqual(1, model.Faults.Count);
            Assert.AreSame(Stored[1], model.Faults[0].Value);
            Assert.AreEqual("19", model.Faults[0].Key.InnerException.Message);
        }

        [Test]
        public void RootWizardOpensTheViewAndWriteFlows()
        {
            var opened = new List<Type>();
            foreach (var flow in new[] { typeof(TachoSwapViewStoredDataWizardDefinition), typeof(TachoSwapWriteStoredDataToTachoWizardDefinition) })
                container.RegisterFactory(flow, (c, t, n) => { opened.Add(t); return new StandInFlow(); });
            var invoked = new InvokedRecorder();
            EA.Subscribe(invoked);
            var root = new TachoSwapRootWizardDefinition();

            // What SwapReadResultPageViewModel.ViewStoredTachoData and SwapActionPageViewModel.Send publish.
            EA.Publish(new InvokeViewStoredDataChainedWizardMessage());
            EA.Publish(new InvokeWriteStoredDataToTachoChainedWizardMessage());

            CollectionAssert.AreEqual(new[] { typeof(TachoSwapViewStoredDataWizardDefinition), typeof(TachoSwapWriteStoredDataToTachoWizardDefinition) }, opened);
            Assert.AreEqual(2, invoked.Count);
        }

        // The side flows' pages are WPF view models, which Mono cannot load: the container hands out this flow instead.
        private class StandInFlow : WizardDefinitionBase
        {
            public StandInFlow() : base(null) { }
            protected override IList<Lazy<IPageViewModel>> InitialisePages() { return new List<Lazy<IPageViewModel>>(); }
            public override IPageViewModel First { get { return null; } }
        }

        private class InvokedRecorder : IHandle<WizardInvokedMessage>
        {
            public int Count;
            public Task HandleAsync(WizardInvokedMessage message, CancellationToken cancellationToken) { Count++; return Task.CompletedTask; }
        }
    }
}
