using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    /// <summary>
    /// Fenmerex CkII implementation of the single Tyre Correction View Model interface.
    /// </summary>
    /// <remarks>
    /// This file is deliberately encapsulated from the interface due to XAML limitations.
    /// </remarks>
    public sealed class TyreCorrectionViewModel : ITyreCorrectionViewModel
    {
        /// <summary>
        /// Only this assembly creates instances; they are read-only once built.
        /// </summary>
        internal TyreCorrectionViewModel(string tyreSize, double tyreCorrectionFactor)
        { TyreSize = tyreSize; TyreCorrectionFactor = tyreCorrectionFactor; }

        /// <summary>
        /// Distance is never assigned here, so it keeps its default of zero.
        /// </summary>
        public decimal Distance { get; private set; }

        public string TyreSize { get; private set; }
        
        public double TyreCorrectionFactor { get; private set; }
    }
}
