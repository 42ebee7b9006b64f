namespace Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels
{
    /// <summary>
    /// <para>Provides access to timing markers, quick access flags and quick discriptors
    /// of a particular tachograph unit - used to describe unknown tachographs with variable
    /// combinations from HMI version, swVersion and CustomerType.</para>
    /// <para>IE this thing supports 2 swaps marker or something as exemplification</para>
    /// </summary>
    public interface ITachoTypeExt
    {
        #region PROPERTIES

        /// <summary>
        /// ITachographInformation also declares HasRtc, which is a separate member from this one.
        /// </summary>
        bool IsRtcFitted { get; set; }

        string Version { get; set; }
        /// <summary>
        /// Re-declared on ITachographInformation; explicit implementations of the two interfaces
        /// could return different values.
        /// </summary>
        byte CustomerType { get; set; }
        byte SoftwareBuildType { get; set; }
        #endregion
    }
}
