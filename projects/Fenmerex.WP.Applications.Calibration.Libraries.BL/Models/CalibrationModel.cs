// Declared in no part: the Calibration main menu model, written from its callers (061 registers it for ICalibrationModel,
// 046 CalibrationViewModel and 198 CalibrationWizardDefinition use it), in the form of SensorTest's SensorAndCableTestModel.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Fenmerex.WP.Applications.Calibration.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Calibration.Libraries.BL.Interfaces;
using Fenmerex.WP.Applications.Calibration.Libraries.BL.Models.Messages;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Interface;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Calibration.Libraries.BL.Models
{
    /// <summary>
    /// Builds the Calibration menu from the [CalibrationMenu] wizards of the loaded Fenmerex assemblies and chains to the
    /// chosen one.
    /// </summary>
    public class CalibrationModel : ICalibrationModel
    {
        private IEnumerable<Assembly> _assemblies;

        public PaginatedObservableCollection<ICustomButton> GetMenuOptions()
        {
            var queryMetaDataAttr = typeof(CalibrationMenuAttribute);
            _assemblies = _assemblies ??
                          AppDomain.CurrentDomain.GetAssemblies().Where(a => a.FullName.StartsWith("Fenmerex.WP"));
            return new PaginatedObservableCollection<ICustomButton>(
                from asm in _assemblies
                from t in asm.GetExportedTypes()
                from a in t.GetCustomAttributes(queryMetaDataAttr, false)
                where a.GetType() == queryMetaDataAttr
                let attr = (TachoMenuAttribute)a
                orderby attr.Order
                select (ICustomButton)new WizardMenuButton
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

        public void WizardButtonAction(IWizardMenuButton wizButton)
        {
            if (wizButton != null)
                EA.Publish(new CalibrationChainNextWizardMessage(wizButton.WizardType, true));
        }

        public void CustomButtonAction(ICustomButton button)
        {
            // The menu holds only wizard buttons; another button starts no wizard.
            Trace.WriteLine("CalibrationModel.CustomButtonAction: no wizard for " + button);
        }
    }
}
