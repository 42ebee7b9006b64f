namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels
{
    /// <summary>
    /// ITachographInformation members (part 179) that part 134's model lacks; they stay null unless a
    /// provider sets them, and the information page (part 172) shows them only when set.
    /// </summary>
    public partial class TachographInformation
    {
        public string VuSerialNumber { get; set; }
        public string TimeOfActivation { get; set; }
        public string DigitalMapVersionIdentifier { get; set; }
        public string TypeApprovalRevision { get; set; }
    }
}
