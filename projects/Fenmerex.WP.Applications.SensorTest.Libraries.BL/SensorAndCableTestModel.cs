/*
 * Builds the sensor and cable test menu by reflection and turns a chosen button into a
 * wizard-chaining message. GetMenuOptions finds exported types that carry
 * SensorAndCableMenuAttribute in the cached assemblies and orders them by the attribute's Order.
 * It makes one WizardMenuButton per attribute, with images looked up in the T5 resource dictionary
 * and text translated from the attribute's Name. NextWizard takes a chosen button and publishes
 * its WizardType with auto-advance set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Interface;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Applications.SensorTest.BL.Interfaces.Models;
using Fenmerex.WP.Themes;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Applications.SensorTest.Libraries.BL.Models.Messages;

namespace Fenmerex.WP.Applications.SensorTest.Libraries.BL.Models
{
    public class SensorAndCableTestModel : ISensorAndCableTestModel
    {
        #region Constants

        /// <summary>
        /// Resource dictionary path used in every SVG lookup, together with the Fenmerex.WP.Themes
        /// assembly name.
        /// </summary>
        private const string T5_RESDICT = "/Images/T5/T5";

        #endregion Constants

        #region ISensorAndCableTestModel Members

        /// <summary>
        /// Null until the first GetMenuOptions call. After that it holds the filter over the
        /// assembly array taken on that call; the filter reruns on each enumeration, but the array
        /// stays the same.
        /// </summary>
        private IEnumerable<Assembly> _assemblies;

        /// <summary>
        ///     Gets the menu options.
        /// </summary>
        /// <returns></returns>
        public PaginatedObservableCollection<IWizardMenuButton> GetMenuOptions()
        {
            var queryMetaDataAttr = typeof (SensorAndCableMenuAttribute);
            // Assemblies are scanned once and kept. Only names starting with "Fenmerex.WP" are
            // included, and assemblies loaded after the first call are never seen.
            _assemblies = _assemblies ??
                          AppDomain.CurrentDomain.GetAssemblies().Where(a => a.FullName.StartsWith("Fenmerex.WP"));

            // A type yields one button per matching attribute instance. The exact-type check
            // leaves out attributes of classes derived from SensorAndCableMenuAttribute, and
            // inherited attributes are not read because the inherit flag is false. Each call
            // builds new buttons.
            return
                new PaginatedObservableCollection<IWizardMenuButton>(
                    (from asm in _assemblies
                     from t in asm.GetExportedTypes()
                     from a in t.GetCustomAttributes(queryMetaDataAttr, false)
                     where a.GetType() == queryMetaDataAttr
                     let attr = (SensorAndCableMenuAttribute) a
                     orderby ((TachoMenuAttribute) attr).Order
                     select new WizardMenuButton
                                {
                                    // Content is the Order as invariant text, e.g. Order 3 gives
                                    // "3". The active and current backgrounds both use ImgDefault,
                                    // and each image key is prefixed with "svg_".
                                    Content = ((TachoMenuAttribute) attr).Order.ToString(CultureInfo.InvariantCulture),
                                    ActiveBackground =
                                        SharedResources.TryFindSvgImgSrcResource(
                                            "svg_" + ((TachoMenuAttribute) attr).ImgDefault, T5_RESDICT, "Fenmerex.WP.Themes"),
                                    CurrentBackground =
                                        SharedResources.TryFindSvgImgSrcResource(
                                            "svg_" + ((TachoMenuAttribute) attr).ImgDefault, T5_RESDICT, "Fenmerex.WP.Themes"),
                                    PressedBackground =
                                        SharedResources.TryFindSvgImgSrcResource(
                                            "svg_" + ((TachoMenuAttribute) attr).ImgPressed, T5_RESDICT, "Fenmerex.WP.Themes"),
                                    DisabledBackground =
                                        SharedResources.TryFindSvgImgSrcResource(
                                            "svg_" + ((TachoMenuAttribute) attr).ImgDisabled, T5_RESDICT, "Fenmerex.WP.Themes"),
                                    AssociatedText = Utils.Translate(((TachoMenuAttribute) attr).Name, null),
                                    WizardType = t,
                                    IsEnabled = isButtonEnabled(attr)
                                }));
        }

        /// <summary>
        /// Determines whether [is button enabled] [the specified attr].
        /// </summary>
        /// <param name="attr">The attr.</param>
        /// <returns></returns>
        private bool isButtonEnabled(SensorAndCableMenuAttribute attr)
        {
            // Ordinal, case-sensitive match on the attribute Name: "SensorTest" or "CableTest"
            // gives a disabled button (false), while any other name, even "sensortest", gives
            // true.
            var buttonsInDisplay = new List<string>
                                         {
                                             "SensorTest",
                                             "CableTest"
                                         };
            
                return !buttonsInDisplay.Contains(((TachoMenuAttribute) attr).Name);
        }
        /// <summary>
        /// Nexts the wizard.
        /// </summary>
        /// <param name="wizButton">The wiz button.</param>
        public void NextWizard(IWizardMenuButton wizButton)
        {
            // A null button is ignored; otherwise the message, with autoAdvance true, is handed to
            // EA.Publish.
            if (wizButton != null)
                EA.Publish(
                    new SensorAndCableTestChainNextWizardMessage(wizButton.WizardType, true));
        }

        #endregion
    }
}
