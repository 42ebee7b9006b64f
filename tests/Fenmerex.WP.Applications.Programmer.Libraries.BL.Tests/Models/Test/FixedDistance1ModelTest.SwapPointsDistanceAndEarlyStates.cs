/*
 * Tests how FixedDistance1Model decides whether to swap points, what its two distances report, and
 * which state it is in at the start and after each early step. Each test resets the shared Rhino
 * Mocks repository, records the settings reads it expects, switches to replay, builds a model, and
 * then drives it through StopStepCompleted, the Point1PulseReceived event on the comms mock,
 * SetDistanceMeasured or the CompleteRun helper. VerifyAll at the end fails a test if a recorded
 * read never happened. The country tests also assert the size of EnumSupportedCountry so that
 * adding a country breaks them.
 */
using NUnit.Framework;
using Rhino.Mocks;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using EnumSupportedCountry = Fenmerex.WP.Common.XCut.Enum.EnumSupportedCountry;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Test
{
public partial class FixedDistance1ModelTest
{
/// <summary>
/// Even-run case: two runs are configured and one run is completed, so SwapPoints is read after the
/// first run. Brazil is the only row that first sets a W factor and expects false; every other row
/// expects true without one.
/// </summary>
[TestCase(EnumSupportedCountry.USA, false, true)]
[TestCase(EnumSupportedCountry.Brazil, true, false)]
[TestCase(EnumSupportedCountry.Australia, false, true)]
[TestCase(EnumSupportedCountry.France, false, true)]
[TestCase(EnumSupportedCountry.Germany, false, true)]
[TestCase(EnumSupportedCountry.Italy, false, true)]
[TestCase(EnumSupportedCountry.India, false, true)]
[TestCase(EnumSupportedCountry.Spain, false, true)]
[TestCase(EnumSupportedCountry.United_Kingdom, false, true)]
[TestCase(EnumSupportedCountry.Russian_Federation, false, true)]
[TestCase(EnumSupportedCountry.Ukraine, false, true)]
[TestCase(EnumSupportedCountry.SouthAfrica, false, true)]
[TestCase(EnumSupportedCountry.Netherlands, false, true)]
[TestCase(EnumSupportedCountry.Poland, false, true)]
[TestCase(EnumSupportedCountry.Belguim, false, true)]
[TestCase(EnumSupportedCountry.Romania, false, true)]
[TestCase(EnumSupportedCountry.Denmark, false, true)]
[TestCase(EnumSupportedCountry.Sweden, false, true)]
[TestAttribute]
[Ignore("Written for an older FixedDistance1Model (other country rules, method types, run states and DIL settings); see README.")]
public void GetSwapPointsForCountryOnEvenRunTest(EnumSupportedCountry country, bool setWFactor, bool result)
{
// Throw error if unexpected countries are added (Update one TestCase array above to add new countries and their expected return values)
Assert.AreEqual(85, typeof(EnumSupportedCountry).GetEnumValues().Length, "A supported country has been added to EnumSupportedCountry, but a corresponding TestCase has not been added to GetSwapPointsForCountryOnEvenRunTest.");

// Clears expectations left in the shared repository by earlier tests, so each test records its own
// reads.
mocks.BackToRecordAll();
// With no Repeat clause, Rhino Mocks expects the country to be read exactly once.
Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(country);
// AtLeastOnce lets the model read the run count as often as it needs, while VerifyAll still fails
// if it is never read.
Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(2);
Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);
// From here the recorded values are returned to the model, so it must be created after this call.
mocks.ReplayAll();

FixedDistance1Model fixedDistance1Model = CreateFixedDistance1Model();

// Only rows with setWFactor true store an existing W factor before the run; in the even-run cases
// that is only Brazil.
if (setWFactor)
{
fixedDistance1Model.SetExistingWFactor(12345);
}

// One completed run out of the two configured.
CompleteRun(fixedDistance1Model, 33, 1234, 33);

Assert.AreEqual(result, fixedDistance1Model.SwapPoints);

// Fails if the country, run count or track length was not read as recorded.
mocks.VerifyAll();
}

/// <summary>
/// Odd-run case: four runs are configured and two are completed before SwapPoints is read. Every
/// row expects false, including Brazil with a W factor set.
/// </summary>
[TestCase(EnumSupportedCountry.USA, false, false)]
[TestCase(EnumSupportedCountry.Brazil, true, false)]
[TestCase(EnumSupportedCountry.Australia, false, false)]
[TestCase(EnumSupportedCountry.France, false, false)]
[TestCase(EnumSupportedCountry.Germany, false, false)]
[TestCase(EnumSupportedCountry.Italy, false, false)]
[TestCase(EnumSupportedCountry.India, false, false)]
[TestCase(EnumSupportedCountry.Spain, false, false)]
[TestCase(EnumSupportedCountry.United_Kingdom, false, false)]
[TestCase(EnumSupportedCountry.Russian_Federation, false, false)]
[TestCase(EnumSupportedCountry.Ukraine, false, false)]
[TestCase(EnumSupportedCountry.SouthAfrica, false, false)]
[TestCase(EnumSupportedCountry.Netherlands, false, false)]
[TestCase(EnumSupportedCountry.Poland, false, false)]
[TestCase(EnumSupportedCountry.Belguim, false, false)]
[TestCase(EnumSupportedCountry.Romania, false, false)]
[TestCase(EnumSupportedCountry.Denmark, false, false)]
[TestCase(EnumSupportedCountry.Sweden, false, false)]
[TestAttribute]
[Ignore("Written for an older FixedDistance1Model (other country rules, method types, run states and DIL settings); see README.")]
public void GetSwapPointsForCountryOnOddRunTest(EnumSupportedCountry country, bool setWFactor, bool result)
{
// Throw error if unexpected countries are added (Update one TestCase array above to add new countries and their expected return values)
Assert.AreEqual(85, typeof(EnumSupportedCountry).GetEnumValues().Length, "A supported country has been added to EnumSupportedCountry, but a corresponding TestCase has not been added to GetSwapPointsForCountryOnOddRunTest.");

mocks.BackToRecordAll();
Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(country);
// Four runs are configured so that two completed runs leave the model mid-sequence.
Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(4);
Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);
mocks.ReplayAll();

FixedDistance1Model fixedDistance1Model = CreateFixedDistance1Model();

if (setWFactor)
{
fixedDistance1Model.SetExistingWFactor(12345);
}

// Two identical completed runs reach the second of the four configured runs.
CompleteRun(fixedDistance1Model, 33, 1234, 33);
CompleteRun(fixedDistance1Model, 33, 1234, 33);

Assert.AreEqual(result, fixedDistance1Model.SwapPoints);

mocks.VerifyAll();
}

