#if NET
namespace Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Libraries.Host
#else
namespace Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.Host
#endif
{
	using System.Collections.Generic;

	/// <summary>
	/// The other half of the partial AppBootstrapper (part 098; Net6: 178): what each host's
	/// ApplicationBootstrapper must supply.
	/// </summary>
	public abstract partial class AppBootstrapper
	{
		/// <summary>
		/// File names of the host's MVVM assemblies (views and view models) that the host does not
		/// reference; SelectAssemblies loads each from the application folder.
		/// </summary>
		protected abstract IList<string> GetUnreferencedMvvmAssemblies();
	}
}
