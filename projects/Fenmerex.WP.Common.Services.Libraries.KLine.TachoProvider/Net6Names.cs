// Compiled for net10.0-windows only. Part 051 names two types through .NET Framework-line namespaces that the Net6
// line declares elsewhere: ErrorDescriptionMessage (old wizard framework part 053, net48 only; the Net6 twin is part
// 144's) and ScreenSize (Fenmerex.WP.Themes; ThemesNet6 builds the same class as Fenmerex.WP.ThemesNet6.ScreenSize).
global using ErrorDescriptionMessage = Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages.ErrorDescriptionMessage;
global using ScreenSize = Fenmerex.WP.ThemesNet6.ScreenSize;

namespace Fenmerex.WP.Themes
{
    // Declares the namespace that part 051's "using Fenmerex.WP.Themes;" names; its ScreenSize is the alias above.
}
