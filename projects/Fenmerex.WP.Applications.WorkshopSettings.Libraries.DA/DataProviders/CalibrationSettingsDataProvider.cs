/*
 * Reads one row of rolling-road calibration parameters into a CalibrationSetting and writes single
 * settings back through stored procedures, using the DataProviderBase built from the server and
 * database names. The read copies each column that is not DBNull into the model, mostly by turning
 * the value into text and parsing it back. Columns that are DBNull keep the model's default. The
 * update sends one parameter built by the IIndividualSetting itself, so that object, not this
 * class, decides which column changes.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataProviders
{
    public class CalibrationSettingsDataProvider : DataProviderBase, ICalibrationSettingsDataProvider
    {
        public CalibrationSettingsDataProvider(string serverName, string databaseName) 
            : base(serverName, databaseName)
        {
        }

        public ICalibrationSetting RetrieveRollingRoadCalibrationSettings()
        {
            var returnValue = new CalibrationSetting();
            var dataTable = GetData("usp_RollingRoadSelected_Select", null);

            // Zero rows or more than one row both skip the copy, so the caller gets an unpopulated
            // CalibrationSetting rather than an exception or a guess at which row is current.
            if (dataTable.Rows.Count == 1)
            {
                if (dataTable.Rows[0]["ID"] != System.DBNull.Value)
                {
                    // Going through ToString and int.Parse means a column holding non-integer text
                    // such as "2.5" throws FormatException instead of being truncated.
                    returnValue.Id = int.Parse(dataTable.Rows[0]["ID"].ToString());
                }
                if (dataTable.Rows[0]["KFactor"] != System.DBNull.Value)
                {
                    returnValue.KFactor = int.Parse(dataTable.Rows[0]["KFactor"].ToString());
                }

                if (dataTable.Rows[0]["MaxDiscard"] != System.DBNull.Value)
                {
                    returnValue.MaximumDiscard = int.Parse(dataTable.Rows[0]["MaxDiscard"].ToString());
                }

                if (dataTable.Rows[0]["MaxLError"] != System.DBNull.Value)
                {
                    returnValue.MaxLFactor = int.Parse(dataTable.Rows[0]["MaxLError"].ToString());
                }

                if (dataTable.Rows[0]["NumLMeasures"] != System.DBNull.Value)
                {
                    returnValue.NumberLMeasurements = int.Parse(dataTable.Rows[0]["NumLMeasures"].ToString());
                }

                if (dataTable.Rows[0]["LFactAutoCorrThresh"] != System.DBNull.Value)
                {
                    returnValue.LFactAutoCorrThresh = int.Parse(dataTable.Rows[0]["LFactAutoCorrThresh"].ToString());
                }

                if (dataTable.Rows[0]["AutoCorrFact"] != System.DBNull.Value)
                {
                    returnValue.AutoCorrFact = double.Parse(dataTable.Rows[0]["AutoCorrFact"].ToString());
                }

                if (dataTable.Rows[0]["MultiFactor"] != System.DBNull.Value)
                {
                    // Unlike its neighbours, this column is unboxed directly, so it must come back
                    // from the database as a 32-bit integer; any other CLR type, such as a short
                    // or a long, throws InvalidCastException.
                    returnValue.MultiplicationFactor = (int)dataTable.Rows[0]["MultiFactor"];
                }

                if (dataTable.Rows[0]["GlobalFact"] != System.DBNull.Value)
                {
                    returnValue.IxladexGlobalFactor = int.Parse(dataTable.Rows[0]["GlobalFact"].ToString());
                }

                if (dataTable.Rows[0]["LinearFact"] != System.DBNull.Value)
                {
                    returnValue.IxladexLinearFactor = decimal.Parse(dataTable.Rows[0]["LinearFact"].ToString());
                }

                if (dataTable.Rows[0]["RegisterSpeed"] != System.DBNull.Value)
                {
                    // bool.Parse accepts "True" and "False", which is what a boxed bool's ToString
                    // produces, so a bit column round-trips; a column holding 0 or 1 as an integer
                    // would throw FormatException.
                    returnValue.IxladexRegisterSpeed = bool.Parse(dataTable.Rows[0]["RegisterSpeed"].ToString());
                }

                if (dataTable.Rows[0]["EnableCorrectionFactor"] != System.DBNull.Value)
                {
                    returnValue.IxladexEnableCorrectionFactor =
                        bool.Parse(dataTable.Rows[0]["EnableCorrectionFactor"].ToString());
                }

            }

            return returnValue;
        }

        /// <summary>
        /// The success test below is affected rows greater than zero, so an update that matches
        /// nothing returns false without throwing.
        /// </summary>
        public bool UpateRollingRoadCalibrationSettings(IIndividualSetting individualSetting)
        {
            var parameterList = new List<SyleliaSqlParameter>
            {
                individualSetting.ReturnDatabaseParameter()
            };

            var returnValue = Execute("usp_RollingRoad_Update", parameterList);
            
            return returnValue > 0;
        }
    }
}
