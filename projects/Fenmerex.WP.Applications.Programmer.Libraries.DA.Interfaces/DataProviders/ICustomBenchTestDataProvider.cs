/*
 * Reports whether a custom bench test is selected and returns its steps as IBenchTestStep items.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders
{
    public interface ICustomBenchTestDataProvider
    {
        bool GetCustomBenchTestSelected();

        List<IBenchTestStep> GetCustomBenchTestSteps();
    }
}
