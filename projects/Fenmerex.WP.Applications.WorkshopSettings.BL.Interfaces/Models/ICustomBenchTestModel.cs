// Declared in no part: written from its implementer (CustomBenchTestModel, part 057) and its callers, in the namespace they use.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using System.Windows.Media;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Interface;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models;

namespace Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models
{
    /// <summary>
    /// Extends IPinNumberModel, so implementers also meet that contract.
    /// </summary>
    public interface ICustomBenchTestModel : IPinNumberModel
    {
        IBenchTestType SelectedBenchTestType { get; set; }
        ICustomBenchTestDutyStep CurrentSelectedDutyStep { get; set; }
        ICustomBenchSpeedTestStep CurrentSelectedSpeedStep { get; set; }
        /// <summary>
        /// Both speed-step methods return CustomPaginObservableCollection, the same collection type
        /// that InitializeDutySteps returns.
        /// </summary>
        CustomPaginObservableCollection<ICustomBenchSpeedTestStep> InitializeSpeedSteps();
        CustomPaginObservableCollection<ICustomBenchSpeedTestStep> SortSpeedSteps();
        /// <summary>
        /// The two-argument overload names both the step to replace and its replacement; the
        /// one-argument overload takes only the updated step.
        /// </summary>
        void UpdateSpeedStep(ICustomBenchSpeedTestStep oldSpeedStep, ICustomBenchSpeedTestStep newSpeedStep);
        void UpdateSpeedStep(ICustomBenchSpeedTestStep updatedSpeedTest);
        void RemoveSpeedStep(ICustomBenchSpeedTestStep oldSpeedStep);
        CustomPaginObservableCollection<ICustomBenchTestDutyStep> InitializeDutySteps();
        /// <summary>
        /// Same pairing of overloads as UpdateSpeedStep.
        /// </summary>
        void UpdateDutyStep(ICustomBenchTestDutyStep oldDutyStep, ICustomBenchTestDutyStep newDutyStep);
        ICustomBenchTestDutyStep GetSelectedDutyStep();
        void UpdateDutyStep(ICustomBenchTestDutyStep newDutyStep);
        void RemoveDutyStep(ICustomBenchTestDutyStep oldDutyStep);
        IBenchTestType GetBenchTestType();
        /// <summary>
        /// Takes the concrete BenchTestType, while GetBenchTestType and SelectedBenchTestType use
        /// IBenchTestType, so a caller holding only the interface must cast.
        /// </summary>
        void SetBenchTestType(BenchTestType btType);
        void ClearStoredTestSteps();
        bool CheckValidStepExists();
        /// <summary>
        /// Neither save method returns a result, so this interface cannot report a failure from
        /// them.
        /// </summary>
        void SaveNewTestSteps();
        void SaveSelectedBenchTestType();
        void ClearLocalSteps();
    }
}
