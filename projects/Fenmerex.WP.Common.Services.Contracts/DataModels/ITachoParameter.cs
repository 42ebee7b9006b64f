using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Additional;

using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Enums;

namespace Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels
{
    /// <summary>
    /// Untyped view of a tacho parameter, so mixed value types can share one list.
    /// ITachoParameter&lt;T&gt; adds the typed value.
    /// </summary>
    public interface ITachoParameter
    {
        #region PROPERTIES

        //Bool to flag as true if you want the Value to be treated as null e.g. when ParameterDataTypeId = 5 or 6 (KFactor1 or KFactor2)
        bool TreatValueAsNull { get; set; }

        //Bool to flag as true if the parameter is to be sent to the tacho for update during a KLine Write
        bool IsParamForWrite { get; set; }

        //Contains the mappings for the data values to the actual display text values e.g. 0 = Disabled, 1 = Enabled TachoParameterDataTYpeId 10 being BoolByte
        IParameterValueListMap ParamValueListMap { get; set; }

        //Strongly typed property of type T sited within 
        // IParameter<T> - used for comparison with typed constraint of parameter<T>
        object ObjectValue { get; }

        /// <summary>
        /// Returns the strongly typed value of the parameter to the caller
        /// formatted back into the 'Db format'. <para>E.g. IPAddress type to
        /// string, DateTime Type to string</para>
        /// </summary>
        /// <returns>Strongly typed property of type T sited within IParameter&lt;T&gt; - used for comparison with typed constraint of parameter&lt;T&gt;</returns>
        /// <remarks>Implementing objects override this method to control formatting of strongly typed property of type T sited within IParameter&lt;T&gt; - used for comparison with typed constraint of parameter&lt;T&gt;</remarks>
        object GetDbFormattedValue();

        /// <summary>
        /// Converts the value input parameter to the pre-Db version
        /// of the value.<para>Db stored value -- to --> Pre-Db Value</para>
        /// </summary>
        /// <param name="dbValue"></param>
        /// <returns></returns>
        object GetDbReverseFormattedValue(object dbValue);

         /// <summary>
        ///  Value that is displayed to the user e.g. on entry of the parameter e.g. KFactor pulses per km 8000ppk = 8000 pulses per kilometer
        /// </summary>
        string DisplayValue { get; set; }

        //On initialization sets TachoParameters - DataRow["SomeParamPropertyUsedForDisplay2WithFloatingDataTable"] to decimal point string 
        double DisplayFontSize { get; set; }

        /// <summary>
        /// DisplayProperties is a struct, so the getter hands back a copy. Change a copy and then
        /// assign it back, or the edit is lost.
        /// </summary>
        DisplayProperties DisplayTextProperties { get; set; }

        /// <summary>
        /// Parameter identifier as retrieved from the underlying database table
        /// </summary>
        ushort Id { get; set; }

        /// <summary>
        /// The meaning of TS is not stated here.
        /// ITachoParametersDataProvider.WriteParameterSetDataToDb chooses between TS and non-TS
        /// parameter versions according to writeSwapParametersOnly.
        /// </summary>
        bool TS { get; set; }

        //Correlates directly with the Parameter Type Id as stored in the datanase for a particular tacho parameter
        LookUpTachoParameterTypeId TachoParameterTypeId { get; set; }

        //Correlates directly with the Parameter Data Type Id EnumId
        LookUpTachoParameterDataTypeId TachoParameterDataTypeId { get; set; }

        //Correlates directly with the Parameter Data Type Format Variation
        LookUpTachoParameterDataTypeFormatVariationId TachoParameterDataTypeFormatVariationId { get; set; }
        
        //Size of storage in bytes when serialized into a memory stream (for reading from and writing to the tachograph)
        ushort Size { get; set; }

        //when set to true, will indicate to writes to convert the rdi int val into a byte array with only the first 2 array items populated.
        bool IsShortRdiCode { get; set; }

        //Correlates directly with the RDI code as accessed through IB/Tachograph communication protocol ReadDataById/WriteDataById
        uint RDI { get; set; }
        
        //Correlates directly with the RDI Description as stored in the database
        string RDIDescription { get; set; }
        
        /// <summary>
        /// Font size for showing RDIDescription; it is kept apart from DisplayFontSize so the two
        /// texts can be sized independently.
        /// </summary>
        double RdiDescriptionDisplayFontSize { get; set; }
        
        //Correlates directly with the Parameter Security code required to write the parameter to the tachograph device
        string Security { get; set; }
        
        //Correlates directly with the enum using as storage access e.g. R = Read, W = Write, RW = Read-Write
        TachoParameterAccess Access { get; set; }
        
        /// <summary>
        /// Presents the ITachoParameter Class text property - This presents string version
        /// of the tachograph parameter value.
        /// <para><see cref="DisplayValue"/>Note: This presents a more technical
        /// version of the parameter value text for display.</para>
        /// </summary>
        string TextDisplayed { get; set; }

        //Holds Parameter Comment from Database (Spec Comment etc) 
        string Comment { get; set; }
        /// <summary>
        /// CLR type of the underlying value, to be checked before casting ObjectValue or choosing
        /// ITachoParameter&lt;T&gt;.
        /// </summary>
        System.Type NetDataType { get; }

        #endregion
    }
}
