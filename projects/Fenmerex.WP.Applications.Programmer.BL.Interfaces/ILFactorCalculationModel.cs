using System;
using System.ComponentModel;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// LFactor Calculation Model Interface
    /// </summary>
    public interface ILFactorCalculationModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Event notification of H value exceeding limits
        /// </summary>
        event Action<string, int, double> HvalueLimitCheckNotification;

        /// <summary>
        /// gets and sets the LFactorApplied callback
        /// </summary>
        Action<string> LFactorApplied { get; set; }

        /// <summary>
        /// gets the h min
        /// </summary>
        double hMin { get; }

        /// <summary>
        /// gets the h max
        /// </summary>
        double hMax { get; }

        /// <summary>
        /// gets and sets the LFH1
        /// </summary>
        int LFh1 { get; set; }

        /// <summary>
        /// gets and sets the LFH2
        /// </summary>
        int LFh2 { get; set; }

        /// <summary>
        /// gets and sets the PFH1
        /// </summary>
        int PFh1 { get; set; }

        /// <summary>
        /// gets and sets the PFH2
        /// </summary>
        int PFh2 { get; set; }

        /// <summary>
        /// gets and sets the LRH1
        /// </summary>
        int LRh1 { get; set; }

        /// <summary>
        /// gets and sets the LRH2
        /// </summary>
        int LRh2 { get; set; }

        /// <summary>
        /// gets and sets the PRH1
        /// </summary>
        int PRh1 { get; set; }

        /// <summary>
        /// gets and sets the PRH2
        /// </summary>
        int PRh2 { get; set; }

        /// <summary>
        /// gets and sets the LFactor
        /// </summary>
        int LFactor { get; set; }

        /// <summary>
        /// gets the LFactorMax
        /// </summary>
        int LFactorMax { get; }

        /// <summary>
        /// gets the calculation method (LFactor min or max estimation)
        /// </summary>
        EnumLFactorCalculationMethod CalculationMethod { get; }

        /// <summary>
        /// Changes the estimation type
        /// </summary>
        /// <param name="IshubCentre">IshubCentre flag</param>
        /// <returns></returns>
        bool ChangeCalculation(bool IshubCentre);

        /// <summary>
        /// LFactor calculation
        /// </summary>
        /// <returns>DialogResult</returns>
        bool Calculate();
    }
}
