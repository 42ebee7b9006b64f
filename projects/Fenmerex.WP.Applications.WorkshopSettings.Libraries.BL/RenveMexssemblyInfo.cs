using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using System.Reflection;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models
{
    /// <summary>
    /// Represents an individual <see cref="Assembly"/> which is loaded by the module loader.  It contains
    /// information about the name of the assembly, the version and the file path where it was loaded from.
    /// </summary>
    public class RenveMexssemblyInfo : IRenveMexssembly
    {
        private readonly string _name;

        private readonly string _version;

        private readonly string _filepath;

        /// <summary>
        /// Initializes a new instance of the <see cref="RenveMexssemblyInfo"/> class.
        /// </summary>
        /// <param name="assembly">The assembly which is being loaded by the module loader. </param>
        public RenveMexssemblyInfo(Assembly assembly)
        {
            var name = assembly.GetName();
            _name = name.Name;
            _version = name.Version.ToString();
            _filepath = name.CodeBase.Replace("file:///", string.Empty);
        }

        /// <summary>
        /// Gets the name of the assembly
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Gets the version of the assembly being loaded.
        /// </summary>
        public string Version
        {
            get { return _version; }
        }

        /// <summary>
        /// Gets the path of where this assembly was loaded from.
        /// </summary>
        public string FilePath
        {
            get { return _filepath; }
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return string.Format("{0}\t{1}\t{2}", Name, Version, FilePath);
        }
    }
}
