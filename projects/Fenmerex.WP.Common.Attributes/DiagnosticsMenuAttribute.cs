/*
 * Marks diagnostics menu entries with an attribute that adds no members and forwards every
 * constructor argument unchanged to TachoMenuAttribute.
 */
using System.ComponentModel.Composition;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Enums;

namespace Fenmerex.WP.Common.Attributes
{
  /// <summary>
  /// MEF reads this attribute's public properties as metadata on the exports it decorates.
  /// </summary>
  [MetadataAttribute]
  public class DiagnosticsMenuAttribute : TachoMenuAttribute
  {
    public DiagnosticsMenuAttribute( string name, ButtonGroup buttonGroup, string imgResDict, string imgDefault, string imgPressed,
                                     string imgDisabled, int order ) : base( name, buttonGroup, imgResDict, imgDefault, imgPressed,
                                                                             imgDisabled, order ) {}
  }
}
