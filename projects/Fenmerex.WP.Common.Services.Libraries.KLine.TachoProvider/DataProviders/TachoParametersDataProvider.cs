using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders.Helpers;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Resources.Properties;
using System.Diagnostics;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.DataProviders
{
  public class TachoParametersDataProvider : DataProviderBase, ITachoParametersDataProvider 
  {
    private const string ID = "ID";
    private ITachoParameterHelpers tachoParamHelpers;

    public TachoParametersDataProvider(ITachoParameterHelpers tachoParamHelpers, string serverName, string databaseName) : base(serverName, databaseName)
    {
      this.tachoParamHelpers = tachoParamHelpers;
    }

    public ITachoParameterHelpers TachoParamHelpers
    {
      get
      {
        return tachoParamHelpers;
      }
      set
      {
        tachoParamHelpers = value;
      }
    }

    /// <summary>
    /// Method is specific to Tacho QUARIREX 30 and 50 downloads.
    /// </summary>
    /// <param name="tachoModelId">Model ID of target Tacho</param>
    /// <param name="tachoVersionId">Version ID of target Tacho</param>
    /// <param name="tachoParams">List of tacho paramaters to save to DB</param>
    public void WriteParameterSetDataToDb(EnumSupportedTachographModel tachoModelId,
                                          ushort tachoVersionId,
                                          string tachoEcuSerialNumber,
                                          IList<ITachoParameter> tachoParams,
                                          bool writeSwapParametersOnly = false)
    {
      try
      {
        Trace.WriteLine(@"[TachoParametersDataProvider][WriteParameterSetDataToDb() method started --------------------------------------------.");
        // Get a Tacho target download record
        using (DataTable tachoDataToWrite = this.GetData(
             "usp_TachoSwapDownloadParameterSetDataByTachoVersion_Select",
             new List<SyleliaSqlParameter>() {new SyleliaSqlParameter("@TachoVersionId",
                                                              SqlDbType.SmallInt,
                                                              tachoVersionId,
                                                              ParameterDirection.Input)}))
        {
          // For each row:
          // Start with Column index one to skip the ID column. Get ID, Value for next column until last column is reached.
          // For each pair of column values from each row & based on the pid supplied, 
          //  the pid argument is used so check the nickname DB value against the parameter we have already read from the Tacho.
          //  IF read was already performed on this parameter, we have supplied:
          //      - The nickname value in [0]
          //      - The value read from the Tacho in [1]
          //  we write [1] to the column datarow to ready both these values for update on a tacho target download record (custom DB type).
          foreach (DataRow tachoDataToWriteRow in tachoDataToWrite.Rows)
          {
            for (int i = 1; i < tachoDataToWrite.Columns.Count; i++)
            {
              #region Create tvp for Param Write

              object outputValue = DBNull.Value;
              // Columns alternate as a PID column followed by its value column, starting at index
              // 1 after the leading ID column. For example, with 5 columns the loop visits i=1 and
              // i=3 and writes to columns 2 and 4. A DBNull PID is treated as 0, which leaves the
              // value column as DBNull.
              var paramPID = Convert.ToUInt16(DBNull.Value.Equals(tachoDataToWriteRow[tachoDataToWrite.Columns[i]])
                                                ? 0
                                                : tachoDataToWriteRow[tachoDataToWrite.Columns[i]]);

              // A PID of 0 skips the lookup, so the value column is still assigned DBNull below.
              if (paramPID > 0)
              {
                try
                {
                  // The first parameter with a matching Id wins, and any later duplicates are
                  // ignored.
                  var tachoModelParam = tachoParams.Where(p => p.Id == paramPID).FirstOrDefault();

                  if (tachoModelParam == null)
                  {
                    Trace.WriteLine("[Conditional Parameter id=" + paramPID + " skipped - DBNULL will be written to DB.]-------------------------");
                    // Together with the continue and the loop's own i++, this advances past the
                    // value column. That column keeps whatever value the stored procedure
                    // returned, rather than being set to DBNull here.
                    i++;
                    continue;
                  }

                  // Parameters flagged TreatValueAsNull are written as DBNull even when they hold
                  // a value.
                  if (!tachoModelParam.TreatValueAsNull)
                  {
                    outputValue = tachoModelParam.ObjectValue ?? DBNull.Value;
                    // Columns[i + 1] assumes every PID column is followed by a value column. An
                    // odd column count would throw here, and the error is rethrown as a database
                    // error.
                    outputValue = ValidateKlineValueForDbWrite(tachoModelParam, outputValue, tachoDataToWrite.Columns[i + 1].ColumnName,
                                                               tachoDataToWrite.Columns[i + 1].DataType.ToString());

                    Trace.WriteLine("[Param id=" + paramPID + " RDI=" + tachoModelParam.RDI + "/" +
                            tachoModelParam.RDIDescription + " value=" + Convert.ToString(outputValue) + "] parsed for DB write]");
                  }
                  else
                  {
                    Trace.WriteLine("[Param id=" + paramPID + " RDI=" + tachoModelParam.RDI + "/" +
                            tachoModelParam.RDIDescription + "] not read - DBNULL will be written]");
                  }
                }
                catch (Exception ex)
                {
                  // Every exception in this block is logged and reported as "not found", whatever
                  // its actual cause.
                  Trace.WriteLine("[ERROR][TachoParametersDataProvider.WriteParameterSetDataToDb()]-param id(" + paramPID + ") Not found in target download record.");
                  throw new SyleliaException(WPResources.DatabaseErr,
                                         ex,
                                         EnumErrorCode.DatabaseErrCode,
                                         new SyleliaAppExtendedExceptionInfo()
                                         {
                                           SupportingData = "[ERROR][TachoParametersDataProvider.WriteParameterSetDataToDb()]-param id(" + paramPID + ") Not found in target download record."
                                         });
                }
              }
              
              // Need a strongly typed object de-referenced from ITachoParameter that can be passed to a special DB type for writing.
              tachoDataToWriteRow[tachoDataToWrite.Columns[i + 1]] = outputValue;

              #endregion
              // Together with the for loop's i++, this moves i by 2, onto the next PID column.
              i++; // Skip to next ID, skip the written value column.
            }
          }

          //Remove ID columns from writing table
          var removeColumns = new List<int>();
          // Ordinals are collected first because removing columns while enumerating the collection
          // would invalidate the enumeration.
          foreach (var col in tachoDataToWrite.Columns)
          {
            var dataTableColumnType = (DataColumn)col;
            // Ordinal 0 is kept even if its name contains "_ID", because it is part of the
            // composite key of the table-valued parameter.
            if (dataTableColumnType.ColumnName.Contains("_ID") && dataTableColumnType.Ordinal > 0) //ID is part of the composite KEY and must contain a value hence no column removal.
            {
              removeColumns.Add(dataTableColumnType.Ordinal);
            }
          }

          var removedColumns = 0;
          // removeColumns is in ascending ordinal order, and each removal shifts later columns
          // left by one. For example, ordinals 1 and 3 are removed as index 1 and then as index 2.
          foreach (var index in removeColumns)
          {
            tachoDataToWrite.Columns.Remove(tachoDataToWrite.Columns[index - removedColumns]);
            // Each time a column has been removed, remove the offset also.
            removedColumns++;
          }

          //Debug log the table
          foreach (DataRow row in tachoDataToWrite.Rows)
          {
            foreach (var col in tachoDataToWrite.Columns)
            {
              var dataTableColumnType = (DataColumn)col;
              Trace.WriteLine("Column Name=" + dataTableColumnType.ColumnName + " Value=" + row[dataTableColumnType]);
            }
          }


          #region Write Tacho Data
          var downloadTvp = new SyleliaSqlParameter("@TachoParamSetDataDownload",
                                                SqlDbType.Structured,
                                                tachoDataToWrite,
                                                ParameterDirection.Input);
          // The DataTable's remaining columns must match this user-defined table type in count and
          // order, or the procedure call fails.
          downloadTvp.SqlParameter.TypeName = "dbo.udt_tvpTachoSwapParameterDownloadData";

          this.Execute(
            "usp_TachoSwapParameterDownloadDataSet_Update",
            new List<SyleliaSqlParameter>()
            {
              new SyleliaSqlParameter("@TachoModelId", SqlDbType.SmallInt, Convert.ToUInt16(tachoModelId),
                ParameterDirection.Input),
              new SyleliaSqlParameter("@TachoVersionId", SqlDbType.SmallInt, tachoVersionId,
                ParameterDirection.Input),
              new SyleliaSqlParameter("@ECUSerialNumber", SqlDbType.NVarChar, tachoEcuSerialNumber,
                                  ParameterDirection.Input),
              downloadTvp
            });
          #endregion
        }
      }
      catch (Exception ex)
      {
        // Every failure, including the per-parameter SyleliaException thrown above, is wrapped
        // again with the read-process error code.
        throw new SyleliaException(WPResources.DatabaseErr,
                               ex,
                               EnumErrorCode.DatabaseErrDuringReadProcessCode,
                               new SyleliaAppExtendedExceptionInfo());
      }
    }

    /// <summary>
    /// Validate the value bound for writing to the DB. The provided value must be of that same data type as the target column in the table.
    /// </summary>
    /// <param name="param">Tacho parameter originating from Tacho.</param>
    /// <param name="value">The value for the tacho parameter</param>
    /// <param name="colName">The parameter colum name</param>
    /// <param name="colDataType">The paramaer DB column data type</param>
    /// <returns></returns>
    private object ValidateKlineValueForDbWrite(ITachoParameter param, object value, string colName, string colDataType)
    {
      // A null value is normalised to DBNull so that the table column can accept it.
      var outputVal = value ?? DBNull.Value;
      int byteArraySize = 0;
      
      //LogIn/Password: Kline writes the same number of bytes as read.
      if (param.RDI == 0xFC && outputVal != DBNull.Value)
      {
        outputVal = param.ObjectValue;
      }

      Trace.WriteLine(@"Debug: =============================================="
                        + "\nParam " + param.RDI + " " + param.RDIDescription
                        + "\n Provided value=" + value + " Cleaned value=" + outputVal
                        +" DB Field Type: " + colDataType
                        + "\n Column Name=" + colName + " ByteArraySize=" + Convert.ToString(byteArraySize));

      return outputVal;
    }

    /// <summary>
    /// Reads tacho parameter download records by tacho id and version. Downloads the parameter text,
    /// afterwhich the download is ready to be compared to a tacho read.
    /// </summary>
    /// <param name="connectedTacho">The connected Tacho whose version is downloaded for</param>
    /// <param name="readSwapParametersOnly">Not used; only swap parameters are read</param>
    /// <returns>The list of Swap Parameters</returns>
    /// <exception cref="SyleliaException">Throws database exception if read fails for any reason</exception>
    public IList<ITachoParameter> ReadParameterSetFromDb(ITachographInformation connectedTacho, bool readSwapParametersOnly = false)
    {
      // connectedTacho must be non-null. Dereferencing it here happens outside the try, so a null
      // argument throws NullReferenceException rather than SyleliaException.
      var tachoVersionId = connectedTacho.TachoVersionId;
      try
      {
        var targetParams = new List<ITachoParameter>();
        using (var readData =
          this.GetData("usp_TachoParameterSetByTachoVersion_Select",
                       new List<SyleliaSqlParameter>()
                                  {
                                    new SyleliaSqlParameter("@TachoVersionId",
                                                        SqlDbType.SmallInt,
                                                        tachoVersionId,
                                                        ParameterDirection.Input),
                                    new SyleliaSqlParameter("@TachoSwapParamsOnly",
                                                        SqlDbType.Bit, 
                                                        true,
                                                        ParameterDirection.Input)
                                  }))
        {
          // For every Application Parameter Dataset record
          foreach (DataRow tachoTargetRecordRow in readData.Rows)
          {
            // This check only runs inside the loop, which means it can never be true there. An
            // empty result set returns an empty list.
            if (readData.Rows.Count == 0)
            {
              throw new SyleliaException(WPResources.DatabaseErr,
                                  EnumErrorCode.DatabaseErrCode,
                                  new SyleliaAppExtendedExceptionInfo());
            }

            // Rows with ID 0xBE or 0xEF are excluded from the returned parameter set.
            if (Convert.ToUInt16(tachoTargetRecordRow[ID]) != 0xBE && Convert.ToUInt16(tachoTargetRecordRow[ID]) != 0xEF)
            {
              // The helper builds the typed parameter definition from the row's columns.
              var param = TachoParamHelpers.GetTachoParameterDefinition(tachoTargetRecordRow);
              targetParams.Add(param);
            }
          }
        }

        return (IList<ITachoParameter>)targetParams; 
      }
      catch (Exception ex)
      {
        throw new SyleliaException(WPResources.DatabaseErr,
                               ex,
                               EnumErrorCode.DatabaseErrDuringReadProcessCode,
                               new SyleliaAppExtendedExceptionInfo());
      }
    }

    public void GetStubbedKlineParamRead(ushort tachoVersionId, string ecuSerialNumber, ref IList<ITachoParameter> tachoParams)
    {
      try
      {
        using (DataTable readData =
          this.GetData("usp_TachoSwapDownloadParameterSetDataByTachoECUSerialAndVersion_Select",
                       new List<SyleliaSqlParameter>()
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
          IList<ITachoParameter> workingParams;
          ITachoParameter param;
          foreach (DataRow row in readData.Rows)
          {
            // Starting at 1, only even indices reach the body, so values are read at i=2..16 with
            // the value at i+1. This means row[18] must exist.
            int i = 1;  //No ECU download during read so [0] id is the the PID and [1] is the nickname. No value column thus skip over by 1.
            for (; i <= 17; i++) //Start to parse the AppDataset row.
            {
              // Odd i is skipped. For example, i=1 and i=3 fall through, while i=2 is processed.
              if ((i + 1) % 2 > 0) // Pid Record. Skip as is no read value.
              {
                continue;
              }

              //At [1] is VALUE column:
              if (row[i] != DBNull.Value && row[i + 1] != DBNull.Value) //Read correctly from DB
              {
                //Get matching DB param from list of supplied params
                workingParams = (tachoParams.Where(p => p.Id == Convert.ToUInt16(row[i]))).ToList();
                // First() throws if no supplied parameter matches the PID. The error is wrapped as
                // a database read error, and parameters already updated keep their new values.
                param = workingParams.First();
                
                //After matching Apps Params dataset, update the record SyleliaT with the reading allowing for another page call to compare values
                var offset = i + 1;
                // Get the value from the DB for current row & current parameter
                switch (param.NetDataType.Name)
                {
                  case "Byte":
                    ((ITachoParameter<Byte>)param).Value = 
                      ((ITachoParameter<Byte>)param).Value = Convert.ToByte(row[offset]);
                    break;

                  case "UInt16":
                    ((ITachoParameter<UInt16>)param).Value =
                      ((ITachoParameter<UInt16>)param).Value = Convert.ToUInt16(row[offset]);
                    break;

                  case "UInt32":
                    ((ITachoParameter<UInt32>)param).Value =
                      ((ITachoParameter<UInt32>)param).Value = Convert.ToUInt32(row[offset]);
                    break;

                  // The cast requires the column to hold a byte[]. Any other type throws
                  // InvalidCastException.
                  case "Byte[]":
                    ((ITachoParameter<Byte[]>)param).Value =
                      ((ITachoParameter<Byte[]>)param).Value = (Byte[])row[offset];
                    break;

                  case "String":
                    ((ITachoParameter<String>)param).Value =
                      ((ITachoParameter<String>)param).Value = Convert.ToString(row[offset]);
                    break;
                }
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        throw new SyleliaException(WPResources.DatabaseErr,
                               ex,
                               EnumErrorCode.DatabaseErrDuringReadProcessCode,
                               new SyleliaAppExtendedExceptionInfo());
      }
    }
  }
}
