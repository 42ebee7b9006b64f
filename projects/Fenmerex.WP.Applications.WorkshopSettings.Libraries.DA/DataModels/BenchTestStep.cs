/*
 * Carries one step of a bench test as plain auto-properties with no logic. It pairs numeric IDs
 * with resource ID strings for the driver activity, the crew activity and the instruction.
 */
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    public class BenchTestStep : IBenchTestStep
    {
        #region Properties



        public short BenchTestTypeID
        {
            get;
            set;
        }

        /// <summary>
        /// Nothing here checks a step number for uniqueness or order within a bench test type.
        /// </summary>
        public short StepNumber
        {
            get;
            set;
        }

        public byte DriverActivityID
        {
            get;
            set;
        }

        public string DriverActivityResourceID
        {
            get;
            set;
        }

        public byte CrewActivityID
        {
            get;
            set;
        }

        public string CrewActivityResourceID
        {
            get;
            set;
        }

        public int InstructionID
        {
            get;
            set;
        }

        public string Instruction
        {
            get;
            set;
        }

        public string InstructionResourceID
        {
            get;
            set;
        }

        /// <summary>
        /// Speed and Duration are nullable, so a step may carry neither, and null stays distinct
        /// from zero.
        /// </summary>
        public int? Speed
        {
            get;
            set;
        }

        public int? Duration
        {
            get;
            set;
        }

        public byte StepType
        {
            get;
            set;
        }

        #endregion
    }
}
