/*
 * Holds one parameter read from the user configuration file: its name, its text value and its RDI
 * number.
 */
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataModels {
    public class SE5000ConfigurationParameter : ISE5000ConfigurationParameter {
        public string Name { get; set; }
        public string Value { get; set; }
        public ushort RDI { get; set; }
    }
}
