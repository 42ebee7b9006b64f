namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Contract for the models behind the TestCanDsrcData and TestCanData views.
    /// </summary>
    public interface ICanDsrcDataTestModel
    {
        /// <summary>
        /// Gets the title to be displayed on the Test View.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        string Title { get; }

        /// <summary>
        /// Gets the ID of the tachograph to be used in the data capture process. This ID determines the ViewModel used.
        /// </summary>
        /// <value>
        /// The UUT ID.
        /// </value>
        string TachoNameId { get; }

        /// <summary>
        /// Gets or sets a value indicating whether connections/communications with the external test hardware is active and correct.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [comms state]; otherwise, <c>false</c>.
        /// </value>
        bool CommsState { get; set; }
    }
}