[Test]
public void GetDistance1WhenNotSetTest()
{
mocks.BackToRecordAll();
// Only the run count is recorded, exactly once, so this test reads no country or track length.
Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2);
mocks.ReplayAll();

FixedDistance1Model fixedDistance1Model = CreateFixedDistance1Model();

// -1 is what Distance1 returns before any distance has been measured.
Assert.AreEqual(-1, fixedDistance1Model.Distance1);

mocks.VerifyAll();
}

[Test]
public void GetDistance1WhenSetTest()
{
mocks.BackToRecordAll();
// Country and run count are recorded because reaching a measured distance takes the model through
// the step sequence.
Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.USA);
Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(4);
mocks.ReplayAll();

FixedDistance1Model fixedDistance1Model = CreateFixedDistance1Model();

// First step moves the model into WeightDropInstructions, as the state tests below show.
fixedDistance1Model.StopStepCompleted();

// Raising Point1PulseReceived on the comms mock runs any handlers attached to it.
mockCommsHelper.Raise(x => x.Point1PulseReceived += null, this, new System.EventArgs());

// Second step, after the pulse, moves the model to WeightDropMeasurements.
fixedDistance1Model.StopStepCompleted();

// The value passed here is what Distance1 must report.
fixedDistance1Model.SetDistanceMeasured(33);

