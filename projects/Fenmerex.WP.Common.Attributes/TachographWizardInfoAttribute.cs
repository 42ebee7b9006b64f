using System;

using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.Interfaces;


namespace Fenmerex.WP.Common.Attributes
{
  /// <summary>
  /// Inherited = false: a class deriving from a wizard does not pick up this info and must declare
  /// its own.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
  public sealed class TachographWizardInfoAttribute : Attribute, ITachographWizardInfo
  {
    #region Constructors
    /// <summary>
    /// Every flag starts false, Tacho starts Undefined and Country starts empty. A wizard that sets
    /// nothing therefore claims no model and no features.
    /// </summary>
    public TachographWizardInfoAttribute()
    {
      Tacho = EnumSupportedTachographModel.Undefined;
      IsDigital = false;
      IsDigital1C = false;
      IsAnalogue = false;
      IsRadioStyle = false;
      HasDilSwitches = false;
      // Empty, not null, so callers can compare Country without a null check.
      Country = string.Empty;
    }
    #endregion Constructors

    #region Properties
    /// <summary>Which tacho model is this attribute for?</summary>
    public EnumSupportedTachographModel Tacho { get; set; }

    /// <summary>Is the tacho a digital tacho?</summary>
    public bool IsDigital { get; set; }

    /// <summary>Is the tacho a 1c tacho?</summary>
    public bool IsDigital1C { get; set; }

    /// <summary>Is the tacho an analogue tacho?</summary>
    public bool IsAnalogue { get; set; }

    /// <summary>Does this digital tacho have radio-style connections?</summary>
    public bool IsRadioStyle { get; set; }

    /// <summary>Does the tacho have DIL switches?</summary>
    public bool HasDilSwitches { get; set; }

    /// <summary>Country for which this tacho has specific steps.</summary>
    public string Country { get; set; }
    #endregion Properties
  } // TachographWizardInfoAttribute
}
