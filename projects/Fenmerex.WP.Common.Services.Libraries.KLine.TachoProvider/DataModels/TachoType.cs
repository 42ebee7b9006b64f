using System;
using System.Data;
using System.Globalization;
using System.Text;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.DataModels
{
  /// <summary>
  /// This class represents the tacho type description containined in the TachoType database table.
  /// </summary>
  public class TachoType : ITachoType, ITachoTypeExt
  {
    private string myTachoNameId;
    private EnumSupportedTachographModel myTachoId;
    private string myTachoImageName;
    private bool myIsDigital;
    private bool myIsAnalogue;
    private bool myIsRadioStyle;
    private bool myHasDilSwitches;

    /// <summary>
    /// Create an instance of a TachoType table entry.
    /// </summary>
    /// <param name="dataRow">The DataRow containing the tacho type descriptions.</param>
    /// <exception cref="ArgumentNullException">thrown if the parameter is not supplied.</exception>
    public TachoType(DataRow dataRow)
    {
      if (dataRow == null)
      {
        throw new ArgumentNullException("dataRow");
      }
      // Column values are converted through their string form. Null or unparseable values throw
      // here, before the object is built.
      myTachoNameId = dataRow["TachoNameId"].ToString();
      // TachoId is parsed with the invariant culture, so it must be a plain integer string.
      int intId = Int32.Parse(dataRow["TachoId"].ToString(), CultureInfo.InvariantCulture);
      string enumName = dataRow["EnumName"].ToString();
      EnumSupportedTachographModel tachoModelId = (EnumSupportedTachographModel)intId;
      //Get the tacho mode associated with the enumeration name
      EnumSupportedTachographModel tachoEnum = (EnumSupportedTachographModel)Enum.Parse(typeof(EnumSupportedTachographModel), enumName);

      // The numeric TachoId and EnumName must name the same enum member, so a row whose two
      // columns disagree is rejected.
      if (tachoModelId != tachoEnum)
      { 
       //Otherwise there is a database error.
       throw new InvalidOperationException("Error in TachoType Table. The ID does not match the EnumName.");
      }

      myTachoId = tachoModelId;

      myTachoImageName = dataRow["TachoTypeImageFilePath"].ToString();
      // Boolean.Parse accepts only "True" or "False", ignoring case. A bit column's ToString gives
      // one of these, but DBNull gives an empty string and throws.
      myIsDigital = Boolean.Parse(dataRow["IsDigital"].ToString());
      myIsAnalogue = Boolean.Parse(dataRow["IsAnalogue"].ToString());
      myIsRadioStyle = Boolean.Parse(dataRow["IsRadioStyle"].ToString());
      myHasDilSwitches = Boolean.Parse(dataRow["HasDilSwitches"].ToString());

      // Convert.ToInt32 on DBNull throws InvalidCastException, so every factor limit column must
      // be non-null.
      this.KFactorMin = System.Convert.ToInt32(dataRow["KFactorMin"]);
      this.KFactorMax = System.Convert.ToInt32(dataRow["KFactorMax"]);
      this.LFactorMin = System.Convert.ToInt32(dataRow["LFactorMin"]);
      this.LFactorMax = System.Convert.ToInt32(dataRow["LFactorMax"]);
      this.WFactorMin = System.Convert.ToInt32(dataRow["WFactorMin"]);
      this.WFactorMax = System.Convert.ToInt32(dataRow["WFactorMax"]);
    }

    /// <summary>
    /// Gets the tacho name id.
    /// </summary>
    public string TachoNameId
    {
      get { return myTachoNameId; }
    }

    /// <summary>
    /// Gets the tacho model id enum.
    /// </summary>
    public EnumSupportedTachographModel TachoId
    {
      get { return myTachoId; }
    }

    /// <summary>
    /// Gets the tacho image name.
    /// </summary>
    public string TachoImageName
    {
      get { return myTachoImageName; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is digital.
    /// </summary>
    public bool IsDigital
    {
      get { return myIsDigital; }
      set { myIsDigital = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is analogue.
    /// </summary>
    public bool IsAnalogue
    {
      get { return myIsAnalogue; }
      set { myIsAnalogue = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is a radio style front panel.
    /// </summary>
    public bool IsRadioStyle
    {
      get { return myIsRadioStyle; }
      set { myIsRadioStyle = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance has dip switches.
    /// </summary>
    public bool HasDilSwitches
    {
      get { return myHasDilSwitches; }
      set { myHasDilSwitches = value; }
    }

    public bool KLine
    {
      get
      {
        // Radio-style tachos, and the PridelinQuarirex model regardless of its flags, count as KLine.
        // This value is computed on each access, so it follows later changes to IsRadioStyle.
        return this.IsRadioStyle || this.TachoId == EnumSupportedTachographModel.PridelinQuarirex;
      }
    }

    /// <summary>
    /// Gets the minimum value of K factor supported by the tacho type.
    /// </summary>
    public int KFactorMin
    {
      get
      ;
      private set
      ;
    }

    /// <summary>
    /// Gets the maximum value of K factor supported by the tacho type.
    /// </summary>
    public int KFactorMax
    {
      get
      ;
      private set
      ;
    }

    /// <summary>
    /// Gets the minimum value of L factor supported by the tacho type.
    /// </summary>
    public int LFactorMin
    {
      get
      ;
      private set
      ;
    }

    /// <summary>
    /// Gets the maximum value of L factor supported by the tacho type.
    /// </summary>
    public int LFactorMax
    {
      get
      ;
      private set
      ;
    }

    /// <summary>
    /// Gets the minimum value of W factor supported by the tacho type.
    /// </summary>
    public int WFactorMin
    {
      get
      ;
      private set
      ;
    }

    /// <summary>
    /// Gets the maximum value of W factor supported by the tacho type.
    /// </summary>
    public int WFactorMax
    {
      get
      ;
      private set
      ;
    }

    /// <summary>
    /// Returns a text description of the tacho type.
    /// </summary>
    /// <returns>The tacho id and the capability flags that are set.</returns>
    public override string ToString()
    {
      // Only flags that are set appear in the text. For example, an analogue model with DIL
      // switches gives "{ TachoId(X)  IsAnalog  HasDilSwitches }".
      StringBuilder display = new StringBuilder("{");
             
      // An Unknown model leaves out the id and lists the flags only.
      if (TachoId != EnumSupportedTachographModel.Unknown)
        display.AppendFormat(" TachoId({0}) ",TachoId);
        
      
      display.Append(IsAnalogue ? " IsAnalog " : string.Empty)
        .Append(IsDigital ? " IsDigital " : string.Empty)
        .Append(IsRadioStyle ? " IsRadioStyle " : string.Empty)
        .Append(HasDilSwitches ? " HasDilSwitches " : string.Empty);
    
      display.Append("}");

      return display.ToString();
    }

    /// <summary>
    /// IsRtcFitted, Version, CustomerType and SoftwareBuildType are not loaded from the row. They
    /// stay at their defaults until set.
    /// </summary>
    public bool IsRtcFitted
    {
      get;
      set;
    }

    public string Version
    {
      get;
      set;
    }

    public byte CustomerType
    {
      get;
      set;
    }

    public byte SoftwareBuildType
    {
      get;
      set;
    }
  }
}
