/*
 * A plain pair of name and value strings, both null until set.
 */
namespace Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataModels {
    public class TachoParameter {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
