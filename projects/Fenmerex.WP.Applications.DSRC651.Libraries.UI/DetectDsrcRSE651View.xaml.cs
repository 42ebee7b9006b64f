/*
 * Code-behind for a WPF page view whose content is defined in its XAML; the class only derives
 * from UserControlBase and loads that markup.
 */
#region

using System.Windows;
using System.Windows.Media;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using Fenmerex.WP.Themes;
using ColorConverter = System.Windows.Media.ColorConverter;

#endregion

namespace Fenmerex.WP.Applications.DSRC651.Libraries.UI.Views.Pages
{
    /// <summary>
    ///     Interaction logic for DetectDsrcRSE651View.xaml
    /// </summary>
    public partial class DetectDsrcRSE651View : UserControlBase
    {
        #region Public Methods

        public DetectDsrcRSE651View()
        {
            // Builds the element tree from the XAML, so named elements exist only after this call
            // returns.
            InitializeComponent();
        }

        #endregion
    }
}
