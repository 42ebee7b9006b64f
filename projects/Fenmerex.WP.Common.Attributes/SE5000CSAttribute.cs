using System;
using System.ComponentModel.Composition;


namespace Fenmerex.WP.Common.Attributes
{
  /// <summary>
  /// Attribute that can be applied to a Class within a module. Will tell MEF to export the class.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
  [MetadataAttribute]
  public class SE5000CSAttribute : ExportAttribute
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
    public SE5000CSAttribute(string name) : base(typeof(EmptyBase))
    {
      // Exported under the EmptyBase contract like the other plug-in markers; Name is the only
      // metadata it adds.
      Name = name;
    }
    #endregion
  }
}
