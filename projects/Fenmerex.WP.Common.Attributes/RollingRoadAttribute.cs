using System;
using System.ComponentModel.Composition;


namespace Fenmerex.WP.Common.Attributes
{
  /// <summary>
  /// Attribute that can be applied to a Class within a module. Will tell MEF to export the class.
  /// Used for categorising assemblies that fit in the RollingRoad category
  /// </summary>
  [MetadataAttribute]
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
  public class RollingRoadAttribute : ExportAttribute
  {
    #region Properties
    /// <summary>Name of the plug in.</summary>
    public string Name { get; private set; }
    #endregion Properties

    #region Constructors
    /// <summary>
    /// Constructor which takes all the properties of the attribute and 
    /// populates the needed data within it based off the class that it is applied to.
    /// </summary>
    /// <param name="name">Name of the plug in</param>
    public RollingRoadAttribute(string name) : base(typeof(EmptyBase)) 
    {
      // Metadata key "Name" is filled from this property. The contract is EmptyBase, the same as
      // the clock test and menu exports, so an import of EmptyBase sees all of these together and
      // must filter on metadata.
      Name = name;
    } // RollingRoadAttribute()
    #endregion Constructors
  } // RollingRoadAttribute
}
