/*
 * Code-behind for another XAML-defined page view, derived from UserControlBase, that adds no logic
 * beyond loading its markup.
 */
#region

using System.Windows;
using System.Windows.Controls;
using Fenmerex.WP.Themes;

#endregion

namespace Fenmerex.WP.Applications.DSRC651.Libraries.UI.Views.Pages
{
    /// <summary>
    ///     Interaction logic for DetectRSE651View.xaml
    /// </summary>
    public partial class DetectRSE651View : UserControlBase
    {
        #region Public Methods

        public DetectRSE651View()
        {
            // Must run before any named XAML element is accessed, since this call creates them.
            InitializeComponent();
        }

        #endregion
    }
}
