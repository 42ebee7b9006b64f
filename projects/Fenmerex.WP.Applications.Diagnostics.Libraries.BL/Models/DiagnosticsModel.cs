// Declared in no part: the Diagnostics menu model (158 registers it, DiagnosticsViewModel in 193 calls it), in the
// form of SensorTest's SensorAndCableTestModel: one button for each [DiagnosticsMenu] wizard definition.
using System;
using System.Globalization;
using System.Linq;
using Fenmerex.WP.Applications.Diagnostics.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Interface;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Diagnostics.Libraries.BL.Models
{
    public class DiagnosticsModel : IDiagnosticsModel
    {
        public PaginatedObservableCollection<IWizardMenuButton> GetMenuOptions()
        {
            return new PaginatedObservableCollection<IWizardMenuButton>(
                from asm in AppDomain.CurrentDomain.GetAssemblies().Where(a => a.FullName.StartsWith("Fenmerex.WP"))
                from t in asm.GetExportedTypes()
                from attr in t.GetCustomAttributes(typeof(DiagnosticsMenuAttribute), false).Cast<TachoMenuAttribute>()
                orderby attr.Order
                select (IWizardMenuButton)new WizardMenuButton
                {
                    Content = attr.Order.ToString(CultureInfo.InvariantCulture),
                    ActiveBackground = SharedResources.TryFindSvgImgSrcResource("svg_" + attr.ImgDefault, attr.ImageResDict, "Fenmerex.WP.Themes"),
                    CurrentBackground = SharedResources.TryFindSvgImgSrcResource("svg_" + attr.ImgDefault, attr.ImageResDict, "Fenmerex.WP.Themes"),
                    PressedBackground = SharedResources.TryFindSvgImgSrcResource("svg_" + attr.ImgPressed, attr.ImageResDict, "Fenmerex.WP.Themes"),
                    DisabledBackground = SharedResources.TryFindSvgImgSrcResource("svg_" + attr.ImgDisabled, attr.ImageResDict, "Fenmerex.WP.Themes"),
                    AssociatedText = Utils.Translate(attr.Name, null),
                    WizardType = t,
                    IsEnabled = true
                });
        }
    }
}
