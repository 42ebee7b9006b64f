using System.Reflection;
using System.Windows;

[assembly: AssemblyTitle("Host")]
[assembly: AssemblyDescription("Application-specific project file. Do not use.")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyProduct("Host")]
[assembly: AssemblyCopyright("Copyright © 2022")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
//where theme specific resource dictionaries are located
//(used if a resource is not found in the page, 
// or application resource dictionaries)

[assembly: System.CLSCompliant(true)]
