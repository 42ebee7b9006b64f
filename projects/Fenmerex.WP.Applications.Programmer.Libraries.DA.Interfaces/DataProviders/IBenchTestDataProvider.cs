/*
 * Returns bench test steps for an int test type, the same type as DigitalBenchTestType in
 * IWorkshopCalibrationSettings.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders
{
    public interface IBenchTestDataProvider
    {
        List<IBenchTestStep> GetTestSteps(int digitalBenchTestType);
    }
}
