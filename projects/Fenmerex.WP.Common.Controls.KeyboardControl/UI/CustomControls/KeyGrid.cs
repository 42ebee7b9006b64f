using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

// The keys (Letter, ActionButton) take their look from this assembly's Themes/Generic.xaml, as their
// DefaultStyleKey asks.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

#if NET
namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.UI.CustomControls
#else
namespace Fenmerex.WP.Common.Controls.KeyboardControl.UI.CustomControls
#endif
{
    /// <summary>
    /// The character keys of a pad (the pad views' VisibleKeyList), laid out in the pad view model's ColumnCount
    /// columns.
    /// </summary>
    public class KeyGrid : ItemsControl
    {
        public KeyGrid()
        {
            var grid = new FrameworkElementFactory(typeof(UniformGrid));
            grid.SetBinding(UniformGrid.ColumnsProperty, new Binding("ColumnCount"));
            ItemsPanel = new ItemsPanelTemplate(grid);
        }
    }
}
