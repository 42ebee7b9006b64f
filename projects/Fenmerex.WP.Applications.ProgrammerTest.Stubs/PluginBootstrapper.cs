/*
 * Plugs test stub implementations into the programmer application by registering them in the
 * shared Unity container once this MEF part is composed. OnImportsSatisfied fetches the container
 * through IoC and passes it through a chain of Register helpers, each mapping one feature's
 * interfaces to stub classes. Each helper returns the container it received, and BuildContainer
 * reassigns that same instance back to its local variable. Registration only records mappings, so
 * dependencies are resolved later when a consumer asks for a type; this is why the order of the
 * helpers does not have to follow the dependency order.
 */
using System.ComponentModel.Composition;
using Unity;
using Unity.Injection;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.ProgrammerTest.Stubs.BL.Models;
using Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataProviders;
using System.Diagnostics;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.PL;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;

namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs
{
    /// <summary>
    /// Exported under the MEF notification contract, so the composition container creates this
    /// class and calls OnImportsSatisfied without any direct reference to it.
    /// </summary>
    [Export(typeof(IPartImportsSatisfiedNotification))]
    public sealed class PluginBootstrapper : IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// Runs once composition has supplied this part's imports; the stub registrations are made
        /// at that point.
        /// </summary>
        public void OnImportsSatisfied()
        {
            BuildContainer();
            // Resolves every exported notification part through IoC; the returned sequence is not
            // stored or used here.
            IoC.Get<IEnumerable<IPartImportsSatisfiedNotification>>();
        }

        private static IUnityContainer RegisterReadModify(IUnityContainer result)
        {
            Trace.TraceInformation("[ProgrammerTest.Stubs.PluginBootstrapper][RegisterReadModify]");

            // InjectionConstructor makes Unity choose the ReadModifyModelStub constructor whose
            // parameters match these three types, in this order, and resolve each argument from
            // the container when the model is built.
            result.RegisterType<IReadModifyModel, ReadModifyModelStub>(new InjectionConstructor(
                    typeof(ISettingsDataProvider), typeof(ITachoDataProvider), typeof(IKLineFingerprint)));

            return result;
        }

        private static IUnityContainer RegisterTachographInformation(IUnityContainer result)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterTachographInformation]");

            result.RegisterType<ITachographInformationModel, TachographInformationModelStub>(
                new InjectionConstructor(typeof(ITachographInformationDataProvider),
                typeof(IProgrammerDataProvider)));

            // The stub data provider registered here is also what the information model above
            // receives, because that model asks for ITachographInformationDataProvider by its
            // interface.
            result.RegisterType<ITachographInformationDataProvider, TachographInformationDataProviderStub>(
                new InjectionConstructor(typeof(ITachoDataProvider)));

            return result;
        }

        private static IUnityContainer RegisterBenchTest(IUnityContainer result)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterBenchTest]");

            // Named registrations let two IBenchTestModel stubs exist side by side; a caller picks
            // one by passing "Default" or "2400" when resolving.
            result.RegisterType<IBenchTestModel, BenchTestModelStub>("Default",
                new InjectionConstructor(typeof(IBenchTestTachoCommands), typeof(ISettingsDataProvider),
                typeof(ICustomBenchTestDataProvider), typeof(IProgrammerDataProvider), typeof(IBenchTestFactory)));

            // The first constructor argument is the concrete BenchTest2400TachoCommandsStub type
            // rather than an interface, so Unity builds that class itself for this model.
            result.RegisterType<IBenchTestModel, BenchTest2400ModelStub>("2400",
                new InjectionConstructor(typeof(BenchTest2400TachoCommandsStub), typeof(ISettingsDataProvider),
                typeof(ICustomBenchTestDataProvider), typeof(IProgrammerDataProvider), typeof(IBenchTestFactory)));

            // The view model asks for IBenchTestModel with no name, which Unity resolves through
            // the unnamed mapping; this is a separate mapping from the "Default" and "2400" named
            // ones above.
            result.RegisterType<IBenchTestViewModel, BenchTestViewModelStub>(new InjectionConstructor(typeof(IBenchTestModel)));

            return result;
        }

        private static IUnityContainer RegisterFixedDistance1(IUnityContainer result)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterFixedDistance1]");

            result.RegisterType<IFixedDistance1ModelCommsHelper, FixedDistance1ModelCommsHelperStub>(
                new InjectionConstructor(typeof(IKLineMessageRoutines), typeof(ITachoDataProvider), typeof(IKLineFingerprint)));

            // The helper parameter is the concrete FixedDistance1ModelCommsHelperStub type, so
            // Unity builds that class directly and does not go through the
            // IFixedDistance1ModelCommsHelper mapping on the previous statement.
            result.RegisterType<IFixedDistance1Model, FixedDistance1ModelStub>("Default", new InjectionConstructor(
                typeof(ISettingsDataProvider), typeof(FixedDistance1ModelCommsHelperStub), typeof(IDILHandlerModel)));

            // Resolving IFixedDistance1Model without a name does not pick up the "Default"-named
            // registration above; Unity looks for an unnamed mapping instead.
            result.RegisterType<IFixedDistance1RunViewModel, FixedDistance1RunViewModelStub>(
                new InjectionConstructor(typeof(IFixedDistance1Model)));

            return result;
        }

        private static IUnityContainer RegisterFixedDistance2(IUnityContainer result)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterFixedDistance2]");

            result.RegisterType<IFixedDistance2ModelCommsHelper, FixedDistance2ModelCommsHelperStub>(new InjectionConstructor(
                typeof(IKLineMessageRoutines), typeof(ITachoDataProvider), typeof(IKLineFingerprint)));

            result.RegisterType<IFixedDistance2Model, FixedDistance2ModelStub>("Default", new InjectionConstructor(
                typeof(ISettingsDataProvider), typeof(FixedDistance2ModelCommsHelperStub), typeof(IDILHandlerModel)));

            result.RegisterType<IFixedDistance2RunViewModel, FixedDistance2RunViewModelStub>(
                new InjectionConstructor(typeof(IFixedDistance2Model)));

            return result;
        }

        private static IUnityContainer RegisterSpeedSimulator(IUnityContainer result)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterSpeedSimulator]");

            // The third argument is identified by its fully qualified contract type, so the
            // matching constructor has to take that exact parameters interface.
            result.RegisterType<ISpeedSimulatorModel, SpeedSimulatorModelStub>(new InjectionConstructor(
                    typeof(IKLineMessageRoutines), typeof(ITachoDataProvider), typeof(Common.Services.Contracts.KLine.Parameters.Legal.IFormatDisplayAnnex1bParameters)));

            return result;
        }

        private static IUnityContainer RegisterRpmSensor(IUnityContainer result)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterRpmSensor]");

            result.RegisterType<IRpmSensorModelCommsHelper, RpmSensorModelCommsHelperStub>(new InjectionConstructor(typeof(IKLineMessageRoutines), typeof(ITachoDataProvider), typeof(IKLineFingerprint)));

            // Unlike the fixed distance models, this model asks for the comms helper by its
            // interface, so it receives the RpmSensorModelCommsHelperStub mapping from the
            // statement above.
            result.RegisterType<IRpmSensorModel, RpmSensorModelStub>(
                new InjectionConstructor(typeof(ISettingsDataProvider), typeof(IRpmSensorModelCommsHelper)));

            result.RegisterType<IRpmSensorRunViewModel, RpmSensorRunViewModelStub>(
                new InjectionConstructor(typeof(IRpmSensorModel)));

            return result;
        }

        private static IUnityContainer RegisterDTC(IUnityContainer result)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterDTC]");

            // No InjectionConstructor is given, so Unity applies its default constructor selection
            // when building DTCDataProviderStub.
            result.RegisterType<IDTCDataProvider, DTCDataProviderStub>();

            result.RegisterType<IDTCInformationModel, DTCInformationModelStub>(new InjectionConstructor(typeof(ISettingsDataProvider),
                typeof(IDTCDataProvider)));

            result.RegisterType<IDTCInformationViewModel, DTCInformationViewModelStub>(
                new InjectionConstructor(typeof(IDTCInformationModel)));

            return result;
        }

        private static IUnityContainer RegisterClockTest(IUnityContainer result)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterClockTest]");

            // Only the view model is remapped here; the clock test model, tacho model and action
            // model come from whatever mappings the container already holds.
            result.RegisterType<IClockTestViewModel, ClockTestViewModelStub>(new InjectionConstructor(typeof(IClockTestModel),
                typeof(ITachoModel), typeof(IClockTestActionModel)));

            return result;
        }

        private static IUnityContainer RegsiterApplicationSpecifics(IUnityContainer result)
        {
            // The clock test data provider stub is built through its constructor that takes only
            // the KLine fingerprint.
            result.RegisterType<IClockTestDataProvider, ClockTestDataProviderStub>(
                new InjectionConstructor(typeof(IKLineFingerprint)));

            return result;
        }

        private static void BuildContainer()
        {
            // The container comes from the application's IoC locator, so these registrations
            // change the mappings every other resolve sees through that same container.
            var container = IoC.Get<IUnityContainer>();

            Trace.WriteLine("ProgrammerTest.Stubs.PluginBoostrapper - Registering Unity Overrides...");

            // Each helper returns the container it was given, so reassigning the variable keeps
            // the same instance. Because Unity replaces a mapping when the same type and name are
            // registered again, the relative order matters only if two helpers map the same type.
            container = RegisterReadModify(container);
            container = RegisterTachographInformation(container);
            container = RegisterBenchTest(container);
            container = RegisterFixedDistance1(container);
            container = RegisterSpeedSimulator(container);
            container = RegisterRpmSensor(container);
            container = RegisterDTC(container);
            container = RegisterFixedDistance2(container);
            container = RegisterClockTest(container);
            container = RegsiterApplicationSpecifics(container);
        }
    }
}
