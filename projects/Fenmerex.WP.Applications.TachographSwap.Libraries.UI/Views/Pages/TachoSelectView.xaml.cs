/*
 * Code-behind for the tachograph selection view; it only builds its XAML-declared controls, and
 * all of its behaviour comes from the markup and the UserControlBase base class.
 */
using System.Windows;
using Fenmerex.WP.Applications.TachographSwap.Libraries.UI.Properties;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.UI.Views.Pages
{
    /// <summary>
    /// Interaction logic for TachoSelectView.xaml
    /// </summary>
    public partial class TachoSelectView : UserControlBase
    {
       
        #region Constructors
        public TachoSelectView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
