/*
 * Menu export attribute for calibration classes; it adds no members to TachoMenuAttribute and
 * differs only by its own type.
 */
using System.ComponentModel.Composition;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Enums;
using Fenmerex.WP.Common.Attributes;

namespace Fenmerex.WP.Applications.Calibration.Libraries.BL.Interfaces
{
  public class CalibrationMenuAttribute : TachoMenuAttribute
  {
    /// <summary>
    /// Forwards to the seven-argument base constructor, so GroupName is always an empty string.
    /// </summary>
    public CalibrationMenuAttribute(string name, ButtonGroup buttonGroup, string imgResDict, 
                                     string imgDefault, string imgPressed, 
                                    string imgDisabled, int order)
      : base(name, buttonGroup, imgResDict, imgDefault, imgPressed, imgDisabled, order)
    {

    }
  }
}
