/*
 * Adds to Caliburn.Micro's AssemblySource the assembly of each part type found by a MEF
 * DirectoryCatalog, skipping any assembly already listed there.
 */
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.ReflectionModel;
using System.Linq;
using Caliburn.Micro;

namespace Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions
{
    public static class CMAssemblySourceManager
    {
        public static void AddAssemblies(DirectoryCatalog directoryCatalog)
        {
            var assemblies = from part in directoryCatalog.Parts
                             select ReflectionModelServices.GetPartType(part).Value.Assembly;

            // Both queries are deferred, so the Contains filter runs only when AddRange enumerates
            // the sequence.
            assemblies = from assembly in assemblies
                         where !AssemblySource.Instance.Contains(assembly)
                         select assembly;
            AssemblySource.Instance.AddRange(assemblies);
        }
    }
}
