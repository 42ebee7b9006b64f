/*
 * Variant of the bench test model that replaces five of the base class's virtual members, and each
 * of them hands the call straight to the same tacho commands object the base class keeps. As in
 * the base class, GetTachoClock stores the byte returned with the clock in ErrorCode before
 * returning the time, so ErrorCode always reflects the latest clock read.
 */
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;

namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.BL.Models
{
    /// <summary>
    /// Construction is the base constructor's, with the same null checks and the same one-time
    /// locale read.
    /// </summary>
    public class BenchTest2400ModelStub : BenchTestModelStub
    {
        public BenchTest2400ModelStub(IBenchTestTachoCommands tachoCommands, ISettingsDataProvider settingsDataProvider, ICustomBenchTestDataProvider customBenchTestDataProvider, IProgrammerDataProvider programmerDataProvider, IBenchTestFactory benchTestFactory) 
            : base(tachoCommands, settingsDataProvider, customBenchTestDataProvider, programmerDataProvider, benchTestFactory)
        {
        }

        public override void SetDriverDuty(int newDriverDuty, int driverMode)
        {
            _tachoCommands.SetDriverDuty(newDriverDuty, driverMode);
        }

        public override int GetSpeedScale()
        {
            return _tachoCommands.GetSpeedScale();
        }

        public override int GetDriverDuty(int driverNumber)
        {
            return _tachoCommands.GetDriverDuty(driverNumber);
        }

        public override System.DateTime GetTachoClock()
        {
            System.Tuple<System.DateTime, byte> result = _tachoCommands.GetTachoClock();
            ErrorCode = result.Item2;
            return result.Item1;
        }

        /// <summary>
        /// Unlike the base version, this override writes no trace line before closing.
        /// </summary>
        public override bool CloseComms(bool closeFlag)
        {
            return _tachoCommands.CloseComms(closeFlag);
        }
    }
}
