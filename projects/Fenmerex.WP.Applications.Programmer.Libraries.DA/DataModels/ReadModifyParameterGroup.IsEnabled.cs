namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels
{
    /// <summary>
    /// IReadModifyParameterGroup.IsEnabled (part 179), missing from part 134's model: a group's
    /// button is enabled when the group has a data provider to read it.
    /// </summary>
    public partial class ReadModifyParameterGroup
    {
        public bool IsEnabled => DataProvider != null;
    }
}
