/*
 * Fetches tachograph parameter data from SQL stored procedures through DataProviderBase.GetData
 * and writes it into ITachoParameter objects. One method builds target parameter definitions from
 * a source-to-target version swap map. A second fills values into a caller's target list from swap
 * data, converting formats where source and target data types differ. A third fills stored
 * download values for one ECU serial and version, and builds display strings for a few RDIs. The
 * two filling methods only update parameters already in the passed list, matched by Id, and never
 * add new ones. Every failure is rethrown as a SyleliaException carrying the DatabaseErr message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using System.Diagnostics;

using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;

using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders.Helpers;

using Fenmerex.WP.Applications.TachographSwap.Libraries.DA.DataProviders.Helpers;

using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Enums;
using Fenmerex.WP.Resources.Properties;



namespace Fenmerex.WP.Applications.TachographSwap.Libraries.DA.DataProviders
{
    /// <summary>
    /// Stateless apart from the injected helper and the server and database names handed to the
    /// base class, so one instance can serve repeated calls.
    /// </summary>
    public class TachoSwapParametersDataProvider : DataProviderBase, Interfaces.DataProviders.ITachoSwapParametersDataProvider
    {
        /// <summary>
        /// Column name read from each swap-map row to get the source parameter Id before it is
        /// turned into a definition.
        /// </summary>
        private const string ID = "ID";

        /// <summary>
        /// These five strings are compared against Type.Name of a parameter's NetDataType, which is
        /// "Byte", "UInt16", "UInt32", "Byte[]" and "String" for byte, ushort, uint, byte[] and
        /// string. Any other type matches none of them, and its value is left unchanged.
        /// </summary>
        private const string byteDt = "Byte";
        private const string ushortDt = "UInt16";
        private const string uintDt = "UInt32";
        private const string byteArrayDt = "Byte[]";
        private const string stringDt = "String";

        /// <summary>
        /// Builds an ITachoParameter definition from a DataRow. Only ReadSwapParameterSetFromDB
        /// uses it, so it must be set before that method is called.
        /// </summary>
        private ITachoParameterHelpers tachoParamHelpers;

        /// <summary>
        /// The server and database names go to DataProviderBase, which runs the stored procedures
        /// in the methods below.
        /// </summary>
        public TachoSwapParametersDataProvider(ITachoParameterHelpers tachoParamHelpers, string serverName, string databaseName)
			: base(serverName, databaseName)
		{
			this.tachoParamHelpers = tachoParamHelpers;
		}

        /// <summary>
        /// Lets callers replace the definition builder after construction. A null set here makes
        /// ReadSwapParameterSetFromDB fail, and that failure comes back wrapped as a database
        /// error.
        /// </summary>
        public ITachoParameterHelpers TachoParamHelpers
        {
            get { return tachoParamHelpers; }
            set { tachoParamHelpers = value; }
        }

        /// <summary>
        /// Updates the caller's parameters in place and adds none, so the ref list must already
        /// hold the definitions to fill. Each result row has columns in pairs after column 0: an
        /// odd column holds a parameter Id and the next column holds its stored value. If several
        /// rows are returned, later rows overwrite values written by earlier ones.
        /// </summary>
        public void GetCurrentDownloadParameterSetData(ushort tachoVersionId, string ecuSerialNumber, ref IList<ITachoParameter> tachoParams)
        {
            // Set when a matched Id has a DBNull value, so the parameter is flagged as null
            // instead of being assigned. It is reset for each column so the flag never carries
            // over from an earlier pair.
            bool LogInfo = false;
            try
            {
                // Result columns are read by position, not by name, so the procedure's column
                // order must stay Id/value pairs starting at column 1.
                using (DataTable dt = GetData("usp_TachoSwapDownloadParameterSetDataByTachoECUSerialAndVersion_Select",
                                              new List<SyleliaSqlParameter>
												 {
													 new SyleliaSqlParameter("@TachoVersionId",
																		 SqlDbType.SmallInt,
																		 tachoVersionId,
																		 ParameterDirection.Input),
													 new SyleliaSqlParameter("@ECUSerialNo",
																		 SqlDbType.NVarChar,
																		 ecuSerialNumber,
																		 ParameterDirection.Input)
												 }))
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        LogInfo = false;
                        // The loop starts at 1 because column 0 is not part of any Id/value pair.
                        for (int i = 1; i < dt.Columns.Count; i++)
                        {
                            LogInfo = false;
                            Trace.WriteLine("Parsing Column [" + i + "]");
                            // Skips even indexes, so only odd columns are treated as Ids. For
                            // example, i=1 reads the Id at column 1 and the value at column 2, and
                            // i=3 reads the Id at column 3 and the value at column 4.
                            if (((i + 1) % 2) > 0)
                                continue;
                            // An empty Id column means that pair has no parameter, so its value
                            // column is never looked at.
                            if (row[i] == DBNull.Value) continue;

                            if (row[i + 1] == DBNull.Value)
                                LogInfo = true;

                            // Matches by Id against the caller's list. When duplicate Ids exist,
                            // only the first match is updated.
                            var x = tachoParams.Where<ITachoParameter>(p => p.Id == Convert.ToUInt16(row[i])).ToList();

                            var y = x.FirstOrDefault();

                            // Ids returned by the database but missing from the list are traced
                            // and ignored rather than treated as an error.
                            if (y == null)
                            {
                                Trace.WriteLine("[Conditional Parameter id=" + Convert.ToUInt16(row[i]) + " skipped - this parameter will not be viewed.]-------------------------");


                                continue;
                            }


                            // A stored null leaves the value untouched and sets TreatValueAsNull
                            // so later code can exclude the parameter.
                            if (LogInfo)
                            {
                                Trace.WriteLine("[DBNULL stored for parameter id=" + y.Id + " RDI=" + y.RDI + " RDIDescription=" + y.RDIDescription + ", so parameter not read, will be excluded from View Stored Data");
                                y.TreatValueAsNull = true;
                                continue;
                            }

                            var j = i + 1;
                            var dfValue = row[j];

                            // The runtime type name picks the generic interface to cast to. The
                            // cast and conversion only succeed if the parameter object really
                            // implements ITachoParameter of that type and the stored value can be
                            // converted to it.
                            switch (y.NetDataType.Name)
                            {
                                case byteDt:
                                    ((ITachoParameter<byte>)y).Value = Convert.ToByte(dfValue);
                                    break;
                                case ushortDt:
                                    ((ITachoParameter<ushort>)y).Value = Convert.ToUInt16(dfValue);
                                    break;
                                case uintDt:
                                    ((ITachoParameter<uint>)y).Value = Convert.ToUInt32(dfValue);
                                    break;
                                case byteArrayDt:
                                    ((ITachoParameter<byte[]>)y).Value = (byte[])dfValue;
                                    break;
                                case stringDt:
                                    ((ITachoParameter<string>)y).Value = Convert.ToString(dfValue);
                                    break;
                                // Types other than the five listed keep their previous value, but
                                // the display formatting below still runs on them.
                                default:
                                    break;
                            }



                            // Display formatting runs after the value is assigned and reads it
                            // back through ObjectValue. Version 1 gets every RDI-specific format
                            // below, and version 2 gets only the three in the next block.
                            if (tachoVersionId == 1)
                            {
                                // Expects a byte array. Each big-endian pair of bytes is read as
                                // one word, divided by 8 and printed with three decimals, with ",
                                // " between words. For example, bytes 0x01 0x90 give 400/8, shown
                                // as "50.000".
                                if (y.RDI == 64818 && dfValue != DBNull.Value)
                                {
                                    Byte[] valueBytes = (Byte[])(y.ObjectValue);
                                    String dispData = string.Empty;
                                    byte index = (byte)0;
                                    // The loop stops below the upper bound and steps by 2, so an
                                    // even-length array is read in full pairs. Both the 8-bit
                                    // counter and the index+1 read rely on the array length.
                                    for (index = 0; index < valueBytes.GetUpperBound(0); index += 2)
                                    {
                                        // The high byte is shifted into the top 8 bits before the
                                        // low byte is added, so the pair is read high byte first.
                                        double wordValue = (ushort)(valueBytes[index] << 8);
                                        wordValue += valueBytes[index + 1];
                                        wordValue /= 8d;
                                        if (index > 0)
                                        {
                                            dispData += ", ";
                                        }
                                        dispData += string.Format("{0:#0.000}", wordValue);
                                    }
                                    y.DisplayValue = dispData;
                                }
                            }

                            // These RDI formats apply to versions 1 and 2. Each one replaces
                            // DisplayValue outright.
                            if (tachoVersionId == 1 || tachoVersionId == 2)
                            {
                                // For Ids 304, 308 and 312 the bytes are shown as uppercase hex.
                                // Id 314 copies its string unchanged. Any other Id under this RDI
                                // gets an empty DisplayValue.
                                if (y.RDI == 61847 && dfValue != DBNull.Value)
                                {
                                    String dispData = string.Empty;
                                    if (y.Id == 304 || y.Id == 308 || y.Id == 312)
                                    {
                                        Byte[] valueBytes = (Byte[])(y.ObjectValue);
                                        byte index = (byte)0;
                                        for (index = 0; index < valueBytes.Length; index++)
                                        {
                                            // Turns a nibble into a hex digit: adding '0' (48)
                                            // gives '0'..'9' for values 0-9, and the +7 lifts
                                            // 58-63 to 'A'..'F'. For example, 0x3C gives '3' and
                                            // then 12+48=60, plus 7 = 67, which is 'C'.
                                            byte newByte = (byte)(((valueBytes[index] & 0xF0) >> 4) + (byte)'0');
                                            if (newByte > 57)
                                            {
                                                newByte = (byte)(newByte + 7);
                                            }
                                            dispData += Convert.ToChar(newByte);

                                            newByte = (byte)((valueBytes[index] & 0x0F) + (byte)'0');
                                            if (newByte > 57)
                                            {
                                                newByte = (byte)(newByte + 7);
                                            }
                                            dispData += Convert.ToChar(newByte);
                                        }
                                    }
                                    else if (y.Id == 314)
                                    {
                                        // Requires the value to be a string. Each character is
                                        // copied one by one, so the display matches the stored
                                        // text.
                                        String actualValue = (String)(y.ObjectValue);
                                        for (int index = 0; index < actualValue.Length; index++)
                                        {
                                            dispData += Convert.ToChar(actualValue[index]);
                                        }
                                    }
                                    y.DisplayValue = dispData;
                                }

                                // For Ids 303 and 307 the first five characters are kept.
                                // Characters 5 and 6 are each split into two decimal digit
                                // characters, one per nibble, and the rest is appended. Other Ids
                                // copy the string unchanged.
                                if (y.RDI == 61841 && dfValue != DBNull.Value)
                                {
                                    String actualValue = (String)(y.ObjectValue);
                                    String dispData = string.Empty;

                                    // Reads indexes 5 and 6 directly, so a string shorter than
                                    // seven characters throws, and the method catch rethrows it as
                                    // a database error.
                                    if (y.Id == 303 || y.Id == 307)
                                    {
                                        int index = 0;
                                        for (index = 0; index < 5; index++)
                                        {
                                            dispData += Convert.ToChar(actualValue[index]);
                                        }

                                        // Splits a nibble with no hex adjustment. For example, a
                                        // character with code 0x12 becomes "12", but a nibble
                                        // above 9 gives a character after '9' instead of a letter.
                                        byte convertByte = (byte)(((actualValue[5] & 0xF0) >> 4) + (byte)'0');
                                        dispData += Convert.ToChar(convertByte);

                                        convertByte = (byte)((actualValue[5] & 0x0F) + (byte)'0');
                                        dispData += Convert.ToChar(convertByte);

                                        convertByte = (byte)(((actualValue[6] & 0xF0) >> 4) + (byte)'0');
                                        dispData += Convert.ToChar(convertByte);

                                        convertByte = (byte)((actualValue[6] & 0x0F) + (byte)'0');
                                        dispData += Convert.ToChar(convertByte);

                                        // Anything from index 7 on is copied as stored. A
                                        // seven-character value adds nothing here.
                                        for (index = 7; index < actualValue.Length; index++)
                                        {
                                            dispData += Convert.ToChar(actualValue[index]);
                                        }
                                    }
                                    else
                                    {
                                        for (int index = 0; index < actualValue.Length; index++)
                                        {
                                            dispData += Convert.ToChar(actualValue[index]);
                                        }
                                    }

                                    y.DisplayValue = dispData;
                                }


                                // Splits the first two characters into nibble digits the same way
                                // as above and copies the rest. The string needs at least two
                                // characters or indexing throws.
                                if (y.RDI == 61825 && dfValue != DBNull.Value)
                                {
                                    String actualValue = (String)(y.ObjectValue);
                                    String dispData = string.Empty;

                                    byte convertByte = (byte)(((actualValue[0] & 0xF0) >> 4) + (byte)'0');
                                    dispData += Convert.ToChar(convertByte);

                                    convertByte = (byte)((actualValue[0] & 0x0F) + (byte)'0');
                                    dispData += Convert.ToChar(convertByte);

                                    convertByte = (byte)(((actualValue[1] & 0xF0) >> 4) + (byte)'0');
                                    dispData += Convert.ToChar(convertByte);

                                    convertByte = (byte)((actualValue[1] & 0x0F) + (byte)'0');
                                    dispData += Convert.ToChar(convertByte);

                                    for (int index = 2; index < actualValue.Length; index++)
                                    {
                                        dispData += Convert.ToChar(actualValue[index]);
                                    }

                                    y.DisplayValue = dispData;
                                }
                            }



                            // These two formats apply only to version 1 and run after the shared
                            // block above.
                            if (tachoVersionId == 1)
                            {
                                // The bytes are rendered as uppercase hex with the same nibble
                                // rule as RDI 61847. That hex text is then only compared, never
                                // shown.
                                if (y.RDI == 64912 && dfValue != DBNull.Value)
                                {
                                    Byte[] valueBytes = (Byte[])(y.ObjectValue);
                                    String dispData = string.Empty;
                                    byte index = (byte)0;
                                    for (index = 0; index < valueBytes.Length; index++)
                                    {
                                        byte newByte = (byte)(((valueBytes[index] & 0xF0) >> 4) + (byte)'0');
                                        if (newByte > 57)
                                        {
                                            newByte = (byte)(newByte + 7);
                                        }
                                        dispData += Convert.ToChar(newByte);

                                        newByte = (byte)((valueBytes[index] & 0x0F) + (byte)'0');
                                        if (newByte > 57)
                                        {
                                            newByte = (byte)(newByte + 7);
                                        }
                                        dispData += Convert.ToChar(newByte);
                                    }

                                    // An exact match with this fixed hex text shows a fixed name.
                                    // Any other content, including a different length, shows the
                                    // default resource text.
                                    if (dispData == "0A000D081012131C15261730193CFF48")
                                    {
                                        dispData = "SYMERIO";
                                    }
                                    else
                                    {
                                        dispData = WPResources.WPDefault;
                                    }
                                    y.DisplayValue = dispData;
                                }

                                // Expects a single byte. Values from 6 to 0x7F and from 0x87 to
                                // 0xFF show the invalid resource text. Values 0-5 and 0x80-0x86
                                // keep whatever DisplayValue was already set.
                                if (y.RDI == 64931 && dfValue != DBNull.Value)
                                {
                                    Byte bData = (Byte)(y.ObjectValue);

                                    if ((bData >= 6 && bData <= 0x7f) || (bData >= 0x87 && bData <= 0xff))
                                    {
                                        String dispData = WPResources.WPInvalid;
                                        y.DisplayValue = dispData;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure in the method, including casts, short strings and conversions, is
                // wrapped as a SQL error that carries both inputs. The supporting text has no
                // separator before "ecuSerialNumber".
                throw new SyleliaException(WPResources.DatabaseErr, ex, EnumErrorCode.MsgError_SqlExceptionError,
                                       new SyleliaAppExtendedExceptionInfo { SupportingData = "tachoVersionId = " + tachoVersionId + "ecuSerialNumber = " + ecuSerialNumber });
            }
        }

        /// <summary>
        /// Returns a new list, never null, of target parameter definitions for the pair of
        /// versions. The target version is taken from the connected tacho, so connectedTacho must
        /// not be null. Every definition is marked for write.
        /// </summary>
        public IList<ITachoParameter> ReadSwapParameterSetFromDB(ushort sourceTachoVersionId, ITachographInformation connectedTacho)
        {
            var targetTachoVersionId = connectedTacho.TachoVersionId;

            try
            {
                // The list is built inside the try so a failed query or a failed definition build
                // comes back wrapped, with no partial list returned.
                IList<ITachoParameter> tachoParams = new List<ITachoParameter>();
                using (DataTable dt = GetData("usp_TachoSwapTargetParameterSetBySwapMap_Select",
                         new List<SyleliaSqlParameter>
                             {
                                 new SyleliaSqlParameter("@SourceTachoVersionId", SqlDbType.SmallInt, sourceTachoVersionId,
                                                     ParameterDirection.Input),
                                 new SyleliaSqlParameter("@TargetTachoVersionId", SqlDbType.SmallInt, targetTachoVersionId,
                                                     ParameterDirection.Input)
                             }))
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        // Rows whose ID is 190 or 239 are left out of the write set. A null ID
                        // makes Convert.ToUInt16 throw, and that is wrapped by the catch below.
                        if (Convert.ToUInt16(row[ID]) != 190 && Convert.ToUInt16(row[ID]) != 239)
                        {
                            // The helper turns the whole row into a definition. The row's columns
                            // must therefore match what the helper reads.
                            ITachoParameter parameter = tachoParamHelpers.GetTachoParameterDefinition(row);
                            parameter.IsParamForWrite = true;
                            tachoParams.Add(parameter);
                        }
                    }
                }
                return tachoParams;
            }
            catch (Exception ex)
            {
                // The catch records the tacho's Id as TachoType and the source version, but not
                // the target version.
                throw new SyleliaException(WPResources.DatabaseErr, ex, EnumErrorCode.MsgError_SqlExceptionError,
                    new SyleliaAppExtendedExceptionInfo { TachoType = connectedTacho.TachoId, SupportingData = "sourceTachoVersionId = " + sourceTachoVersionId.ToString() });
            }
        }

        /// <summary>
        /// Fills values into the caller's target parameters from swap data; nothing is added to the
        /// list. Each row holds 17 triples in columns 0-50 (source Id, source data type, target
        /// Id), followed by the source values in columns 51-67, one per triple. Targets whose
        /// source value is null or unusable are flagged with TreatValueAsNull.
        /// </summary>
        public void GetSwapParameterSetValueDataFromDB(ushort sourceTachoVersionId, ushort targetTachoVersionId,
                                                    ref IList<ITachoParameter> targetTachoParams)
        {
            try
            {

                Trace.WriteLine("[TachographSwap.Libraries.DA.DataProviders][TachoSwapParametersDataProvider].GetSwapParameterSetValueDataFromDB()");
                Trace.WriteLine("SourceTachoVersionId=" + sourceTachoVersionId + ", TargetTachoVersionId=" + targetTachoVersionId + ", TargetTachoParams Count=" + targetTachoParams.Count);
                Trace.WriteLine("-----------------------------------------------------------------------------------------------------------------");

                // One converter is shared by every column of every row in this call.
                SwapParamFormatConverter swapParamConverter = new SwapParamFormatConverter();

                using (DataTable dt = GetData("usp_TachoSwapTargetParameterSetDataBySwapMap_Select",
                                              new List<SyleliaSqlParameter>
                                                  {
                                                      new SyleliaSqlParameter("@SourceTachoVersionId", SqlDbType.SmallInt,
                                                                          sourceTachoVersionId,
                                                                          ParameterDirection.Input),
                                                      new SyleliaSqlParameter("@TargetTachoVersionId", SqlDbType.SmallInt,
                                                                          targetTachoVersionId,
                                                                          ParameterDirection.Input)
                                                  }))
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        // With i from 0 to 50, only multiples of 3 pass the next check: 0, 3, ...,
                        // 48, which is 17 triples.
                        for (int i = 0; i <= 2 * 25; i++)
                        {
                            // (i+3)%3 is the same as i%3, so only indexes at the start of a triple
                            // are processed.
                            if (((i + 3) % 3) > 0)
                                continue;
                            // A triple needs both a source Id and a target Id. Its data type
                            // column is not checked here, and a null there makes the Tuple
                            // conversion throw.
                            if (row[i] == DBNull.Value || row[i + 2] == DBNull.Value)
                                continue;

                            // Item1 is the source parameter Id, Item2 the source data type id, and
                            // Item3 the target parameter Id used for the lookup.
                            var paramIdDataMap = new Tuple<ushort, ushort, ushort>(Convert.ToUInt16(row[i]), Convert.ToUInt16(row[i + 1]), Convert.ToUInt16(row[i + 2]));

                            // Matches on the target Id (Item3). If several triples name the same
                            // target, each one writes to that same object in turn.
                            var x = targetTachoParams.Where<ITachoParameter>(p => p.Id == paramIdDataMap.Item3).ToList();
                            var y = x.FirstOrDefault();

                            // The trace prints the source Id from row[i], not the target Id that
                            // was not found.
                            if (y == null)
                            {
                                Trace.WriteLine("[Conditional Parameter id=" + Convert.ToUInt16(row[i]) + " skipped - this parameter will not be written.]-------------------------");
                                continue;
                            }

                            // j is the triple number, and i/3 already gives 0 when i is 0. For
                            // example, i=9 reads Ids from columns 9-11 and the value from column
                            // 51+3=54.
                            var j = i == 0 ? 0 : i / 3;
                            // A null source value leaves the target value unchanged and flags the
                            // target as null so it is not written.
                            if (row[51 + j] == DBNull.Value)
                            {
                                Trace.WriteLine("[WARNING]-Null value returned for source parameter data, this parameter data will not be written to the target tacho..");
                                Trace.WriteLine("Target Param RDI=" + y.RDI + "/" + y.RDIDescription + " TPDT=" + y.TachoParameterDataTypeId.ToString() +
                                                "\nSource Param ID=" + paramIdDataMap.Item1 + " TPDT=" + ((LookUpTachoParameterDataTypeId)paramIdDataMap.Item2).ToString() + "\nSource Value not stored for write ( assignment skipped ) - parameter will not be written.");
                                Trace.WriteLine("-----------------------------------");

                                y.TreatValueAsNull = true;
                                continue;
                            }

                            var sourceData = row[51 + j];

                            // Runs before the checks below. For source 227 a stored 0 becomes
                            // 0xFEFFFFFF here, so the zero check that follows only sees a zero for
                            // source 226.
                            CheckReverseDBFormatting(paramIdDataMap.Item1, ref sourceData);


                            if (paramIdDataMap.Item1 == 226 || paramIdDataMap.Item1 == 227)
                            {
                                // A zero for source 226 or 227 is not written. The target flag set
                                // here persists, and the conversion branch below reads it for a
                                // later triple that maps to the same target.
                                if (Convert.ToUInt32(sourceData) == 0)
                                {
                                    y.TreatValueAsNull = true;
                                    Trace.WriteLine("[WARNING]-ZERO value returned for 1324 TimeDate parameter data, this parameter data will not be written to the target tacho.");
                                    Trace.WriteLine("Target Param RDI=" + y.RDI + "/" + y.RDIDescription + " TPDT=" + y.TachoParameterDataTypeId.ToString() +
                                                    "\nSource Param ID=" + paramIdDataMap.Item1 + " TPDT=" + ((LookUpTachoParameterDataTypeId)paramIdDataMap.Item2).ToString() + "\nZero Value not valid for write ( assignment skipped ) - parameter will not be written.");
                                    Trace.WriteLine("-----------------------------------");
                                    continue;
                                }
                            }
                            else if (paramIdDataMap.Item1 == 23 || paramIdDataMap.Item1 == 92)
                            {
                                // Sources 23 and 92 always go through the converter with no target
                                // object, whether or not the data types match. If the types also
                                // differ, the value is converted again below.
                                sourceData = swapParamConverter.ConvertParamToTargetFormat(paramIdDataMap.Item1, y.Id, sourceData, null);
                            }

                            // The source data type id (Item2) is compared with the target's type
                            // as an int. Conversion only happens on a mismatch; otherwise the raw
                            // value is assigned.
                            if (paramIdDataMap.Item2 != (int)y.TachoParameterDataTypeId)
                            {
                                Trace.WriteLine("----------------------------------------------------------------------------------");
                                Trace.WriteLine("[Pre Swap data format conversion required] - Source TachoParamDataType does not match target:");
                                Trace.WriteLine("----------------------------------------------------------------------------------");
                                Trace.WriteLine("Target Param=" + y.RDIDescription + " TPDT=" + y.TachoParameterDataTypeId.ToString() +
                                                "\nSource Param ID=" + paramIdDataMap.Item1 + " TPDT=" + ((LookUpTachoParameterDataTypeId)paramIdDataMap.Item2).ToString() + "\n----------------------------------------------------------------------------------" +
                                                "Pre converted source param data=" + Convert.ToString(sourceData));

                                try
                                {
                                    // Sources 226 and 227 pass the target parameter itself to the
                                    // converter, while all others pass null.
                                    if (paramIdDataMap.Item1 == 226 || paramIdDataMap.Item1 == 227)
                                    {
                                        // This branch only sees values that passed the zero check,
                                        // so TreatValueAsNull being true means an earlier triple
                                        // or call already flagged this same target. In that case
                                        // the conversion and the assignment are both skipped.
                                        if (!y.TreatValueAsNull)
                                        {
                                            Trace.WriteLine(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
                                            Trace.WriteLine("[Entering swap param converter for source param id=" + paramIdDataMap.Item1 + ":\n TargetParam id=" + y.Id +
                                                            " RDI=" + y.RDI + "/" + y.RDIDescription + "\n Source data value=" + Convert.ToString(sourceData));
                                            Trace.WriteLine(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
                                            sourceData = swapParamConverter.ConvertParamToTargetFormat(paramIdDataMap.Item1, y.Id, sourceData, y);
                                        }
                                        else
                                        {
                                            if (paramIdDataMap.Item1 == 227)
                                            {
                                                Trace.WriteLine("[WARNING]-ZERO value returned for 1324 TimeDate parameter data. As the dual source param data is not valid this parameter data will not be written to the target tacho.");
                                            }
                                            else
                                            {
                                                Trace.WriteLine("[WARNING]-ZERO value returned for 1324 TimeOffset parameter data. As the dual source param data is not valid this parameter data will not be written to the target tacho.");
                                            }
                                            Trace.WriteLine("Target Param RDI=" + y.RDI + "/" + y.RDIDescription + " TPDT=" + y.TachoParameterDataTypeId.ToString() +
                                                            "\nSource Param ID=" + paramIdDataMap.Item1 + " TPDT=" + ((LookUpTachoParameterDataTypeId)paramIdDataMap.Item2).ToString() + "\nZero Value not valid for write ( assignment skipped ) - parameter will not be written.");
                                            Trace.WriteLine("-----------------------------------");
                                            continue;
                                        }
                                    }
                                    else
                                    {
                                        // Conversion failures here are wrapped at once and wrapped
                                        // again by the outer catch, so the caller gets a nested
                                        // SyleliaException.
                                        sourceData = swapParamConverter.ConvertParamToTargetFormat(paramIdDataMap.Item1, y.Id, sourceData, null);
                                    }
                                    Trace.WriteLine("Converted source param data=" + Convert.ToString(sourceData));
                                    Trace.WriteLine("----------------------------------------------------------------------------------");
                                }
                                catch (Exception ex)
                                {
                                    throw new SyleliaException(WPResources.DatabaseErr, ex, EnumErrorCode.MsgError_SqlExceptionError,
                                        new SyleliaAppExtendedExceptionInfo { SupportingData = "sourceTachoVersionId = " + sourceTachoVersionId.ToString() + "targetTachoVersionId = " + targetTachoVersionId.ToString() });
                                }
                            }

                            // Assigns the converted or raw value by the target's runtime type,
                            // using the same rule and the same fall-through for other types as the
                            // download method.
                            switch (y.NetDataType.Name)
                            {
                                case byteDt:
                                    ((ITachoParameter<byte>)y).Value = Convert.ToByte(sourceData);
                                    break;
                                case ushortDt:
                                    ((ITachoParameter<ushort>)y).Value = Convert.ToUInt16(sourceData);
                                    break;
                                case uintDt:
                                    ((ITachoParameter<uint>)y).Value = Convert.ToUInt32(sourceData);
                                    break;
                                case byteArrayDt:
                                    ((ITachoParameter<byte[]>)y).Value = (byte[])sourceData;
                                    break;
                                case stringDt:
                                    ((ITachoParameter<string>)y).Value = Convert.ToString(sourceData);
                                    break;
                                default:
                                    break;
                            }

                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Wraps failures from the whole method, including the already-wrapped conversion
                // errors, and records both version ids with no separator between them.
                throw new SyleliaException(WPResources.DatabaseErr, ex, EnumErrorCode.MsgError_SqlExceptionError,
                    new SyleliaAppExtendedExceptionInfo { SupportingData = "sourceTachoVersionId = " + sourceTachoVersionId.ToString() + "targetTachoVersionId = " + targetTachoVersionId.ToString() });
            }
        }

        /// <summary>
        /// Reverses DB polarity change for particular parameters..
        /// </summary>
        private void CheckReverseDBFormatting(ushort sourceParamId, ref object value)
        {
            // Only source 227 is reversed. A DBNull passes through unchanged, although the caller
            // has already skipped null values.
            if (sourceParamId == 227 && value != DBNull.Value)
            {
                value = ConvertDbSignedIntToLargeUInt(value);
            }
        }

        /// <summary>
        /// Maps the text form of a stored signed number onto uint. Positive values are kept as they
        /// are, 0 becomes 0xFEFFFFFF, and a negative value -n becomes Int32.MaxValue + n - 1. For
        /// example, "-5" gives 2147483647 + 5 - 1 = 2147483651. Text that is empty or not a plain
        /// integer throws from Substring or uint.Parse.
        /// </summary>
        public object ConvertDbSignedIntToLargeUInt(object value)
        {
            uint newValue;
            bool hadNegativeSign = false;
            // Works on the string form, so the value's ToString output must be a whole number with
            // an optional leading minus.
            string valueString = value.ToString();

            if (valueString.Substring(0, 1) == "-")
            {
                valueString = valueString.Substring(1);
                hadNegativeSign = true;
            }

            // uint.Parse throws on values above UInt32.MaxValue and on decimals, so only whole
            // numbers within uint range succeed.
            newValue = uint.Parse(valueString);

            if (hadNegativeSign)
            {
                Trace.WriteLine("NegativeValueFound and sign removed: " + newValue);
                // The addition is done in uint. For example, "-1" gives 2147483647, and n above
                // 2147483649 wraps around past UInt32.MaxValue.
                newValue = ((uint)Int32.MaxValue + newValue) - 1;

                Trace.WriteLine("NegativeValue adjusted to top part of uint: " + newValue.ToString());
            }
            else
            {
                // Zero is replaced by a fixed marker, so this method never returns 0.
                if (newValue == 0)
                {
                    newValue = 0xFEFFFFFF;
                }
            }

            return newValue;
        }
    }
}