Assert.AreEqual(33, fixedDistance1Model.Distance1);

mocks.VerifyAll();
}

[Test]
public void GetDistance2WhenNotSetTest()
{
mocks.BackToRecordAll();
Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(2);
mocks.ReplayAll();

FixedDistance1Model fixedDistance1Model = CreateFixedDistance1Model();

Assert.AreEqual(-1, fixedDistance1Model.Distance2);

mocks.VerifyAll();
}

[Test]
public void GetDistance2WhenSetTest()
{
mocks.BackToRecordAll();
// Track length is recorded as well because CompleteRun drives a whole run, which reads it.
Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(EnumSupportedCountry.USA);
Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Repeat.AtLeastOnce().Return(4);
Expect.Call(mockSettingsDataProvider.FixedDistanceTrackLength).Repeat.AtLeastOnce().Return(10);
mocks.ReplayAll();

FixedDistance1Model fixedDistance1Model = CreateFixedDistance1Model();

// A single complete run with 44 as its last argument still leaves Distance2 at -1 when four runs
// are configured.
CompleteRun(fixedDistance1Model, 33, 1234, 44);

Assert.AreEqual(-1, fixedDistance1Model.Distance2);

mocks.VerifyAll();
}

/// <summary>
/// Initial state depends only on the country: Brazil starts in SetWFactor and every other row
/// starts in ReinstallOldWFactor. Attribute order in C# does not matter, so the Belguim and Poland
/// rows placed after TestAttribute still run as cases.
/// </summary>
[TestCase(EnumSupportedCountry.USA, EnumFixedDistance1State.ReinstallOldWFactor)]
[TestCase(EnumSupportedCountry.Brazil, EnumFixedDistance1State.SetWFactor)]
[TestCase(EnumSupportedCountry.Australia, EnumFixedDistance1State.ReinstallOldWFactor)]
[TestCase(EnumSupportedCountry.France, EnumFixedDistance1State.ReinstallOldWFactor)]
[TestCase(EnumSupportedCountry.Germany, EnumFixedDistance1State.ReinstallOldWFactor)]
[TestCase(EnumSupportedCountry.Italy, EnumFixedDistance1State.ReinstallOldWFactor)]
[TestCase(EnumSupportedCountry.Sweden, EnumFixedDistance1State.ReinstallOldWFactor)]
[TestCase(EnumSupportedCountry.Spain, EnumFixedDistance1State.ReinstallOldWFactor)]
[TestCase(EnumSupportedCountry.United_Kingdom, EnumFixedDistance1State.ReinstallOldWFactor)]
[TestCase(EnumSupportedCountry.Russian_Federation, EnumFixedDistance1State.ReinstallOldWFactor)]
[TestCase(EnumSupportedCountry.Ukraine, EnumFixedDistance1State.ReinstallOldWFactor)]
[TestCase(EnumSupportedCountry.Romania, EnumFixedDistance1State.ReinstallOldWFactor)]
[TestCase(EnumSupportedCountry.SouthAfrica, EnumFixedDistance1State.ReinstallOldWFactor)]
[TestCase(EnumSupportedCountry.Netherlands, EnumFixedDistance1State.ReinstallOldWFactor)]
[TestCase(EnumSupportedCountry.India, EnumFixedDistance1State.ReinstallOldWFactor)]
[TestCase(EnumSupportedCountry.Denmark, EnumFixedDistance1State.ReinstallOldWFactor)]
[TestAttribute]
[TestCase(EnumSupportedCountry.Belguim, EnumFixedDistance1State.ReinstallOldWFactor)]
[TestCase(EnumSupportedCountry.Poland, EnumFixedDistance1State.ReinstallOldWFactor)]
[Ignore("Written for an older FixedDistance1Model (other country rules, method types, run states and DIL settings); see README.")]
public void GetCurrentStatePreRunTest(EnumSupportedCountry country, EnumFixedDistance1State result)
{
// At least one instance of all possible values from the enum being called upon to ensure completeness
Assert.AreEqual(85, typeof(EnumSupportedCountry).GetEnumValues().Length, "A supported country has been added to EnumSupportedCountry, but a corresponding TestCase has not been added to GetCurrentStatePreRunTest.");

mocks.BackToRecordAll();
// Only the country is recorded, because the initial state is read straight after construction.
Expect.Call(mockSettingsDataProvider.CurrentCountryId).Return(country);
mocks.ReplayAll();

FixedDistance1Model fixedDistance1Model = CreateFixedDistance1Model();

Assert.AreEqual(result, fixedDistance1Model.CurrentState);

mocks.VerifyAll();
}

