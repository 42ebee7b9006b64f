/*
 * Defines the members an implementing class exposes for one set of tachograph readings, each value
 * read and written as a string with no format enforced here, plus one boolean flag.
 */
using System.Diagnostics.CodeAnalysis;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels
{
    /// <summary>
    /// Main tacho parameters held as text; Error marks a failed read.
    /// </summary>
    public interface IReadModify
    {
        string WFactor { get; set; }
        string KFactor { get; set; }
        string Odometer { get; set; }
        string Time { get; set; }
        string Date { get; set; }
        string TimeOffset { get; set; }
        string LFactor { get; set; }
        string TyreSize { get; set; }
        string NextCalibDate { get; set; }
        string VRegNat { get; set; }
        string Vrn { get; set; }
        string SpeedAuthorised { get; set; }
        string Vin { get; set; }
        /// <summary>
        /// The only non-string member; the interface itself never sets it or links it to the text
        /// values.
        /// </summary>
        bool Error { get; set; }
    }
}
