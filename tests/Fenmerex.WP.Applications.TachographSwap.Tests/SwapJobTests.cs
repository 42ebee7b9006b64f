/*
 * Drives the tachograph swap model down through the plug-in's K-line providers to a fake unit,
 * with SQL access replaced by doubles whose calls the tests read back. SetUp builds everything
 * fresh for each test: a temporary working folder, a Unity container that IoC resolves from, the
 * plug-in registrations, the unit's data keyed by RDI, and the model over the resolved tacho
 * provider. ParameterSet supplies three two-byte parameters, one of which the unit never holds,
 * and the tests cover reading into the database, grouping stored data, identifying the unit,
 * writing a stored set with refusals, chaining wizard flows and converting a time offset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Caliburn.Micro;
using Fenmerex.WP.Applications.TachographSwap.Libraries.BL.Interfaces;
using Fenmerex.WP.Applications.TachographSwap.Libraries.BL.Models;
using Fenmerex.WP.Applications.TachographSwap.Libraries.DA;
using Fenmerex.WP.Applications.TachographSwap.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.TachographSwap.Libraries.PL.WizardDefinitions;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Enums;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.KLineProviders;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.DataModels;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.ReadFormatProviders;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.WriteFormatProviders;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using NUnit.Framework;
using Unity;
using Double = Fenmerex.WP.Tests.Shared.Double;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Applications.TachographSwap.Tests
{
    /// <summary>
    /// The swap jobs from the program's model down to a stand-in tachograph on the interface box: the K-line providers
    /// and routines are the tacho provider plug-in's own (051's PluginBootstrapper joins them); SQL Server is replaced
    /// by doubles of the SQL data providers (the parameter set as the database hands it out, the fingerprint).
    /// </summary>
    [TestFixture]
    public partial class SwapJobTests
    {
        /// <summary>
        /// RDIs of the three parameters; the unit gets data for Speed and Lights only, so Absent
        /// reads as a null value.
        /// </summary>
        private const ushort Speed = 0xF990, Lights = 0xF991, Absent = 0xF992;
        private IUnityContainer container;
        private StandInTacho unit;
        private Double parametersDb, swapDb;
        private ITachoSwapModel model;
        private string folder, previousDirectory;

        [SetUp]
        public void SetUp()
        {
            // The K-line parameter provider logs under "C:\Your Documents\...", a relative name here.
            previousDirectory = Environment.CurrentDirectory;
            // Each test gets its own empty folder under the temp path as working directory;
            // TearDown restores the previous directory and then deletes this folder with
            // everything in it.
            Environment.CurrentDirectory = folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

            container = new UnityContainer();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            // IoC resolves every type and key from this container, so whatever the plug-in and the
            // model look up through IoC finds the registrations made here.
            IoC.GetInstance = (type, key) => container.Resolve(type, key);
            // The tacho provider resolved at the end of SetUp comes from these registrations, so
            // this call must come before that Resolve.
            new PluginBootstrapper().OnImportsSatisfied();

            // A digital SE5000 whose ECU serial reads blank, as the connected-tacho record holds it.
            unit = new StandInTacho();
            // Sixteen zero bytes, the blank serial that matches the empty EcuSerialNumber
            // registered below.
            unit.Data[0xF18C] = new byte[16];
            // Big-endian two-byte values: Speed holds 0x0050 (80) and Lights 1, the values
            // ReadsTheOldTachoIntoTheDatabase expects to find stored.
            unit.Data[Speed] = new byte[] { 0x00, 0x50 };
            unit.Data[Lights] = new byte[] { 0x00, 0x01 };
            // Registering the unit's box makes the resolved providers talk to this unit.
            container.RegisterInstance(unit.Box);
            container.RegisterInstance<ITachographInformation>(new TachographInformation
            {
                TachoId = EnumSupportedTachographModel.FenmerexSE5000, TachoName = "SE5000", TachoNameId = "SE5000",
                IsDigital = true, TachoVersionId = 20, EcuSerialNumber = string.Empty,
            });
            var parameters = Double.Of<ITachoParametersDataProvider>(out parametersDb);
            // Each call returns a new list from ParameterSet, so values one read sets do not carry
            // into the next.
            parametersDb.Returns["ReadParameterSetFromDb"] = a => ParameterSet();
            // The tacho data provider double exposes the parameters double through its
            // TachoParameters property.
            container.RegisterInstance(Double.Of<ITachoDataProvider>(out _, ("TachoParameters", parameters)));
            container.RegisterInstance(Double.Of<IKLineFingerprint>(out _));

            var swapParameters = Double.Of<ITachoSwapParametersDataProvider>(out swapDb);
            // The swap data provider gets the swap-parameters double plus a server and database
            // name; the model reaches the unit through the tacho provider the plug-in registered.
            model = new TachoSwapModel(new TachoSwapProvider(container.Resolve<ITachoProviderBase>(), new TachoSwapDataProvider(swapParameters, "server", "database")));
        }

        [TearDown]
        public void TearDown()
        {
            Environment.CurrentDirectory = previousDirectory;
            Directory.Delete(folder, true);
        }

        /// <summary>The parameter set the database names for the unit, with the read and write formats of each.</summary>
        private static IList<ITachoParameter> ParameterSet()
        {
            // Each RDI becomes a ushort parameter of two bytes whose value starts at byte 8, its
            // read and write formats built from the same FormatConfig; all three share one
            // parameter type id, and RDIDescription is the RDI in hex, such as F990.
            return new[] { Speed, Lights, Absent }.Select(rdi =>
            {
                var config = new FormatConfig { Rdi = rdi, Size = 2, ParamDataStartByte = 8 };
                var type = new TachoParameterDataType<ushort>(new ShortIntReadFormatProvider(config), new ShortIntWriteFormatProvider(config));
                return (ITachoParameter)Double.Of<ITachoParameter<ushort>>(out _, ("RDI", (uint)rdi), ("Id", rdi), ("NetDataType", typeof(ushort)),
                    ("TachoParameterDataType", type), ("TachoParameterTypeId", LookUpTachoParameterTypeId.WPCANParameters), ("RDIDescription", rdi.ToString("X")));
            }).ToList();
        }

        private static ushort Value(ITachoParameter parameter) => ((ITachoParameter<ushort>)parameter).Value;

        [Test]
        public void ReadsTheOldTachoIntoTheDatabase()
        {
            Assert.IsTrue(model.ReadTachoParameters());

            // Argument 3 of the latest WriteParameterSetDataToDb call is the parameter list that
            // was stored.
            var stored = (IList<ITachoParameter>)parametersDb.Call("WriteParameterSetDataToDb")[3];
            Assert.AreEqual(new ushort[] { 0x50, 1 }, stored.Take(2).Select(Value));
            // The unit holds no data for Absent, so that parameter is marked to be treated as null
            // rather than given a value.
            Assert.IsTrue(stored[2].TreatValueAsNull);
        }

        [Test]
        public void StoredSwapDataIsGroupedForViewing()
        {
            // The callback sets every parameter in the list passed as argument 2 to 7 and returns
            // null, so the model sees the values through the list it passed in.
            swapDb.Returns["GetCurrentDownloadParameterSetData"] = a =>
            {
                foreach (var parameter in (IList<ITachoParameter>)a[2]) ((ITachoParameter<ushort>)parameter).Value = 7;
                return null;
            };
            // Reset comes first so the read starts from a cleared model.
            model.Reset();
            model.ReadTachoParameters();

            var groups = ((ITachoSwapViewParameterSetModel)model).GroupedTachoParameterSet;

            // One group is expected, all three parameters sharing the WPCANParameters type id.
            Assert.AreEqual(1, groups.Count);
            Assert.AreEqual(new ushort[] { 7, 7, 7 }, groups[0].Parameters.Select(Value));
            // The first two arguments are TachoVersionId 20 and the empty ECU serial from the
            // registered TachographInformation.
            CollectionAssert.AreEqual(new object[] { (ushort)20, string.Empty }, swapDb.Call("GetCurrentDownloadParameterSetData").Take(2));
        }

        [Test]
        public void TheIdentifiedTachoBecomesTheConnectedOne()
        {
            // As TachoSelectViewModel does once the type is chosen: the unit read over the K-line (the plug-in's own
            // K-line provider; every identification record reads "07.06", the serial 0000012345) and found in the database.
            foreach (ushort rdi in new ushort[] { 0xFD45, 0xF18A, 0xF18B, 0xF192, 0xF193, 0xF194, 0xF195, 0xF197, 0xF90B })
                unit.Data[rdi] = System.Text.Encoding.ASCII.GetBytes("07.06");
            unit.Data[0xF18C] = System.Text.Encoding.ASCII.GetBytes("0000012345");
            // A separate tacho database double answers true to the version lookup, reporting the
            // unit as found; its parameters provider is an empty double.
            var db = Double.Of<ITachoDataProvider>(out var tachoDb, ("TachoParameters", Double.Of<ITachoParametersDataProvider>(out _)));
            tachoDb.Returns["GetTachoVersionDbInformation"] = a => true;
            // Built directly over a new, empty TachographInformation, so ConnectedTacho can only
            // get its serial from this identification; the K-line provider is the one the plug-in
            // registered.
            var provider = new TachoProviderBase(unit.Box, new TachographInformation(), db, container.Resolve<ITachoKLineProvider>());

            provider.SetConnectedTachoInformation(Double.Of<ITachoType>(out _, ("TachoId", EnumSupportedTachographModel.FenmerexSE5000), ("TachoNameId", "SE5000")));

            // The serial comes from the 0xF18C record read over the K-line, not from the type
            // passed in.
            Assert.AreEqual("0000012345", provider.ConnectedTacho.EcuSerialNumber);
        }

        private void StoreSwapSet()
        {
            // Every value of the stored set is 0x64 and Absent is marked null; each call builds a
            // new set.
            swapDb.Returns["ReadSwapParameterSetFromDB"] = a =>
            {
                var set = ParameterSet();
                foreach (var parameter in set) ((ITachoParameter<ushort>)parameter).Value = 0x64;
                set[2].TreatValueAsNull = true;
                return set;
            };
        }

        [Test]
        public void WritesTheStoredSetAndListsTheParameterTheUnitRefused()
        {
            // The unit refuses writes to Lights with reason code 0x31.
            unit.Refused[Lights] = 0x31;
            StoreSwapSet();

            // As SwapSelectDataForWritePageViewModel does; SwapWriteResultPageViewModel lists model.Faults.
            model.Faults = model.Swap.WriteStoredTachoSwapDataToConnectedTacho(7);

            // Speed now holds the written 0x0064 while Lights keeps 0x0001, since its write was
            // refused.
            CollectionAssert.AreEqual(new byte[] { 0x00, 0x64 }, unit.Data[Speed]);
            CollectionAssert.AreEqual(new byte[] { 0x00, 0x01 }, unit.Data[Lights]);
            // The 0x31 refusal is reported as one fault instead of being thrown; each fault pairs
            // the exception (Key) with the parameter (Value).
            Assert.AreEqual(1, model.Faults.Count);
            Assert.AreEqual((uint)Lights, model.Faults[0].Value.RDI);
            // The inner exception's message carries the reason code in decimal: 0x31 is 49.
            Assert.AreEqual(KLineRefusal, model.Faults[0].Key.InnerException.Message);
        }

        /// <summary>The reason code the result page turns into text (0x31, request out of range).</summary>
        private const string KLineRefusal = "49";

        [Test]
        public void AnUntoleratedRefusalFailsTheWrite()
        {
            // With reason 0x33 instead of 0x31 the write throws rather than listing a fault.
            unit.Refused[Lights] = 0x33;
            StoreSwapSet();

            var e = Assert.Throws<SyleliaCommunicationException>(() => model.Swap.WriteStoredTachoSwapDataToConnectedTacho(7));

            // The exception carries the write-failure code and the connected tacho type in its
            // extended info.
            Assert.AreEqual(EnumErrorCode.WriteParameterValueFailure, e.ErrorCode);
            Assert.AreEqual(EnumSupportedTachographModel.FenmerexSE5000, e.ExtendedExceptionInfo.TachoType);
        }

        [Test, Category("WindowsOnly")]
        public void ChainedFlowsKeepTheMainFlowTheyCameFrom()
        {
            // The host's own registrations (117); under Mono its bootstrapper type cannot load (a WPF base).
            var host = Type.GetType("Fenmerex.WP.Applications.TachographSwap.Host.ApplicationBootstrapper, Fenmerex.WP.Applications.TachographSwap.Host", true);
            // The static registration method is called through reflection with this test's
            // container, which IoC already resolves from.
            host.GetMethod("DoAppContainerRegistrations").Invoke(null, new object[] { container });

            var main = new TachoSwapRootWizardDefinition();
            foreach (var flow in new[] { typeof(TachoSwapViewStoredDataWizardDefinition), typeof(TachoSwapWriteStoredDataToTachoWizardDefinition) })
            {
                // As InvokeChainedWizard resolves the chained flow before it shows its first page.
                var chained = (WizardDefinitionBase)Common.Helpers.CaliburnMicroExtensions.IoC.GetWizard(flow, "previousDefinition", main);
                // Each flow resolved with main passed as previousDefinition must report a parent
                // wizard; flow.Name labels a failure.
                Assert.IsTrue(chained.HasParentWizard, flow.Name);
            }
        }

        [Test]
        public void ANegativeLastOdometerSyncOffsetIsWrittenBelowTheBias()
        {
            // -5400 s as the unit reads it (two's complement): 30 minutes and 1 hour below the bias of 125.
            var bytes = new Libraries.DA.DataProviders.Helpers.SwapParamFormatConverter()
                .ConvertIntTimeOffsetToPartTimeDateByteArray8(unchecked((uint)-5400), Double.Of<ITachoParameter<byte[]>>(out _));

            // unchecked lets the constant -5400 convert to uint as its two's complement bit
            // pattern, which a checked constant conversion refuses at compile time; only bytes 6
            // and 7 of the result are checked.
            Assert.AreEqual(new byte[] { 95, 124 }, new[] { bytes[6], bytes[7] });
        }
    }
}
