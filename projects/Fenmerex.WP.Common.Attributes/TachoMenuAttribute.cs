using System;
using System.ComponentModel.Composition;

using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Enums;


namespace Fenmerex.WP.Common.Attributes
{
  /// <summary>
  /// Attribute that can be applied to a Class within a module. Will tell MEF to export the class as a menu item.
  /// </summary>
  [MetadataAttribute]
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
  public class TachoMenuAttribute : ExportAttribute
  {
    #region Properties
    /// <summary>
    /// Name of the plug in.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Image for the standard button
    /// </summary>
    public string ImgDefault { get; set; }

    /// <summary>
    /// Which button group does this belong to
    /// </summary>
    public ButtonGroup ButtonGroup { get; set; }

    /// <summary>
    /// in which order does this belong in the button group
    /// </summary>
    public int Order { get; private set; }

    /// <summary>
    /// Dictionary containing image resources
    /// </summary>
    public string ImageResDict { get; private set; }

    /// <summary>
    /// Image for the disabled button
    /// </summary>
    public string ImgDisabled { get; set; }

    /// <summary>
    /// Image for the button when pressed
    /// </summary>
    public string ImgPressed { get; set; }

    /// <summary>
    /// To which group this menu item belongs in the nav bar
    /// </summary>
    public string GroupName { get; private set; }

    /// <summary>
    /// The names the other users of [TachoMenu] write for the properties above.
    /// </summary>
    public string DescriptionKey { get { return Name; } set { Name = value; } }
    public string ImagePath { get { return ImageResDict; } set { ImageResDict = value; } }
    public string IconActive { get { return ImgDefault; } set { ImgDefault = value; } }
    public string IconClicked { get { return ImgPressed; } set { ImgPressed = value; } }
    public string IconDisabled { get { return ImgDisabled; } set { ImgDisabled = value; } }
    public int Priority { get { return Order; } set { Order = value; } }
    #endregion

    #region Constructors
    /// <summary>
    /// Constructor which takes all the properties of the menu attribute and 
    /// populates the needed data within it based off the class that it is applied to.
    /// </summary>
    /// <param name="name">Name to be displayed on the button</param>
    /// <param name="buttonGroup">Group this button belongs to</param>
    /// <param name="imgResDict">Dictionary containing image resources</param>
    /// <param name="imgDefault">Image for default state</param>
    /// <param name="imgPressed">Image for pressed state</param>
    /// <param name="imgDisabled">Image for disabled state</param>
    /// <param name="order">Order</param>
    /// <param name="groupName">group this button belongs in within the nav bar</param>
    public TachoMenuAttribute(string name, ButtonGroup buttonGroup, string imgResDict, string imgDefault, string imgPressed, 
                              string imgDisabled, int order, string groupName) : base(typeof(EmptyBase))
    {
      // Because the class is a MetadataAttribute, each public property below becomes a metadata
      // entry keyed by its property name. Renaming a property changes the key that importers read.
      Name = name;
      ButtonGroup = buttonGroup;
      ImageResDict = imgResDict;
      ImgDefault = imgDefault;
      ImgPressed = imgPressed;
      ImgDisabled = imgDisabled;
      // Order is stored as given. Negatives and duplicates are not checked, so callers that sort
      // must decide how to handle ties.
      Order = order;
      // May be empty when the seven-argument overload is used. Nothing here rejects null for this
      // or any other string.
      GroupName = groupName;
    }

    /// <summary>
    /// Constructor which takes all the properties of the menu attribute and 
    /// populates the needed data within it based off the class that it is applied to.
    /// </summary>
    /// <param name="name">Name to be displayed on the button</param>
    /// <param name="buttonGroup">Group this button belongs to</param>
    /// <param name="imgResDict">Dictionary containing image resources</param>
    /// <param name="imgDefault">Image for default state</param>
    /// <param name="imgPressed">Image for pressed state</param>
    /// <param name="imgDisabled">Image for disabled state</param>
    /// <param name="order">Order</param>
    public TachoMenuAttribute(string name, ButtonGroup buttonGroup, string imgResDict, string imgDefault, string imgPressed, 
                              string imgDisabled, int order) : this(name, buttonGroup, imgResDict, imgDefault, imgPressed, imgDisabled, order, string.Empty)
    {
    }

    /// <summary>
    /// The argument names the other users of [TachoMenu] write (nameResource/imagesPath/buttonOnImageResource...,
    /// imageFilePath/buttonUpFileName...gotoId, menuOrder, translationIdNumb, or properties only); each
    /// order value is the button's Order.
    /// </summary>
    public TachoMenuAttribute(string nameResource = null, ButtonGroup buttonGroup = default(ButtonGroup), string imagesPath = null,
                              string buttonOnImageResource = null, string buttonOffImageResource = null, string buttonDisabledImageResource = null,
                              int order = 0, string imageFilePath = null, string buttonUpFileName = null, string buttonDownFileName = null,
                              string buttonDisabledFileName = null, int gotoId = 0, int menuOrder = 0, int translationIdNumb = 0)
      : this(nameResource, buttonGroup, imagesPath ?? imageFilePath, buttonOnImageResource ?? buttonUpFileName,
             buttonOffImageResource ?? buttonDownFileName, buttonDisabledImageResource ?? buttonDisabledFileName,
             order + gotoId + menuOrder + translationIdNumb)
    {
    }
    #endregion
  }
}
