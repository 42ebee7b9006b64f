using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

// The base controls the views derive from. The ThemesNet6 assembly compiles this same file under its own namespace.
#if THEMES_NET6
namespace Fenmerex.WP.ThemesNet6
#else
namespace Fenmerex.WP.Themes
#endif
{
    /// <summary>Base of every page and dialog view.</summary>
    public class UserControlBase : UserControl
    {
    }

    /// <summary>Base of the hosts' main windows.</summary>
    public class WindowBase : Window
    {
    }

    /// <summary>An image whose source comes from the theme's image dictionaries.</summary>
    public class ImageBase : Image
    {
    }

    /// <summary>A text block that reports its text to UI automation.</summary>
    public class ScalingTextBlock : TextBlock
    {
#if !THEMES_NET6
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new ScalingTextBlockAutomationPeer(this);
        }
#endif
    }
}
