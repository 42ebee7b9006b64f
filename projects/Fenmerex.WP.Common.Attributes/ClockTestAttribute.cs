using System;
using System.ComponentModel.Composition;


namespace Fenmerex.WP.Common.Attributes
{
  /// <summary>
  /// Attribute that can be applied to a Class within a module. Will tell MEF to export the class as a clock test plug in.
  /// </summary>
  [MetadataAttribute]
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
  public class ClockTestAttribute : ExportAttribute
  {
    #region Properties
    /// <summary>
    /// Name of the plug in.
    /// </summary>
    public string Name { get; private set; }
    #endregion

    #region Constructors
    /// <summary>
    /// Constructor which takes all the properties of the attribute and 
    /// populates the needed data within it based off the class that it is applied to.
    /// </summary>
    /// <param name="name">Name of the plug in</param>
    public ClockTestAttribute(string name) : base(typeof(EmptyBase))
    {
      // The export contract is EmptyBase rather than the decorated class, so importers must ask
      // for EmptyBase and tell plug-ins apart by this metadata. Because the class carries
      // MetadataAttribute, Name becomes a metadata key "Name" on the export.
      Name = name;
    }
    #endregion
  }
}
