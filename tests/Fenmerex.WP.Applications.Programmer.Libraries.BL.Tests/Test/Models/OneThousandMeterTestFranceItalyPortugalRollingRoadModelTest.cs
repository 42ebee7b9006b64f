/*
 * Checks how OneThousandMeterTestFranceItalyPortugalRollingRoadModel sets its LFactor at
 * construction: a value returned by GetCurrentLFactor is used unchanged, and null falls back to
 * 3000. SetUp creates a fresh repository for every test, with stubs for the K-line routines and
 * the country and dynamic mocks for the providers. Each test records the values the constructor
 * reads, replays, then builds the model through GetTarget.
 */
using NUnit.Framework;

using Rhino.Mocks;

using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Legal;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Test.Models
{
	/// <summary>
	/// The NeedsInterfaceBox category lets a run include or exclude these tests with a category
	/// filter.
	/// </summary>
	[TestFixture, Category("NeedsInterfaceBox")]
	public class OneThousandMeterTestFranceItalyPortugalRollingRoadModelTest
	{
		MockRepository _mocks;

		IKLineMessageRoutines _kLineStub;
		IAllocationManager _allocationManagerMock;
		ISettingsDataProvider _settingsDataProviderMock;
		IFormatDisplayAnnex1bParameters _annexParametersMock;
		IProgrammerDataProvider _programmerDataProviderMock;
		ICountryType _currentCountryStub;

		[SetUp]
		public void SetUp()
		{
			_mocks = new MockRepository();

			_kLineStub = _mocks.Stub<IKLineMessageRoutines>();

			_allocationManagerMock = _mocks.DynamicMock<IAllocationManager>();
			_settingsDataProviderMock = _mocks.DynamicMock<ISettingsDataProvider>();
			_annexParametersMock = _mocks.DynamicMock<IFormatDisplayAnnex1bParameters>();
			_programmerDataProviderMock = _mocks.DynamicMock<IProgrammerDataProvider>();
			_currentCountryStub = _mocks.Stub<ICountryType>();
		}

		[Test]
		public void LFactor_Valid_DefaultSetTo3000()
		{
			// A null L factor from the provider makes the model fall back to 3000, as asserted
			// below.
			Expect.Call(_programmerDataProviderMock.GetCurrentLFactor()).Return(null);
			Expect.Call(_settingsDataProviderMock.CurrentTacograph).Return(_mocks.Stub<ITachoType>());
			// The tacograph, country and com port are supplied so construction can read them; only
			// LFactor is asserted.
			Expect.Call(_currentCountryStub.Description).Return("UK");
			Expect.Call(_settingsDataProviderMock.CurrentCountry).Return(_currentCountryStub);
			// IgnoreArguments means that any com port request gets a real InterfaceComms object,
			// whatever the argument.
			Expect.Call(_allocationManagerMock.RequestComPort(null)).IgnoreArguments().Return(new InterfaceComms());
			_mocks.ReplayAll();

			OneThousandMeterTestFranceItalyPortugalRollingRoadModel target = GetTarget();

			Assert.AreEqual(3000, target.LFactor);
		}

		[Test]
		public void LFactor_Valid_RetrieveValueFromProvider()
		{
			// The provider's value of 250 must come through as the model's LFactor unchanged.
			Expect.Call(_programmerDataProviderMock.GetCurrentLFactor()).Return((ushort)250);
			Expect.Call(_settingsDataProviderMock.CurrentTacograph).Return(_mocks.Stub<ITachoType>());
			Expect.Call(_currentCountryStub.Description).Return("UK");
			Expect.Call(_settingsDataProviderMock.CurrentCountry).Return(_currentCountryStub);
			Expect.Call(_allocationManagerMock.RequestComPort(null)).IgnoreArguments().Return(new InterfaceComms());
			_mocks.ReplayAll();

			OneThousandMeterTestFranceItalyPortugalRollingRoadModel target = GetTarget();

			Assert.AreEqual(250, target.LFactor);
		}

		/// <summary>
		/// Called after ReplayAll so the reads the constructor makes return the recorded values.
		/// </summary>
		OneThousandMeterTestFranceItalyPortugalRollingRoadModel GetTarget()
		{
			return new OneThousandMeterTestFranceItalyPortugalRollingRoadModel(_kLineStub, _settingsDataProviderMock, _annexParametersMock, _programmerDataProviderMock);
		}
	}
}