[Test]
public void GetCurrentStateAfterOneStepTest()
{
mocks.BackToRecordAll();
// The run count is the only recorded read, and it is expected once, for these step-by-step state
// checks.
Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(4);
mocks.ReplayAll();

FixedDistance1Model fixedDistance1Model = CreateFixedDistance1Model();
// One step from the initial state gives WeightDropInstructions.
fixedDistance1Model.StopStepCompleted();

Assert.AreEqual(EnumFixedDistance1State.WeightDropInstructions, fixedDistance1Model.CurrentState);

mocks.VerifyAll();
}

[Test]
public void GetCurrentStateAfterTwoStepTest()
{
mocks.BackToRecordAll();
Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(4);
mocks.ReplayAll();

FixedDistance1Model fixedDistance1Model = CreateFixedDistance1Model();
fixedDistance1Model.StopStepCompleted();

// The pulse comes before the second step, matching the order used in the distance tests.
mockCommsHelper.Raise(x => x.Point1PulseReceived += null, this, new System.EventArgs());
fixedDistance1Model.StopStepCompleted();

Assert.AreEqual(EnumFixedDistance1State.WeightDropMeasurements, fixedDistance1Model.CurrentState);

mocks.VerifyAll();
}

[Test]
public void GetCurrentStateAfterThreeStepTest()
{
mocks.BackToRecordAll();
Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(4);
mocks.ReplayAll();

FixedDistance1Model fixedDistance1Model = CreateFixedDistance1Model();
fixedDistance1Model.StopStepCompleted();

mockCommsHelper.Raise(x => x.Point1PulseReceived += null, this, new System.EventArgs());
fixedDistance1Model.StopStepCompleted();

// Recording a measured distance after the measurement step moves the model to Results.
fixedDistance1Model.SetDistanceMeasured(33);

Assert.AreEqual(EnumFixedDistance1State.Results, fixedDistance1Model.CurrentState);

mocks.VerifyAll();
}

[Test]
public void GetCurrentStateAfterFourStepTest()
{
mocks.BackToRecordAll();
Expect.Call(mockSettingsDataProvider.FixedDistance1NumberOfRuns).Return(4);
mocks.ReplayAll();

FixedDistance1Model fixedDistance1Model = CreateFixedDistance1Model();
fixedDistance1Model.StopStepCompleted();

mockCommsHelper.Raise(x => x.Point1PulseReceived += null, this, new System.EventArgs());
fixedDistance1Model.StopStepCompleted();

fixedDistance1Model.SetDistanceMeasured(33);

// A further step after Results starts the second run's instructions, WeightDropInstructions2.
fixedDistance1Model.StopStepCompleted();

Assert.AreEqual(EnumFixedDistance1State.WeightDropInstructions2, fixedDistance1Model.CurrentState);

mocks.VerifyAll();
}
}
}
