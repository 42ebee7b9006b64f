namespace Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.Host
{
	using System.Collections.Generic;

	/// <summary>
	/// The other half of the partial AppBootstrapper (part 098): what each host's
	/// ApplicationBootstrapper must supply.
	/// </summary>
	public abstract partial class AppBootstrapper
	{
		/// <summary>
		/// File names of the host's MVVM assemblies (views and view models) that the host does not
		/// reference; SelectAssemblies loads each from the working directory.
		/// </summary>
		protected abstract IList<string> GetUnreferencedMvvmAssemblies();
	}
}
