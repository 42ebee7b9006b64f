/*
 * Abstract base for the bench test data providers. It implements IBenchTestDataProvider by leaving
 * GetTestSteps to each subclass. It also gives subclasses a shared set of protected integer
 * constants for building their step lists.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders
{
    public abstract class BenchTestDataProviderBase : IBenchTestDataProvider
    {
        protected const int SpeedScale100 = 100;
        protected const int SpeedScale125 = 125;
        protected const int SpeedScale140 = 140;
        protected const int SpeedScale160 = 160;
        protected const int SpeedScale180 = 180;

        protected const int StepTime10 = 10;
		protected const int StepTime15 = 15;
        protected const int StepTime20 = 20;
        protected const int StepTime30 = 30;
        protected const int StepTime31 = 31;
        protected const int StepTime51 = 51;
        protected const int StepTime60 = 60;
        protected const int StepTime68 = 68;
        protected const int StepTime70 = 70;
        protected const int StepTime120 = 120;
        protected const int StepTime121 = 121;
        protected const int StepTime180 = 180;


        /// <summary>
        /// Subclasses return the ordered step list for one bench test; the Belgian digital override
        /// below builds a new list on every call and does not read the integer argument.
        /// </summary>
        public abstract List<IBenchTestStep> GetTestSteps(int digitalBenchTestType);
    }
}
