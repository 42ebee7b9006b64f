/*
 * A plain holder that pairs a tacho parameter's name with its string value.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class TachoParameterInfo
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
