using System;


namespace Fenmerex.WP.Common.Attributes
{
  /// <summary>
  /// Denotes a class as being admin-only
  /// </summary>
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class AdminOnlyAttribute : Attribute
  {
  }
}
