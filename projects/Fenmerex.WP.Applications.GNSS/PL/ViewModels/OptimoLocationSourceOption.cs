namespace Fenmerex.WP.Applications.GNSS.PL.ViewModels
{
    /// <summary>
    /// Plain properties with no change notification: the view sees a code-side change only when it
    /// next reads the property.
    /// </summary>
    public class OptimoLocationSourceOption
    {
        private string optionText;
        private bool isChecked;
        private Fenmerex.WP.Applications.GNSS.BL.OptimoLocationSources locationSource;

        /// <summary>
        /// Constructor 
        /// </summary>
        public OptimoLocationSourceOption(string text, bool isChecked, BL.OptimoLocationSources locationSource)
        {
            OptionText = text;
            IsChecked = isChecked;
            LocationSource = locationSource;
        }


        /// <summary>
        /// The text of the radio button
        /// </summary>
        public string OptionText
        {
            get { return optionText; }
            set { optionText = value; }
        }

        /// <summary>
        /// Is this the option that has been checked
        /// </summary>
        public bool IsChecked
        {
            get { return isChecked; }
            // Nothing here unchecks the other options; keeping one choice selected is left to
            // whoever holds the list.
            set { isChecked = value; }
        }

        /// <summary>
        /// Source of the location data
        /// </summary>
        public Fenmerex.WP.Applications.GNSS.BL.OptimoLocationSources LocationSource
        {
            get { return locationSource; }
            // Set only by the constructor, so an option's source never changes after creation.
            private set { locationSource = value; }
        }
    }
}
