/*
 * Turns a database row describing one tachograph parameter into a fully configured parameter
 * object bound to the currently connected tachograph. The constructor captures the tachograph and
 * a Unity container. InitParameterSetValueListMapper must then be called before
 * GetTachoParameterDefinition, because every RDI except 0xFD90 is resolved through the mapper it
 * creates. For each row, a shared format configuration is filled from row columns and tachograph
 * settings. A data-type object with matching read and write format providers is resolved from the
 * container, and the parameter is resolved around it. Row values then populate the parameter, and
 * a value-list map is attached according to its RDI.
 */
using System;
using System.Linq;
using System.Data;

using Unity;
using Unity.Resolution;

using Kline.Parameters.Additional.ValueLists;
using static Kline.Parameters.Additional.ValueLists.ParameterValues;

using Fenmerex.WP.Common.CSharpUtils;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels.TachoParameterDataTypes;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders.Helpers;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Enums;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Helpers;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.ReadFormatProviders;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.WriteFormatProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Additional;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.DataProviders.Helpers
{
    /// <summary>
    /// Use to perform lookups, and generate tacho parameters
    /// </summary>
    public class TachoParameterHelpers : ITachoParameterHelpers
    {
        /// <summary>
        /// Container used to resolve every parameter and data-type instance; obtained once from the
        /// IoC service locator in the constructor.
        /// </summary>
        private readonly IUnityContainer unity;
        /// <summary>
        /// Source of the tachograph ID, software version and settings copied into each format
        /// configuration and into the value-list mapper.
        /// </summary>
        private ITachographInformation connectedTacho;
        
        /// <summary>
        /// Column names read from the DataRow. The DataRow indexer throws if a named column is
        /// missing. Apart from the format-variation column, none of the numeric or boolean columns
        /// is checked for DBNull, and Convert.To* throws InvalidCastException on a DBNull cell.
        /// </summary>
        private const string BaseLookUpTachoVersion_ID = "BaseLookUpTachoVersion_ID";
        private const string ID = "ID";
        private const string TS = "TS";
        private const string LookUpTachoParameterType_ID = "LookUpTachoParameterType_ID";
        private const string LookUpTachoParameterDataType_ID = "LookUpTachoParameterDataType_ID";
        private const string LookUpTachoParameterDataTypeFormatVariation_ID = "LookUpTachoParameterDataTypeFormatVariation_ID";
        private const string Size = "Size";
        private const string IsLsbFirst = "IsLsbFirst";
        private const string IsReversedDataPacket = "IsReversedDataPacket";
        private const string IsShortRdiCode = "IsShortRDICode";
        private const string RDI = "RDI";
        private const string Security = "Security";
        private const string Access = "Access";
        private const string TextDisplayed = "TextDisplayed";
        private const string Comment = "Comment";

        /// <summary>
        /// Stays null until InitParameterSetValueListMapper runs; GetTachoParameterDefinition
        /// dereferences it for every RDI other than 0xFD90.
        /// </summary>
        private Kline.Parameters.Additional.ValueLists.ParameterMappings paramSetValueListMapper;

        public TachoParameterHelpers(ITachographInformation connectedTacho)
        {
            this.connectedTacho = connectedTacho;
            // Writes a marker onto the tachograph object passed in, so the flag lands on that
            // shared instance rather than on a copy.
            connectedTacho.TestFlag = "tachoParamHelperInit";
            // Resolved once here and reused for every parameter this instance builds.
            unity = IoC.Get<IUnityContainer>();
        }

        /// <summary>
        /// Must run before GetTachoParameterDefinition. It takes the tachograph ID and normalised
        /// software version at the moment of the call, and calling it again replaces the previous
        /// mapper.
        /// </summary>
        public void InitParameterSetValueListMapper()
        {
            paramSetValueListMapper = new Kline.Parameters.Additional.ValueLists.ParameterMappings(
                connectedTacho.TachoId,
                connectedTacho.NormalisedSwVersion,
                0x00
                );
        }

        /// <summary>
        /// Returns null when the data-type column holds an ID the switch does not handle. Otherwise
        /// it returns a parameter whose Id, RDI, size, access, texts, type IDs and value-list map
        /// are all set from the row.
        /// </summary>
        public ITachoParameter GetTachoParameterDefinition(DataRow row)
        {
            ITachoParameter tachoParam = null;
            // A DBNull variation becomes None. Any other value is converted to UInt16 and cast, so
            // an ID that is not a defined enum member still passes through as a bare number.
            LookUpTachoParameterDataTypeFormatVariationId formatVariation = (LookUpTachoParameterDataTypeFormatVariationId)Convert.ToUInt16(
                row[LookUpTachoParameterDataTypeFormatVariation_ID] == DBNull.Value
                    ? LookUpTachoParameterDataTypeFormatVariationId.None
                    : row[LookUpTachoParameterDataTypeFormatVariation_ID]);

            //--Used to pass dependencies required to read and write the data type to the parameter instace
            IFormatConfig formatConfig = IoC.Get<IFormatConfig>(); formatConfig.With(x =>
            {
                // The same config instance is later handed to both the read and the write
                // provider, so both see identical size, byte order, RDI and tachograph settings.
                x.TachoId = connectedTacho.TachoId;
                x.ParameterId = Convert.ToUInt16(row[ID]);
                x.Rdi = Convert.ToUInt32(row[RDI]);
                x.IsShortRdi = Convert.ToBoolean(row[IsShortRdiCode]);
                // Convert.ToByte throws OverflowException above 255, while the parameter's own
                // Size is a UInt16. A row Size of 300 therefore fails here, before any parameter
                // is built.
                x.Size = Convert.ToByte(row[Size]);
                x.IsLsbFirst = Convert.ToBoolean(row[IsLsbFirst]);
                x.IsReversedDataPacket = Convert.ToBoolean(row[IsReversedDataPacket]);
                x.ParamDataStartByte = connectedTacho.ParamDataStartByte;
                x.FormatVariation = formatVariation;
                x.NormalisedSwVersion = connectedTacho.NormalisedSwVersion;
                x.HasRtc = connectedTacho.HasRtc;
                x.CustomerType = connectedTacho.CustomerType;
            });

            // Every case follows one pattern: resolve the type-specific data-type object with its
            // read and write format providers, then resolve the parameter, passing that object in.
            // Unity's ParameterOverride matches constructor parameters by name, so
            // "tachoParameterDataType", "readDataTypeFormatProvider" and
            // "writeDataTypeFormatProvider" must stay in step with the constructors of the
            // registered types.
            switch ((LookUpTachoParameterDataTypeId)Convert.ToUInt16(row[LookUpTachoParameterDataType_ID]))
            {
                case LookUpTachoParameterDataTypeId.Byte:
                    tachoParam = unity.Resolve<ITachoByteParameter<byte>>(new ResolverOverride[]
                    {
                        new ParameterOverride("tachoParameterDataType",
                                              unity.Resolve<ITachoByteParameterDataType<byte>>(
                                                  new ParameterOverride("readDataTypeFormatProvider", 
                                                      new ByteReadFormatProvider(formatConfig)),
                                                  new ParameterOverride("writeDataTypeFormatProvider", 
                                                      new WP.Common.Services.Libraries.KLine.Parameters.WriteFormatProviders.ByteWriteFormatProvider(formatConfig)))),
                    });
                    break;

                case LookUpTachoParameterDataTypeId.ShortInt:
                    tachoParam = unity.Resolve<ITachoShortIntParameter<UInt16>>(new ResolverOverride[]
                    {
                        new ParameterOverride("tachoParameterDataType", 
                                              unity.Resolve<ITachoShortIntParameterDataType<UInt16>>(
                                                  new ParameterOverride("readDataTypeFormatProvider", new ShortIntReadFormatProvider(formatConfig)),
                                                  new ParameterOverride("writeDataTypeFormatProvider", new WP.Common.Services.Libraries.KLine.Parameters.WriteFormatProviders.ShortIntWriteFormatProvider(formatConfig)))),
                    });
                    break;

                case LookUpTachoParameterDataTypeId.Int:
                    tachoParam = unity.Resolve<ITachoIntParameter<uint>>(new ResolverOverride[]
                    {
                        new ParameterOverride("tachoParameterDataType", 
                                              unity.Resolve<ITachoIntParameterDataType<uint>>(
                                                  new ParameterOverride("readDataTypeFormatProvider", new IntReadFormatProvider(formatConfig)),
                                                  new ParameterOverride("writeDataTypeFormatProvider", new WP.Common.Services.Libraries.KLine.Parameters.WriteFormatProviders.IntWriteFormatProvider(formatConfig)))),
                    });
                    break;

                case LookUpTachoParameterDataTypeId.ByteArray:
                    tachoParam = unity.Resolve<ITachoByteArrayParameter<byte[]>>(new ResolverOverride[]
                    {
                        new ParameterOverride("tachoParameterDataType", 
                                              unity.Resolve<ITachoByteArrayParameterDataType<byte[]>>(
                                                  new ParameterOverride("readDataTypeFormatProvider", new ByteArrayReadFormatProvider(formatConfig)),
                                                  new ParameterOverride("writeDataTypeFormatProvider", new WP.Common.Services.Libraries.KLine.Parameters.WriteFormatProviders.ByteArrayWriteFormatProvider(formatConfig)))),
                    });
                    break;

                case LookUpTachoParameterDataTypeId.Ascii:
                    tachoParam = unity.Resolve<ITachoAsciiParameter<string>>(new ResolverOverride[]
                    {
                        new ParameterOverride("tachoParameterDataType", 
                                              unity.Resolve<ITachoAsciiParameterDataType<string>>(
                                                  new ParameterOverride("readDataTypeFormatProvider", new AsciiReadFormatProvider(formatConfig)),
                                                  new ParameterOverride("writeDataTypeFormatProvider", new WP.Common.Services.Libraries.KLine.Parameters.WriteFormatProviders.AsciiWriteFormatProvider(formatConfig)))),
                    });
                    break;

                case LookUpTachoParameterDataTypeId.DateByteArray3V4:
                    tachoParam = unity.Resolve<ITachoDateByteArray3V4Parameter<byte[]>>(new ResolverOverride[]
                    {
                        new ParameterOverride("tachoParameterDataType", 
                                              unity.Resolve<ITachoDateByteArray3V4ParameterDataType<byte[]>>(
                                                  new ParameterOverride("readDataTypeFormatProvider", new DateByteArray3V4ReadFormatProvider(formatConfig)),
                                                  new ParameterOverride("writeDataTypeFormatProvider", new DateByteArray3V4WriteFormatProvider(formatConfig)))),
                    });
                    break;

                case LookUpTachoParameterDataTypeId.TimeDateOffsetByteArray8:
                    tachoParam = unity.Resolve<ITachoTimeDateOffsetByteArray8Parameter<byte[]>>(new ResolverOverride[]
                    {
                        new ParameterOverride("tachoParameterDataType", 
                                              unity.Resolve<ITachoTimeDateOffsetByteArray8ParameterDataType<byte[]>>(
                                                  new ParameterOverride("readDataTypeFormatProvider", new TimeDateOffsetByteArray8ReadFormatProvider(formatConfig)),
                                                  new ParameterOverride("writeDataTypeFormatProvider", new TimeDateOffsetByteArray8WriteFormatProvider(formatConfig)))),
                    });
                    break;

                case LookUpTachoParameterDataTypeId.DateAscii6:
                    tachoParam = unity.Resolve<ITachoDateAscii6Parameter<string>>(new ResolverOverride[]
                    {
                        new ParameterOverride("tachoParameterDataType", 
                                              unity.Resolve<ITachoDateAscii6ParameterDataType<string>>(
                                                  new ParameterOverride("readDataTypeFormatProvider", new DateAscii6ReadFormatProvider(formatConfig)),
                                                  new ParameterOverride("writeDataTypeFormatProvider", new DateAscii6WriteFormatProvider(formatConfig)))),
                    });
                    break;

                case LookUpTachoParameterDataTypeId.TimeDateInt:
                    tachoParam = unity.Resolve<ITachoTimeDateIntParameter<uint>>(new ResolverOverride[]
                    {
                        new ParameterOverride("tachoParameterDataType", 
                                              unity.Resolve<ITachoTimeDateIntParameterDataType<uint>>(
                                                  new ParameterOverride("readDataTypeFormatProvider", new TimeDateIntReadFormatProvider(formatConfig)),
                                                  new ParameterOverride("writeDataTypeFormatProvider", new TimeDateIntWriteFormatProvider(formatConfig)))),
                    });
                    break;

                case LookUpTachoParameterDataTypeId.TimeOffsetInt:
                    tachoParam = unity.Resolve<ITachoTimeOffsetIntParameter<uint>>(new ResolverOverride[]
                    {
                        new ParameterOverride("tachoParameterDataType", 
                                              unity.Resolve<ITachoTimeOffsetIntParameterDataType<uint>>(
                                                  new ParameterOverride("readDataTypeFormatProvider", new TimeOffsetIntReadFormatProvider(formatConfig)),
                                                  new ParameterOverride("writeDataTypeFormatProvider", new TimeOffsetIntWriteFormatProvider(formatConfig)))),
                    });
                    break;
            }

            // Row values are copied only after resolution succeeds; an unhandled data type skips
            // all of them and yields null.
            if (tachoParam != null)
            {
                tachoParam.TreatValueAsNull = false;
                tachoParam.Id = Convert.ToUInt16(row[ID]);
                tachoParam.TS = Convert.ToBoolean(row[TS]);
                tachoParam.Size = Convert.ToUInt16(row[Size]);
                tachoParam.IsShortRdiCode = Convert.ToBoolean(row[IsShortRdiCode]);
                tachoParam.RDI = Convert.ToUInt32(row[RDI]);
                // Looks up the RDI in a description map chosen by parameter Id. SingleOrDefault
                // yields the default pair when no key matches, so RDIDescription takes that pair's
                // default Value, and it throws if more than one entry has the key. The default
                // branch of the RDI switch below may overwrite this text.
                tachoParam.RDIDescription =
                    ResourceMaps.GetRdiDescriptionMap(tachoParam.Id).
                        SingleOrDefault(k => k.Key == tachoParam.RDI).Value;
                // These text columns use ToString, so unlike the numeric columns a DBNull cell
                // becomes an empty string instead of throwing.
                tachoParam.Security = row[Security].ToString();
                // A DBNull access cell becomes an empty string here and therefore parses to
                // ReadOnlyRestricted.
                tachoParam.Access = ParseTachoParamAccess(row[Access].ToString());
                tachoParam.TextDisplayed = row[TextDisplayed].ToString();
                tachoParam.Comment = row[Comment].ToString();

                // The type and data-type IDs are cast without checking that they are defined enum
                // members.
                tachoParam.TachoParameterTypeId = (LookUpTachoParameterTypeId)Convert.ToUInt16(row[LookUpTachoParameterType_ID]);
                tachoParam.TachoParameterDataTypeId = (LookUpTachoParameterDataTypeId)Convert.ToUInt16(row[LookUpTachoParameterDataType_ID]);
                tachoParam.TachoParameterDataTypeFormatVariationId = formatVariation; 

                // Three outcomes. The six listed RDIs take the mapper's list but keep the
                // description from the RDI map. 0xFD90 builds a map from the parameter's current
                // value. Any other RDI takes the mapper's list and, when the list carries a
                // description, that text replaces RDIDescription. Convert.ToUInt16 throws
                // OverflowException for an RDI above 0xFFFF, for example 0x10000.
                switch (tachoParam.RDI)
                {
                    case 0x0092:
                    case 0xFD3A:
                    case 0xFD8A:
                    case 0xFD8B:
                    case 0xFE15:
                    case 0xFE17:
                        tachoParam.ParamValueListMap =
                            paramSetValueListMapper.GetParamValueListMap(Convert.ToUInt16(tachoParam.RDI));

                        break;
                    // The array cast succeeds for null or a Values[] and throws
                    // InvalidCastException for any other object in ObjectValue at this point.
                    // HasValues is forced to false whatever the array contains.
                    case 0xFD90:
                        tachoParam.ParamValueListMap =
                            new ParameterValueListMap(
                                Convert.ToUInt16(tachoParam.RDI), 
                                tachoParam.RDIDescription, 
                                (Values[])tachoParam.ObjectValue)
                                {
                                    HasValues = false
                                };
                        break;
                        
                    default:
                        tachoParam.ParamValueListMap =
                            paramSetValueListMapper.GetParamValueListMap(Convert.ToUInt16(tachoParam.RDI));

                        // The mapper's result is dereferenced without a null check, so this branch
                        // relies on GetParamValueListMap returning an object for every RDI that
                        // reaches it. For example, 0xFD3A never reaches here, so any description
                        // the mapper holds for it is not applied.
                        if (tachoParam.ParamValueListMap.Description != null)
                            tachoParam.RDIDescription = tachoParam.ParamValueListMap.Description;
                        break;
                }
                
                return tachoParam;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Uses a case-sensitive exact match against the enum member names. "ReadWrite" gives
        /// ReadWrite and "ReadOnly" gives ReadOnly. Anything else, including "readwrite", an empty
        /// string or an unknown word, falls through to ReadOnlyRestricted.
        /// </summary>
        public TachoParameterAccess ParseTachoParamAccess(string access)
        {
            return access == TachoParameterAccess.ReadWrite.ToString()
                    ? TachoParameterAccess.ReadWrite
                    : access == TachoParameterAccess.ReadOnly.ToString()
                        ? TachoParameterAccess.ReadOnly
                        : TachoParameterAccess.ReadOnlyRestricted;
        }
    }
}
