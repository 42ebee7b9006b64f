/*
 * Menu export attribute for sensor and cable classes; it adds no members to TachoMenuAttribute.
 */
using System.ComponentModel.Composition;

using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Enums;
using Fenmerex.WP.Common.Attributes;


namespace Fenmerex.WP.Common.Attributes
{
  public class SensorAndCableMenuAttribute : TachoMenuAttribute
  {
    /// <summary>
    /// Goes through the seven-argument base overload, which sets GroupName to an empty string.
    /// </summary>
    public SensorAndCableMenuAttribute(string name, ButtonGroup buttonGroup, string imgResDict, string imgDefault, string imgPressed, string imgDisabled, int order)
      : base(name, buttonGroup, imgResDict, imgDefault, imgPressed, imgDisabled, order)
    {
    }
  }
}
