// Declared in no part: written from its implementer (BenchTestStep, part 137) and its callers, in the namespace they use.
using System;
using System.Collections.Generic;
using System.Data;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels
{
    public interface IBenchTestStep
    {
        /// <summary>
        /// BenchTestTypeID and StepNumber are both short.
        /// </summary>
        short BenchTestTypeID { get; set; }
        short StepNumber { get; set; }
        /// <summary>
        /// Driver and crew activities each come as a byte id plus a string resource id.
        /// </summary>
        byte DriverActivityID { get; set; }
        string DriverActivityResourceID { get; set; }
        byte CrewActivityID { get; set; }
        string CrewActivityResourceID { get; set; }
        int InstructionID { get; set; }
        string Instruction { get; set; }
        string InstructionResourceID { get; set; }
        /// <summary>
        /// Speed and Duration are nullable, so a step may carry neither, either or both.
        /// </summary>
        int? Speed { get; set; }
        int? Duration { get; set; }
        /// <summary>
        /// A byte, so values run from 0 to 255.
        /// </summary>
        byte StepType { get; set; }
    }
}
