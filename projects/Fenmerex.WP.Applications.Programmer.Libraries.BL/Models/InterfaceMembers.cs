using System.Collections.Generic;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.ThreadManager;

// Members that the Programmer's BL interfaces (part 121) declare, that their page view models (part 172) use, and
// that the part 001 classes lack. Each is written from the fields the class already holds.
namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public abstract partial class ModelCommsHelperBase
    {
        /// <summary>Opens comms as InitiateComms does, on a worker thread.</summary>
        public bool InitiateCommsThreaded(bool openForWriting = false) => Task.Run(() => InitiateComms(openForWriting)).Result;

        /// <summary>Stops comms as StopCommsResources does, on a worker thread.</summary>
        public bool StopCommsResourcesThreaded() => Task.Run(() => StopCommsResources()).Result;
    }

    public partial class FenmerexRollingRoadModelCommsHelper
    {
        private ThreadStates _runningStates;

        /// <summary>Moves the running calculation on to the step the given states are at.</summary>
        public void UpdateState(ThreadStates myThreadStates)
        {
            for (var i = 0; _runningStates != null && i < _runningStates.Count() && _runningStates.CurrentState != myThreadStates.CurrentState; i++)
            {
                _runningStates.MoveToNextStep();
            }
        }
    }

    public partial class IxladexFixedDistanceModel
    {
        public bool CurrentTachographIs1C => Is1C(_settingsProvider);

        internal static bool Is1C(ISettingsDataProvider settings)
            => settings.CurrentTacographTachoId == EnumSupportedTachographModel.Quarirex1381_1C
               || settings.CurrentTacographTachoId == EnumSupportedTachographModel.Intellic_1C;
    }

    public partial class RollingRoadIxladexModel
    {
        public bool CurrentTachographIs1C => IxladexFixedDistanceModel.Is1C(_settingsProvider);
    }

    public partial class OneThousandMeterTestFranceItalyPortugalRollingRoadModel
    {
        public bool PortugalAnalogue => settings.CurrentCountryId == EnumSupportedCountry.Portugal && settings.CurrentTachographIsAnalogue;

        public string VRN { get; set; } = string.Empty;

        /// <summary>This test's results carry the VIN read from the unit, not a VRN, so none is asked for.</summary>
        public bool VRNRequired => false;
    }

    public sealed partial class OneThousandMeterTestFranceItalySelectionModel
    {
        public EnumSupportedCountry GetCurrentCountry() => IoC.Get<ISettingsDataProvider>().CurrentCountryId;
    }

    public partial class ReadModifyModel
    {
        public int CurrentGroupIndex { get => _currentGroupIndex; set => _currentGroupIndex = value; }

        public List<ReadModifyParameterGroup> Groups { get => _groups; set => _groups = value; }

        /// <summary>The parameters of the current group.</summary>
        public List<ReadModify> CalibrationParams
        {
            get => _groups[_currentGroupIndex].Parameters;
            set => _groups[_currentGroupIndex].Parameters = value;
        }
    }
}
